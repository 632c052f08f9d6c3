namespace Excalibur.PipTwirl
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuanoDor.Controls.EntryPoint;

	/// <summary>
	/// Dockable panel for the video wall, round-edge PIP, PIP, multi PIP, news twirl and tilt
	/// tools; its options are kept in ConfigInfo.
	/// </summary>
	public class PipTwirlForm : DockableEntryPointForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox grpWall;
		private System.Windows.Forms.GroupBox grpRP;
		private System.Windows.Forms.GroupBox grpPIP;
		private System.Windows.Forms.GroupBox grpMultiPIP;
		private System.Windows.Forms.GroupBox grpNewsTwirl;
		private System.Windows.Forms.GroupBox grpTilt;
		private System.Windows.Forms.Button btnWall;
		private System.Windows.Forms.Button btnRP;
		private System.Windows.Forms.Button btnPIP;
		private System.Windows.Forms.Button btnMultiPIP;
		private System.Windows.Forms.Button btnNewsTwirl;
		private System.Windows.Forms.Button btnTilt;
		private System.Windows.Forms.Label lblvwWidth;
		private System.Windows.Forms.Label lblvwHeight;
		private System.Windows.Forms.Label lblvwBorder;
		private System.Windows.Forms.NumericUpDown numvwWidth;
		private System.Windows.Forms.NumericUpDown numvwHeight;
		private System.Windows.Forms.ComboBox cmbvwBorderList;
		private System.Windows.Forms.CheckBox chkvwGoDown;
		private System.Windows.Forms.CheckBox chkISA;
		private System.Windows.Forms.CheckBox chkTrackPos;
		private System.Windows.Forms.Label lblrpSize;
		private System.Windows.Forms.Label lblrpESize;
		private System.Windows.Forms.Label lblrpBorder;
		private System.Windows.Forms.Label lblrpBAngle;
		private System.Windows.Forms.Label lblrpEAngle;
		private System.Windows.Forms.NumericUpDown numrpSize;
		private System.Windows.Forms.NumericUpDown numrpESize;
		private System.Windows.Forms.TextBox txtrpBorder;
		private System.Windows.Forms.TextBox txtrpBAngle;
		private System.Windows.Forms.TextBox txtrpEAngle;
		private System.Windows.Forms.CheckBox chkrpBW;
		private System.Windows.Forms.CheckBox chkrpBlur;
		private System.Windows.Forms.Label lblPipSize;
		private System.Windows.Forms.Label lblPIPLoc;
		private System.Windows.Forms.Label lblPIPBorder;
		private System.Windows.Forms.Label lblSelTime;
		private System.Windows.Forms.NumericUpDown numPipSize;
		private System.Windows.Forms.ComboBox cmbPIPLoc;
		private System.Windows.Forms.ComboBox cmbPIPBorder;
		private System.Windows.Forms.CheckBox chkSelArea;
		private System.Windows.Forms.TextBox txtSelTime;
		private System.Windows.Forms.Label lblWS;
		private System.Windows.Forms.ComboBox cmbWS;
		private System.Windows.Forms.Label lblntBegSize;
		private System.Windows.Forms.Label lblntEndSize;
		private System.Windows.Forms.Label lblntNumSpins;
		private System.Windows.Forms.Label lblNoSpin;
		private System.Windows.Forms.NumericUpDown numntBegSize;
		private System.Windows.Forms.NumericUpDown numntEndSize;
		private System.Windows.Forms.TextBox txtntNumSpins;
		private System.Windows.Forms.NumericUpDown numNoSpin;
		private System.Windows.Forms.Label lblSpAngle;
		private System.Windows.Forms.TextBox txtSpAngle;

		private ConfigInfo configInfo;
		private Excalibur excalibur;
		/// <summary>
		/// Set by every tool handler just before Close(), so OnClosing closes the host too.
		/// </summary>
		private bool CloseParent = false;

		public PipTwirlForm()
		{
			InitializeComponent();
		}

		protected override void OnStart(EntryPointArgs e)
		{
			configInfo = new ConfigInfo(SettingsManager);

			Common tmpCommon = new Common(QuanoDor.VUExcal.VegasInfo.Vegas);
			bool retVal = tmpCommon.creg();
			if (!retVal)
			{
				e.Cancel = true;
			}
			else
			{
				// A saved index must fit its list, or setting SelectedIndex throws.
				numvwWidth.Text = configInfo.numvwWidth;
				numvwHeight.Text = configInfo.numvwHeight;
				chkvwGoDown.Checked = configInfo.chkvwGoDown;
				cmbvwBorderList.SelectedIndex = configInfo.cmbvwBorderList;
				chkISA.Checked = configInfo.chkISA;
				chkTrackPos.Checked = configInfo.chkTrackPos;
				numrpSize.Text = configInfo.numrpSize;
				numrpESize.Text = configInfo.numrpESize;
				txtrpBorder.Text = configInfo.txtrpBorder;
				txtrpBAngle.Text = configInfo.txtrpBAngle;
				txtrpEAngle.Text = configInfo.txtrpEAngle;
				chkrpBW.Checked = configInfo.chkrpBW;
				chkrpBlur.Checked = configInfo.chkrpBlur;
				numPipSize.Text = configInfo.numPipSize;
				cmbPIPLoc.SelectedIndex = configInfo.cmbPIPLoc;
				cmbPIPBorder.SelectedIndex = configInfo.cmbPIPBorder;
				chkSelArea.Checked = configInfo.chkSelArea;
				txtSelTime.Text = configInfo.txtSelTime;
				cmbWS.SelectedIndex = configInfo.cmbWS;
				numntBegSize.Text = configInfo.numntBegSize;
				numntEndSize.Text = configInfo.numntEndSize;
				txtntNumSpins.Text = configInfo.txtntNumSpins;
				numNoSpin.Text = configInfo.numNoSpin;
				txtSpAngle.Text = configInfo.txtSpAngle;
			}

			excalibur = EntryPointParent as Excalibur;
			if (excalibur != null)
			{
				excalibur.ShowTooltipsChanged += Excalibur_ShowTooltipsChanged;
				toolTip1.Active = excalibur.ShowTooltips;
			}

			base.OnStart(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			QuanoDor.Controls.Win32.Win32Api.WordWrapTooltip(toolTip1);
		}

		/// <summary>
		/// Options are written back only when the host asks to save defaults.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			Excalibur parent = EntryPointParent as Excalibur;
			if (parent != null && parent.SaveDefaults)
			{
				configInfo.numvwWidth = numvwWidth.Text;
				configInfo.numvwHeight = numvwHeight.Text;
				configInfo.chkvwGoDown = chkvwGoDown.Checked;
				configInfo.cmbvwBorderList = cmbvwBorderList.SelectedIndex;
				configInfo.chkISA = chkISA.Checked;
				configInfo.chkTrackPos = chkTrackPos.Checked;
				configInfo.numrpSize = numrpSize.Text;
				configInfo.numrpESize = numrpESize.Text;
				configInfo.txtrpBorder = txtrpBorder.Text;
				configInfo.txtrpBAngle = txtrpBAngle.Text;
				configInfo.txtrpEAngle = txtrpEAngle.Text;
				configInfo.chkrpBW = chkrpBW.Checked;
				configInfo.chkrpBlur = chkrpBlur.Checked;
				configInfo.numPipSize = numPipSize.Text;
				configInfo.cmbPIPLoc = cmbPIPLoc.SelectedIndex;
				configInfo.cmbPIPBorder = cmbPIPBorder.SelectedIndex;
				configInfo.chkSelArea = chkSelArea.Checked;
				configInfo.txtSelTime = txtSelTime.Text;
				configInfo.cmbWS = cmbWS.SelectedIndex;
				configInfo.numntBegSize = numntBegSize.Text;
				configInfo.numntEndSize = numntEndSize.Text;
				configInfo.txtntNumSpins = txtntNumSpins.Text;
				configInfo.numNoSpin = numNoSpin.Text;
				configInfo.txtSpAngle = txtSpAngle.Text;
				configInfo.Update();
			}

			// True only after a tool has run; simply closing the panel leaves the host open.
			if (EntryPointParent is Excalibur && CloseParent)
			{
				((Excalibur)EntryPointParent).Close();
			}
			base.OnClosing(e);
		}

		#region Designer generated code
		private System.Windows.Forms.Label NewLabel(string name, string text, int x, int y, int width)
		{
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			label.Location = new System.Drawing.Point(x, y);
			label.Name = name;
			label.Size = new System.Drawing.Size(width, 16);
			label.Text = text;
			return label;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			grpWall = new System.Windows.Forms.GroupBox();
			grpRP = new System.Windows.Forms.GroupBox();
			grpPIP = new System.Windows.Forms.GroupBox();
			grpMultiPIP = new System.Windows.Forms.GroupBox();
			grpNewsTwirl = new System.Windows.Forms.GroupBox();
			grpTilt = new System.Windows.Forms.GroupBox();
			btnWall = new System.Windows.Forms.Button();
			btnRP = new System.Windows.Forms.Button();
			btnPIP = new System.Windows.Forms.Button();
			btnMultiPIP = new System.Windows.Forms.Button();
			btnNewsTwirl = new System.Windows.Forms.Button();
			btnTilt = new System.Windows.Forms.Button();
			lblvwWidth = NewLabel("lblvwWidth", "Width", 200, 20, 48);
			lblvwHeight = NewLabel("lblvwHeight", "Height", 320, 20, 48);
			lblvwBorder = NewLabel("lblvwBorder", "Border", 440, 20, 48);
			numvwWidth = new System.Windows.Forms.NumericUpDown();
			numvwHeight = new System.Windows.Forms.NumericUpDown();
			cmbvwBorderList = new System.Windows.Forms.ComboBox();
			chkvwGoDown = new System.Windows.Forms.CheckBox();
			chkISA = new System.Windows.Forms.CheckBox();
			chkTrackPos = new System.Windows.Forms.CheckBox();
			lblrpSize = NewLabel("lblrpSize", "Begin Size", 200, 20, 64);
			lblrpESize = NewLabel("lblrpESize", "End Size", 336, 20, 56);
			lblrpBorder = NewLabel("lblrpBorder", "Border", 464, 20, 48);
			lblrpBAngle = NewLabel("lblrpBAngle", "Begin Angle", 200, 52, 64);
			lblrpEAngle = NewLabel("lblrpEAngle", "End Angle", 336, 52, 56);
			numrpSize = new System.Windows.Forms.NumericUpDown();
			numrpESize = new System.Windows.Forms.NumericUpDown();
			txtrpBorder = new System.Windows.Forms.TextBox();
			txtrpBAngle = new System.Windows.Forms.TextBox();
			txtrpEAngle = new System.Windows.Forms.TextBox();
			chkrpBW = new System.Windows.Forms.CheckBox();
			chkrpBlur = new System.Windows.Forms.CheckBox();
			lblPipSize = NewLabel("lblPipSize", "Size", 200, 20, 48);
			lblPIPLoc = NewLabel("lblPIPLoc", "Location", 320, 20, 56);
			lblPIPBorder = NewLabel("lblPIPBorder", "Border", 536, 20, 48);
			lblSelTime = NewLabel("lblSelTime", "Transition Time", 440, 52, 88);
			numPipSize = new System.Windows.Forms.NumericUpDown();
			cmbPIPLoc = new System.Windows.Forms.ComboBox();
			cmbPIPBorder = new System.Windows.Forms.ComboBox();
			chkSelArea = new System.Windows.Forms.CheckBox();
			txtSelTime = new System.Windows.Forms.TextBox();
			lblWS = NewLabel("lblWS", "Style", 200, 24, 48);
			cmbWS = new System.Windows.Forms.ComboBox();
			lblntBegSize = NewLabel("lblntBegSize", "Begin Size", 200, 20, 64);
			lblntEndSize = NewLabel("lblntEndSize", "End Size", 336, 20, 56);
			lblntNumSpins = NewLabel("lblntNumSpins", "Spins", 464, 20, 40);
			lblNoSpin = NewLabel("lblNoSpin", "Hold (% of clip)", 200, 52, 96);
			numntBegSize = new System.Windows.Forms.NumericUpDown();
			numntEndSize = new System.Windows.Forms.NumericUpDown();
			txtntNumSpins = new System.Windows.Forms.TextBox();
			numNoSpin = new System.Windows.Forms.NumericUpDown();
			lblSpAngle = NewLabel("lblSpAngle", "Angle", 200, 24, 48);
			txtSpAngle = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(numvwWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numvwHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numrpSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numrpESize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numPipSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numntBegSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numntEndSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numNoSpin)).BeginInit();
			grpWall.SuspendLayout();
			grpRP.SuspendLayout();
			grpPIP.SuspendLayout();
			grpMultiPIP.SuspendLayout();
			grpNewsTwirl.SuspendLayout();
			grpTilt.SuspendLayout();
			SuspendLayout();
			// Video Wall
			grpWall.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnWall, lblvwWidth, numvwWidth, lblvwHeight, numvwHeight, lblvwBorder, cmbvwBorderList, chkvwGoDown, chkISA, chkTrackPos});
			grpWall.Location = new System.Drawing.Point(4, 0);
			grpWall.Name = "grpWall";
			grpWall.Size = new System.Drawing.Size(832, 80);
			grpWall.TabIndex = 1;
			grpWall.TabStop = false;
			btnWall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnWall.Location = new System.Drawing.Point(8, 16);
			btnWall.Name = "btnWall";
			btnWall.Size = new System.Drawing.Size(152, 32);
			btnWall.Text = "Video Wall";
			toolTip1.SetToolTip(btnWall, "Arrange the selected video events in a grid of the given width and height.");
			btnWall.Click += new System.EventHandler(BtnWallClick);
			numvwWidth.Location = new System.Drawing.Point(256, 16);
			numvwWidth.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numvwWidth.Maximum = new decimal(new int[] {20, 0, 0, 0});
			numvwWidth.Name = "numvwWidth";
			numvwWidth.Size = new System.Drawing.Size(48, 20);
			toolTip1.SetToolTip(numvwWidth, "Number of cells across the wall (1 to 20).");
			numvwHeight.Location = new System.Drawing.Point(376, 16);
			numvwHeight.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numvwHeight.Maximum = new decimal(new int[] {20, 0, 0, 0});
			numvwHeight.Name = "numvwHeight";
			numvwHeight.Size = new System.Drawing.Size(48, 20);
			toolTip1.SetToolTip(numvwHeight, "Number of cells down the wall (1 to 20).");
			cmbvwBorderList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbvwBorderList.Items.AddRange(new object[] {"None", "Soft Edge", "Bevel", "Solid White Border", "Reset to None"});
			cmbvwBorderList.Location = new System.Drawing.Point(496, 16);
			cmbvwBorderList.Name = "cmbvwBorderList";
			cmbvwBorderList.Size = new System.Drawing.Size(160, 21);
			toolTip1.SetToolTip(cmbvwBorderList, "Border effect preset added to each cell.");
			chkvwGoDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkvwGoDown.Location = new System.Drawing.Point(200, 52);
			chkvwGoDown.Name = "chkvwGoDown";
			chkvwGoDown.Size = new System.Drawing.Size(184, 16);
			chkvwGoDown.Text = "Fill Down First";
			toolTip1.SetToolTip(chkvwGoDown, "Fill the wall column by column instead of row by row.");
			chkISA.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkISA.Location = new System.Drawing.Point(400, 52);
			chkISA.Name = "chkISA";
			chkISA.Size = new System.Drawing.Size(184, 16);
			chkISA.Text = "Ignore Safe Area";
			toolTip1.SetToolTip(chkISA, "Use the full screen. Unchecked keeps the wall inside the safe area.");
			chkTrackPos.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkTrackPos.Location = new System.Drawing.Point(600, 52);
			chkTrackPos.Name = "chkTrackPos";
			chkTrackPos.Size = new System.Drawing.Size(200, 16);
			chkTrackPos.Text = "Keep Track Position Same";
			toolTip1.SetToolTip(chkTrackPos, "Give every event on a track the same cell, one cell per video track.");
			// Round-edge PIP
			grpRP.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnRP, lblrpSize, numrpSize, lblrpESize, numrpESize, lblrpBorder, txtrpBorder, lblrpBAngle, txtrpBAngle, lblrpEAngle, txtrpEAngle, chkrpBW, chkrpBlur});
			grpRP.Location = new System.Drawing.Point(4, 80);
			grpRP.Name = "grpRP";
			grpRP.Size = new System.Drawing.Size(832, 80);
			grpRP.TabIndex = 2;
			grpRP.TabStop = false;
			btnRP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnRP.Location = new System.Drawing.Point(8, 16);
			btnRP.Name = "btnRP";
			btnRP.Size = new System.Drawing.Size(152, 32);
			btnRP.Text = "Round-Edge PIP";
			toolTip1.SetToolTip(btnRP, "Size and turn the selected events over their length, with a border and a background copy.");
			btnRP.Click += new System.EventHandler(BtnRPClick);
			numrpSize.Location = new System.Drawing.Point(272, 16);
			numrpSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numrpSize.Name = "numrpSize";
			numrpSize.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numrpSize, "Size (percent) at the start of the event.");
			numrpESize.Location = new System.Drawing.Point(400, 16);
			numrpESize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numrpESize.Name = "numrpESize";
			numrpESize.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numrpESize, "Size (percent) at the end of the event.");
			txtrpBorder.Location = new System.Drawing.Point(520, 16);
			txtrpBorder.Name = "txtrpBorder";
			txtrpBorder.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(txtrpBorder, "Border width (percent) added around the event; negative for no border.");
			txtrpBAngle.Location = new System.Drawing.Point(272, 48);
			txtrpBAngle.Name = "txtrpBAngle";
			txtrpBAngle.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(txtrpBAngle, "Angle in degrees at the start of the event.");
			txtrpEAngle.Location = new System.Drawing.Point(400, 48);
			txtrpEAngle.Name = "txtrpEAngle";
			txtrpEAngle.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(txtrpEAngle, "Angle in degrees at the end of the event.");
			chkrpBW.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkrpBW.Location = new System.Drawing.Point(600, 20);
			chkrpBW.Name = "chkrpBW";
			chkrpBW.Size = new System.Drawing.Size(200, 16);
			chkrpBW.Text = "Black and White Background";
			toolTip1.SetToolTip(chkrpBW, "Make the background copy black and white.");
			chkrpBlur.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkrpBlur.Location = new System.Drawing.Point(600, 48);
			chkrpBlur.Name = "chkrpBlur";
			chkrpBlur.Size = new System.Drawing.Size(200, 16);
			chkrpBlur.Text = "Blur Background";
			toolTip1.SetToolTip(chkrpBlur, "Blur the background copy.");
			// PIP
			grpPIP.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnPIP, lblPipSize, numPipSize, lblPIPLoc, cmbPIPLoc, lblPIPBorder, cmbPIPBorder, chkSelArea, lblSelTime, txtSelTime});
			grpPIP.Location = new System.Drawing.Point(4, 160);
			grpPIP.Name = "grpPIP";
			grpPIP.Size = new System.Drawing.Size(832, 80);
			grpPIP.TabIndex = 3;
			grpPIP.TabStop = false;
			btnPIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnPIP.Location = new System.Drawing.Point(8, 16);
			btnPIP.Name = "btnPIP";
			btnPIP.Size = new System.Drawing.Size(152, 32);
			btnPIP.Text = "Picture in Picture";
			toolTip1.SetToolTip(btnPIP, "Shrink the selected events and move them to the chosen location.");
			btnPIP.Click += new System.EventHandler(BtnPIPClick);
			numPipSize.Location = new System.Drawing.Point(248, 16);
			numPipSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numPipSize.Name = "numPipSize";
			numPipSize.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numPipSize, "Size of the inset picture (percent).");
			cmbPIPLoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbPIPLoc.Items.AddRange(new object[] {"Upper Left", "Upper Center", "Upper Right", "Middle Left", "Center", "Middle Right", "Lower Left", "Lower Center", "Lower Right"});
			cmbPIPLoc.Location = new System.Drawing.Point(384, 16);
			cmbPIPLoc.Name = "cmbPIPLoc";
			cmbPIPLoc.Size = new System.Drawing.Size(128, 21);
			toolTip1.SetToolTip(cmbPIPLoc, "Where the inset picture is placed.");
			cmbPIPBorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbPIPBorder.Items.AddRange(new object[] {"None", "Soft Edge", "Bevel", "Solid White Border"});
			cmbPIPBorder.Location = new System.Drawing.Point(592, 16);
			cmbPIPBorder.Name = "cmbPIPBorder";
			cmbPIPBorder.Size = new System.Drawing.Size(160, 21);
			toolTip1.SetToolTip(cmbPIPBorder, "Border effect preset added to the inset (whole events only).");
			chkSelArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSelArea.Location = new System.Drawing.Point(200, 52);
			chkSelArea.Name = "chkSelArea";
			chkSelArea.Size = new System.Drawing.Size(184, 16);
			chkSelArea.Text = "Selection Area Only";
			toolTip1.SetToolTip(chkSelArea, "Move into the inset and back out within the selection area only.");
			txtSelTime.Location = new System.Drawing.Point(536, 48);
			txtSelTime.Name = "txtSelTime";
			txtSelTime.Size = new System.Drawing.Size(80, 20);
			toolTip1.SetToolTip(txtSelTime, "Time taken to move into and out of the inset (selection area only).");
			// Multi PIP
			grpMultiPIP.Controls.AddRange(new System.Windows.Forms.Control[] {btnMultiPIP, lblWS, cmbWS});
			grpMultiPIP.Location = new System.Drawing.Point(4, 240);
			grpMultiPIP.Name = "grpMultiPIP";
			grpMultiPIP.Size = new System.Drawing.Size(832, 56);
			grpMultiPIP.TabIndex = 4;
			grpMultiPIP.TabStop = false;
			btnMultiPIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnMultiPIP.Location = new System.Drawing.Point(8, 16);
			btnMultiPIP.Name = "btnMultiPIP";
			btnMultiPIP.Size = new System.Drawing.Size(152, 32);
			btnMultiPIP.Text = "Multi PIP";
			toolTip1.SetToolTip(btnMultiPIP, "Show three bordered copies of each selected event over a black and white background.");
			btnMultiPIP.Click += new System.EventHandler(BtnMultiPIPClick);
			cmbWS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbWS.Items.AddRange(new object[] {"Three Equal, Staggered", "Mixed Sizes, Staggered", "Three Equal, Sliding"});
			cmbWS.Location = new System.Drawing.Point(256, 20);
			cmbWS.Name = "cmbWS";
			cmbWS.Size = new System.Drawing.Size(200, 21);
			toolTip1.SetToolTip(cmbWS, "Layout and timing of the three copies.");
			// News Twirl
			grpNewsTwirl.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnNewsTwirl, lblntBegSize, numntBegSize, lblntEndSize, numntEndSize, lblntNumSpins, txtntNumSpins, lblNoSpin, numNoSpin});
			grpNewsTwirl.Location = new System.Drawing.Point(4, 296);
			grpNewsTwirl.Name = "grpNewsTwirl";
			grpNewsTwirl.Size = new System.Drawing.Size(832, 80);
			grpNewsTwirl.TabIndex = 5;
			grpNewsTwirl.TabStop = false;
			btnNewsTwirl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnNewsTwirl.Location = new System.Drawing.Point(8, 16);
			btnNewsTwirl.Name = "btnNewsTwirl";
			btnNewsTwirl.Size = new System.Drawing.Size(152, 32);
			btnNewsTwirl.Text = "News Twirl";
			toolTip1.SetToolTip(btnNewsTwirl, "Spin the selected events in while they grow, then hold.");
			btnNewsTwirl.Click += new System.EventHandler(BtnNewsTwirlClick);
			numntBegSize.Location = new System.Drawing.Point(272, 16);
			numntBegSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numntBegSize.Name = "numntBegSize";
			numntBegSize.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numntBegSize, "Size (percent) at the start of the event.");
			numntEndSize.Location = new System.Drawing.Point(400, 16);
			numntEndSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			numntEndSize.Name = "numntEndSize";
			numntEndSize.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numntEndSize, "Size (percent) when the spin ends.");
			txtntNumSpins.Location = new System.Drawing.Point(512, 16);
			txtntNumSpins.Name = "txtntNumSpins";
			txtntNumSpins.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(txtntNumSpins, "Number of full turns.");
			numNoSpin.Location = new System.Drawing.Point(304, 48);
			numNoSpin.Maximum = new decimal(new int[] {99, 0, 0, 0});
			numNoSpin.Name = "numNoSpin";
			numNoSpin.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(numNoSpin, "Part of the event, at its end, that is held without spinning (percent).");
			// Tilt
			grpTilt.Controls.AddRange(new System.Windows.Forms.Control[] {btnTilt, lblSpAngle, txtSpAngle});
			grpTilt.Location = new System.Drawing.Point(4, 376);
			grpTilt.Name = "grpTilt";
			grpTilt.Size = new System.Drawing.Size(832, 56);
			grpTilt.TabIndex = 6;
			grpTilt.TabStop = false;
			btnTilt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnTilt.Location = new System.Drawing.Point(8, 16);
			btnTilt.Name = "btnTilt";
			btnTilt.Size = new System.Drawing.Size(152, 32);
			btnTilt.Text = "Tilt";
			toolTip1.SetToolTip(btnTilt, "Set the angle of all selected video events.");
			btnTilt.Click += new System.EventHandler(BtnTiltClick);
			txtSpAngle.Location = new System.Drawing.Point(256, 20);
			txtSpAngle.Name = "txtSpAngle";
			txtSpAngle.Size = new System.Drawing.Size(56, 20);
			toolTip1.SetToolTip(txtSpAngle, "Angle in degrees.");
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(840, 548);
			Controls.AddRange(new System.Windows.Forms.Control[] {grpTilt, grpNewsTwirl, grpMultiPIP, grpPIP, grpRP, grpWall});
			DockPadding.Bottom = 3;
			DockPadding.Top = 3;
			Name = "PipTwirlForm";
			Text = "PIP/Twirl";
			((System.ComponentModel.ISupportInitialize)(numvwWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numvwHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numrpSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numrpESize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numPipSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numntBegSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numntEndSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numNoSpin)).EndInit();
			grpWall.ResumeLayout(false);
			grpRP.ResumeLayout(false);
			grpPIP.ResumeLayout(false);
			grpMultiPIP.ResumeLayout(false);
			grpNewsTwirl.ResumeLayout(false);
			grpTilt.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A plain wall: no tally clips, so TColor is unused, and the cells are placed by project
		/// size (MM off).
		/// </summary>
		private void BtnWallClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.MakeWall(numvwWidth.Text, numvwHeight.Text, chkvwGoDown.Checked, cmbvwBorderList.SelectedIndex, chkISA.Checked, chkTrackPos.Checked, false, QuanoDor.VUExcal.VegasInfo.ScriptFile, "", false);
			CloseParent = true;
			Close();
		}

		private void BtnRPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.RP(numrpSize.Text, numrpESize.Text, txtrpBorder.Text, txtrpBAngle.Text, txtrpEAngle.Text, chkrpBW.Checked, chkrpBlur.Checked);
			CloseParent = true;
			Close();
		}

		private void BtnPIPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.DoPIP(numPipSize.Text, cmbPIPLoc.SelectedIndex, cmbPIPBorder.SelectedIndex, chkSelArea.Checked, txtSelTime.Text);
			CloseParent = true;
			Close();
		}

		private void BtnMultiPIPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.MultiPIP(cmbWS.SelectedIndex);
			CloseParent = true;
			Close();
		}

		private void BtnNewsTwirlClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.NewsTwirl(numntBegSize.Text, numntEndSize.Text, txtntNumSpins.Text, numNoSpin.Text);
			CloseParent = true;
			Close();
		}

		private void BtnTiltClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			pt.Tilt(txtSpAngle.Text);
			CloseParent = true;
			Close();
		}

		private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
		{
			if (excalibur != null)
			{
				toolTip1.Active = excalibur.ShowTooltips;
			}
		}
	}
}
