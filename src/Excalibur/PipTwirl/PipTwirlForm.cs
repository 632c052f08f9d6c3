/*
 * Shows six effect tools in one docked panel and fills their controls from ConfigInfo once creg
 * has passed in OnStart. Each button builds a PipTwirl over VegasInfo.Vegas and passes the current
 * control values to one method, mostly as raw text. It then sets CloseParent and closes the panel.
 * OnClosing writes the controls back to settings if the host's SaveDefaults is on, closes the host
 * when a tool ran, and drops the tooltip subscription taken in OnStart. Throughout, the host's
 * ShowTooltips flag is mirrored into toolTip1.
 */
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
		/// <summary>
		/// Container that owns toolTip1. It is created first in InitializeComponent so the tooltip
		/// can be created inside it.
		/// </summary>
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

		/// <summary>
		/// Loaded in OnStart. OnClosing replaces it with a fresh read before copying the control
		/// values in and saving.
		/// </summary>
		private ConfigInfo configInfo;
		/// <summary>
		/// Cached host, kept so OnClosing removes the tooltip handler from the same object it was
		/// added to.
		/// </summary>
		private Excalibur excalibur;
		/// <summary>
		/// Set by every tool handler just before Close(), so OnClosing closes the host too.
		/// </summary>
		private bool CloseParent = false;

		/// <summary>
		/// Only builds the controls with designer defaults; OnStart fills in the saved values
		/// later.
		/// </summary>
		public PipTwirlForm()
		{
			InitializeComponent();
		}

		protected override void OnStart(EntryPointArgs e)
		{
			configInfo = new ConfigInfo(SettingsManager);

			// A false result cancels the start and leaves every control at its designer default.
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
			// Subscribes only when the start goes ahead; on a cancelled start toolTip1 keeps its
			// designer state.
			if (excalibur != null && !e.Cancel)
			{
				excalibur.ShowTooltipsChanged += Excalibur_ShowTooltipsChanged;
				toolTip1.Active = excalibur.ShowTooltips;
			}

			// This runs even on a cancelled start, so the base sees e.Cancel already set.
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
				// Read again: Video Effects keeps its fields in the same section and may have saved them since.
				configInfo = new ConfigInfo(SettingsManager);
				// Numeric boxes are saved by Text, not Value, so the string shown is the string
				// stored, in the same form OnStart assigns back to Text.
				configInfo.numvwWidth = numvwWidth.Text;
				configInfo.numvwHeight = numvwHeight.Text;
				configInfo.chkvwGoDown = chkvwGoDown.Checked;
				// SelectedIndex is -1 when nothing is selected, and that -1 is stored as is;
				// assigning -1 back in OnStart just clears the selection.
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
				// Update runs only after every field has been copied, so one call persists the
				// whole set.
				configInfo.Update();
			}

			// True only after a tool has run; simply closing the panel leaves the host open.
			if (EntryPointParent is Excalibur && CloseParent)
			{
				((Excalibur)EntryPointParent).Close();
			}
			// Runs after the host may already have been closed. Leaving the handler attached would
			// keep this panel referenced from the host's event.
			if (excalibur != null)
			{
				excalibur.ShowTooltipsChanged -= Excalibur_ShowTooltipsChanged;
			}
			base.OnClosing(e);
		}

		#region Designer generated code
		/// <summary>
		/// Groups stack down the panel, each top being the one above plus its height. For example,
		/// grpMultiPIP at 240 plus its height 56 puts grpNewsTwirl at 296. Values like new
		/// decimal(new int[] {20, 0, 0, 0}) are plain whole numbers, here 20. Boxes without a
		/// Maximum keep the NumericUpDown default of 100, and numNoSpin keeps the default Minimum
		/// of 0.
		/// </summary>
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
			lblvwWidth = new System.Windows.Forms.Label();
			lblvwHeight = new System.Windows.Forms.Label();
			lblvwBorder = new System.Windows.Forms.Label();
			numvwWidth = new System.Windows.Forms.NumericUpDown();
			numvwHeight = new System.Windows.Forms.NumericUpDown();
			cmbvwBorderList = new System.Windows.Forms.ComboBox();
			chkvwGoDown = new System.Windows.Forms.CheckBox();
			chkISA = new System.Windows.Forms.CheckBox();
			chkTrackPos = new System.Windows.Forms.CheckBox();
			lblrpSize = new System.Windows.Forms.Label();
			lblrpESize = new System.Windows.Forms.Label();
			lblrpBorder = new System.Windows.Forms.Label();
			lblrpBAngle = new System.Windows.Forms.Label();
			lblrpEAngle = new System.Windows.Forms.Label();
			numrpSize = new System.Windows.Forms.NumericUpDown();
			numrpESize = new System.Windows.Forms.NumericUpDown();
			txtrpBorder = new System.Windows.Forms.TextBox();
			txtrpBAngle = new System.Windows.Forms.TextBox();
			txtrpEAngle = new System.Windows.Forms.TextBox();
			chkrpBW = new System.Windows.Forms.CheckBox();
			chkrpBlur = new System.Windows.Forms.CheckBox();
			lblPipSize = new System.Windows.Forms.Label();
			lblPIPLoc = new System.Windows.Forms.Label();
			lblPIPBorder = new System.Windows.Forms.Label();
			lblSelTime = new System.Windows.Forms.Label();
			numPipSize = new System.Windows.Forms.NumericUpDown();
			cmbPIPLoc = new System.Windows.Forms.ComboBox();
			cmbPIPBorder = new System.Windows.Forms.ComboBox();
			chkSelArea = new System.Windows.Forms.CheckBox();
			txtSelTime = new System.Windows.Forms.TextBox();
			lblWS = new System.Windows.Forms.Label();
			cmbWS = new System.Windows.Forms.ComboBox();
			lblntBegSize = new System.Windows.Forms.Label();
			lblntEndSize = new System.Windows.Forms.Label();
			lblntNumSpins = new System.Windows.Forms.Label();
			lblNoSpin = new System.Windows.Forms.Label();
			numntBegSize = new System.Windows.Forms.NumericUpDown();
			numntEndSize = new System.Windows.Forms.NumericUpDown();
			txtntNumSpins = new System.Windows.Forms.TextBox();
			numNoSpin = new System.Windows.Forms.NumericUpDown();
			lblSpAngle = new System.Windows.Forms.Label();
			txtSpAngle = new System.Windows.Forms.TextBox();
			SuspendLayout();
			grpWall.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnWall, lblvwWidth, numvwWidth, lblvwHeight, numvwHeight, lblvwBorder, cmbvwBorderList, chkvwGoDown, chkISA, chkTrackPos});
			grpWall.Location = new System.Drawing.Point(4, 0);
			grpWall.Name = "grpWall";
			grpWall.Size = new System.Drawing.Size(832, 80);
			lblvwWidth.Location = new System.Drawing.Point(200, 20);
			lblvwWidth.Name = "lblvwWidth";
			lblvwWidth.Size = new System.Drawing.Size(48, 16);
			lblvwWidth.Text = "Width";
			lblvwHeight.Location = new System.Drawing.Point(320, 20);
			lblvwHeight.Name = "lblvwHeight";
			lblvwHeight.Size = new System.Drawing.Size(48, 16);
			lblvwHeight.Text = "Height";
			lblvwBorder.Location = new System.Drawing.Point(440, 20);
			lblvwBorder.Name = "lblvwBorder";
			lblvwBorder.Size = new System.Drawing.Size(48, 16);
			lblvwBorder.Text = "Border";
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
			chkvwGoDown.Location = new System.Drawing.Point(200, 52);
			chkvwGoDown.Name = "chkvwGoDown";
			chkvwGoDown.Size = new System.Drawing.Size(184, 16);
			chkvwGoDown.Text = "Fill Down First";
			toolTip1.SetToolTip(chkvwGoDown, "Fill the wall column by column instead of row by row.");
			chkISA.Location = new System.Drawing.Point(400, 52);
			chkISA.Name = "chkISA";
			chkISA.Size = new System.Drawing.Size(184, 16);
			chkISA.Text = "Ignore Safe Area";
			toolTip1.SetToolTip(chkISA, "Use the full screen. Unchecked keeps the wall inside the safe area.");
			chkTrackPos.Location = new System.Drawing.Point(600, 52);
			chkTrackPos.Name = "chkTrackPos";
			chkTrackPos.Size = new System.Drawing.Size(200, 16);
			chkTrackPos.Text = "Keep Track Position Same";
			toolTip1.SetToolTip(chkTrackPos, "Give every event on a track the same cell, one cell per video track.");
			grpRP.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnRP, lblrpSize, numrpSize, lblrpESize, numrpESize, lblrpBorder, txtrpBorder, lblrpBAngle, txtrpBAngle, lblrpEAngle, txtrpEAngle, chkrpBW, chkrpBlur});
			grpRP.Location = new System.Drawing.Point(4, 80);
			grpRP.Name = "grpRP";
			grpRP.Size = new System.Drawing.Size(832, 80);
			lblrpSize.Location = new System.Drawing.Point(200, 20);
			lblrpSize.Name = "lblrpSize";
			lblrpSize.Size = new System.Drawing.Size(64, 16);
			lblrpSize.Text = "Begin Size";
			lblrpESize.Location = new System.Drawing.Point(336, 20);
			lblrpESize.Name = "lblrpESize";
			lblrpESize.Size = new System.Drawing.Size(56, 16);
			lblrpESize.Text = "End Size";
			lblrpBorder.Location = new System.Drawing.Point(464, 20);
			lblrpBorder.Name = "lblrpBorder";
			lblrpBorder.Size = new System.Drawing.Size(48, 16);
			lblrpBorder.Text = "Border";
			lblrpBAngle.Location = new System.Drawing.Point(200, 52);
			lblrpBAngle.Name = "lblrpBAngle";
			lblrpBAngle.Size = new System.Drawing.Size(64, 16);
			lblrpBAngle.Text = "Begin Angle";
			lblrpEAngle.Location = new System.Drawing.Point(336, 52);
			lblrpEAngle.Name = "lblrpEAngle";
			lblrpEAngle.Size = new System.Drawing.Size(56, 16);
			lblrpEAngle.Text = "End Angle";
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
			chkrpBW.Location = new System.Drawing.Point(600, 20);
			chkrpBW.Name = "chkrpBW";
			chkrpBW.Size = new System.Drawing.Size(200, 16);
			chkrpBW.Text = "Black and White Background";
			toolTip1.SetToolTip(chkrpBW, "Make the background copy black and white.");
			chkrpBlur.Location = new System.Drawing.Point(600, 48);
			chkrpBlur.Name = "chkrpBlur";
			chkrpBlur.Size = new System.Drawing.Size(200, 16);
			chkrpBlur.Text = "Blur Background";
			toolTip1.SetToolTip(chkrpBlur, "Blur the background copy.");
			grpPIP.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnPIP, lblPipSize, numPipSize, lblPIPLoc, cmbPIPLoc, lblPIPBorder, cmbPIPBorder, chkSelArea, lblSelTime, txtSelTime});
			grpPIP.Location = new System.Drawing.Point(4, 160);
			grpPIP.Name = "grpPIP";
			grpPIP.Size = new System.Drawing.Size(832, 80);
			lblPipSize.Location = new System.Drawing.Point(200, 20);
			lblPipSize.Name = "lblPipSize";
			lblPipSize.Size = new System.Drawing.Size(48, 16);
			lblPipSize.Text = "Size";
			lblPIPLoc.Location = new System.Drawing.Point(320, 20);
			lblPIPLoc.Name = "lblPIPLoc";
			lblPIPLoc.Size = new System.Drawing.Size(56, 16);
			lblPIPLoc.Text = "Location";
			lblPIPBorder.Location = new System.Drawing.Point(536, 20);
			lblPIPBorder.Name = "lblPIPBorder";
			lblPIPBorder.Size = new System.Drawing.Size(48, 16);
			lblPIPBorder.Text = "Border";
			lblSelTime.Location = new System.Drawing.Point(440, 52);
			lblSelTime.Name = "lblSelTime";
			lblSelTime.Size = new System.Drawing.Size(88, 16);
			lblSelTime.Text = "Transition Time";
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
			chkSelArea.Location = new System.Drawing.Point(200, 52);
			chkSelArea.Name = "chkSelArea";
			chkSelArea.Size = new System.Drawing.Size(184, 16);
			chkSelArea.Text = "Selection Area Only";
			toolTip1.SetToolTip(chkSelArea, "Move into the inset and back out within the selection area only.");
			txtSelTime.Location = new System.Drawing.Point(536, 48);
			txtSelTime.Name = "txtSelTime";
			txtSelTime.Size = new System.Drawing.Size(80, 20);
			toolTip1.SetToolTip(txtSelTime, "Time taken to move into and out of the inset (selection area only).");
			grpMultiPIP.Controls.AddRange(new System.Windows.Forms.Control[] {btnMultiPIP, lblWS, cmbWS});
			grpMultiPIP.Location = new System.Drawing.Point(4, 240);
			grpMultiPIP.Name = "grpMultiPIP";
			grpMultiPIP.Size = new System.Drawing.Size(832, 56);
			lblWS.Location = new System.Drawing.Point(200, 24);
			lblWS.Name = "lblWS";
			lblWS.Size = new System.Drawing.Size(48, 16);
			lblWS.Text = "Style";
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
			grpNewsTwirl.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnNewsTwirl, lblntBegSize, numntBegSize, lblntEndSize, numntEndSize, lblntNumSpins, txtntNumSpins, lblNoSpin, numNoSpin});
			grpNewsTwirl.Location = new System.Drawing.Point(4, 296);
			grpNewsTwirl.Name = "grpNewsTwirl";
			grpNewsTwirl.Size = new System.Drawing.Size(832, 80);
			lblntBegSize.Location = new System.Drawing.Point(200, 20);
			lblntBegSize.Name = "lblntBegSize";
			lblntBegSize.Size = new System.Drawing.Size(64, 16);
			lblntBegSize.Text = "Begin Size";
			lblntEndSize.Location = new System.Drawing.Point(336, 20);
			lblntEndSize.Name = "lblntEndSize";
			lblntEndSize.Size = new System.Drawing.Size(56, 16);
			lblntEndSize.Text = "End Size";
			lblntNumSpins.Location = new System.Drawing.Point(464, 20);
			lblntNumSpins.Name = "lblntNumSpins";
			lblntNumSpins.Size = new System.Drawing.Size(40, 16);
			lblntNumSpins.Text = "Spins";
			lblNoSpin.Location = new System.Drawing.Point(200, 52);
			lblNoSpin.Name = "lblNoSpin";
			lblNoSpin.Size = new System.Drawing.Size(96, 16);
			lblNoSpin.Text = "Hold (% of clip)";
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
			grpTilt.Controls.AddRange(new System.Windows.Forms.Control[] {btnTilt, lblSpAngle, txtSpAngle});
			grpTilt.Location = new System.Drawing.Point(4, 376);
			grpTilt.Name = "grpTilt";
			grpTilt.Size = new System.Drawing.Size(832, 56);
			lblSpAngle.Location = new System.Drawing.Point(200, 24);
			lblSpAngle.Name = "lblSpAngle";
			lblSpAngle.Size = new System.Drawing.Size(48, 16);
			lblSpAngle.Text = "Angle";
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
			// Numeric boxes are read by Text, so MakeWall gets the strings as typed rather than
			// clamped Values.
			pt.MakeWall(numvwWidth.Text, numvwHeight.Text, chkvwGoDown.Checked, cmbvwBorderList.SelectedIndex, chkISA.Checked, chkTrackPos.Checked, false, QuanoDor.VUExcal.VegasInfo.ScriptFile, "", false);
			// CloseParent is set before Close so OnClosing sees it. If the tool call throws,
			// neither line runs and both panel and host stay open.
			CloseParent = true;
			Close();
		}

		private void BtnRPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			// Border and both angles are free text boxes, so any parsing of them is left to RP.
			pt.RP(numrpSize.Text, numrpESize.Text, txtrpBorder.Text, txtrpBAngle.Text, txtrpEAngle.Text, chkrpBW.Checked, chkrpBlur.Checked);
			CloseParent = true;
			Close();
		}

		private void BtnPIPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			// Both combo values are positions in their designer item lists, so reordering those
			// items changes what DoPIP receives.
			pt.DoPIP(numPipSize.Text, cmbPIPLoc.SelectedIndex, cmbPIPBorder.SelectedIndex, chkSelArea.Checked, txtSelTime.Text);
			CloseParent = true;
			Close();
		}

		private void BtnMultiPIPClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			// Only the style index is passed; nothing else on the panel reaches MultiPIP.
			pt.MultiPIP(cmbWS.SelectedIndex);
			CloseParent = true;
			Close();
		}

		private void BtnNewsTwirlClick(object sender, EventArgs e)
		{
			PipTwirl pt = new PipTwirl(QuanoDor.VUExcal.VegasInfo.Vegas);
			// The hold percent comes from numNoSpin, whose range is 0 to 99, but it is sent as its
			// text.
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
			// Copies the host's current flag rather than toggling, so repeated events always land
			// on the host's state.
			if (excalibur != null)
			{
				toolTip1.Active = excalibur.ShowTooltips;
			}
		}
	}
}
