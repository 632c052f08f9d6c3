/*
 * Shows the velocity tools in a dockable panel. On start it fills the controls from saved options,
 * unless the check through Common fails, in which case the start is cancelled. Each tool button
 * builds a Velocity over the shared Vegas instance, passes it the current control values, then
 * closes the panel and the host. On close, the options are written back to ConfigInfo, and the
 * tooltip handler added at start is removed. Whether tooltips are shown follows the host's
 * ShowTooltips setting through its change event.
 */
namespace Excalibur.Velocity
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuanoDor.Controls.EntryPoint;

	/// <summary>
	/// Dockable panel for the playback rate, duration, undersample rate, velocity wizard and
	/// de-squiggle tools; its options are kept in ConfigInfo.
	/// </summary>
	public class VelocityForm : DockableEntryPointForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox grpRate;
		private System.Windows.Forms.GroupBox grpDuration;
		private System.Windows.Forms.GroupBox grpUSRate;
		private System.Windows.Forms.GroupBox grpVelWiz;
		private System.Windows.Forms.GroupBox grpDeSquiggle;
		private System.Windows.Forms.Button btnSetRate;
		private System.Windows.Forms.Button btnDuration;
		private System.Windows.Forms.Button btnUSRate;
		private System.Windows.Forms.Button btnVelWiz;
		private System.Windows.Forms.Button btnDeSquiggle;
		private System.Windows.Forms.Label lblPBpbRate;
		private System.Windows.Forms.NumericUpDown numPBpbRate;
		private System.Windows.Forms.Label lblDurLen;
		private System.Windows.Forms.TextBox DurLenBox;
		private System.Windows.Forms.CheckBox chkPDur;
		private System.Windows.Forms.Label lblUnderSample;
		private System.Windows.Forms.NumericUpDown numUnderSample;
		private System.Windows.Forms.Label lblVSpeed;
		private System.Windows.Forms.TextBox VSpeedBox;
		private System.Windows.Forms.CheckBox chkFreeze;
		private System.Windows.Forms.CheckBox chkVMark;
		private System.Windows.Forms.CheckBox chkVCursor;

		/// <summary>
		/// Created in OnStart before the check, so OnClosing can use it even when the start was
		/// cancelled.
		/// </summary>
		private ConfigInfo configInfo;
		/// <summary>
		/// Set in OnStart from EntryPointParent. It is null when the host is not an Excalibur,
		/// which turns the tooltip sync off.
		/// </summary>
		private Excalibur excalibur;
		/// <summary>
		/// Set by every tool handler just before Close(), so OnClosing closes the host too.
		/// </summary>
		private bool CloseParent = false;

		public VelocityForm()
		{
			InitializeComponent();
		}

		protected override void OnStart(EntryPointArgs e)
		{
			configInfo = new ConfigInfo(SettingsManager);

			Common tmpCommon = new Common(QuanoDor.VUExcal.VegasInfo.Vegas);
			// When this returns false the start is cancelled and the controls keep their designer
			// defaults.
			bool retVal = tmpCommon.creg();
			if (!retVal)
			{
				e.Cancel = true;
			}
			else
			{
				// ConfigInfo keeps the numeric fields as strings, so they are restored through
				// Text and the control parses them.
				numPBpbRate.Text = configInfo.numPBpbRate;
				DurLenBox.Text = configInfo.DurLenBox;
				chkPDur.Checked = configInfo.chkPDur;
				numUnderSample.Text = configInfo.numUnderSample;
				VSpeedBox.Text = configInfo.VSpeedBox;
				chkFreeze.Checked = configInfo.chkFreeze;
				chkVMark.Checked = configInfo.chkVMark;
				chkVCursor.Checked = configInfo.chkVCursor;
			}

			excalibur = EntryPointParent as Excalibur;
			// Subscribes only for a successful start. ShowTooltips is also copied here because the
			// event fires only on later changes.
			if (excalibur != null && !e.Cancel)
			{
				excalibur.ShowTooltipsChanged += Excalibur_ShowTooltipsChanged;
				toolTip1.Active = excalibur.ShowTooltips;
			}

			base.OnStart(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs after base.OnLoad, once the form is loading.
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
				configInfo.numPBpbRate = numPBpbRate.Text;
				configInfo.DurLenBox = DurLenBox.Text;
				configInfo.chkPDur = chkPDur.Checked;
				configInfo.numUnderSample = numUnderSample.Text;
				configInfo.VSpeedBox = VSpeedBox.Text;
				configInfo.chkFreeze = chkFreeze.Checked;
				configInfo.chkVMark = chkVMark.Checked;
				configInfo.chkVCursor = chkVCursor.Checked;
				// Called once, after all eight fields are assigned.
				configInfo.Update();
			}

			// True only after a tool has run; simply closing the panel leaves the host open.
			if (EntryPointParent is Excalibur && CloseParent)
			{
				((Excalibur)EntryPointParent).Close();
			}
			// Always runs, even if OnStart never subscribed; removing a handler that was never
			// added does nothing.
			if (excalibur != null)
			{
				excalibur.ShowTooltipsChanged -= Excalibur_ShowTooltipsChanged;
			}
			base.OnClosing(e);
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			grpRate = new System.Windows.Forms.GroupBox();
			grpDuration = new System.Windows.Forms.GroupBox();
			grpUSRate = new System.Windows.Forms.GroupBox();
			grpVelWiz = new System.Windows.Forms.GroupBox();
			grpDeSquiggle = new System.Windows.Forms.GroupBox();
			btnSetRate = new System.Windows.Forms.Button();
			btnDuration = new System.Windows.Forms.Button();
			btnUSRate = new System.Windows.Forms.Button();
			btnVelWiz = new System.Windows.Forms.Button();
			btnDeSquiggle = new System.Windows.Forms.Button();
			lblPBpbRate = new System.Windows.Forms.Label();
			numPBpbRate = new System.Windows.Forms.NumericUpDown();
			lblDurLen = new System.Windows.Forms.Label();
			DurLenBox = new System.Windows.Forms.TextBox();
			chkPDur = new System.Windows.Forms.CheckBox();
			lblUnderSample = new System.Windows.Forms.Label();
			numUnderSample = new System.Windows.Forms.NumericUpDown();
			lblVSpeed = new System.Windows.Forms.Label();
			VSpeedBox = new System.Windows.Forms.TextBox();
			chkFreeze = new System.Windows.Forms.CheckBox();
			chkVMark = new System.Windows.Forms.CheckBox();
			chkVCursor = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(numPBpbRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numUnderSample)).BeginInit();
			grpRate.SuspendLayout();
			grpDuration.SuspendLayout();
			grpUSRate.SuspendLayout();
			grpVelWiz.SuspendLayout();
			grpDeSquiggle.SuspendLayout();
			SuspendLayout();
			grpRate.Controls.AddRange(new System.Windows.Forms.Control[] {btnSetRate, lblPBpbRate, numPBpbRate});
			grpRate.Location = new System.Drawing.Point(4, 0);
			grpRate.Name = "grpRate";
			grpRate.Size = new System.Drawing.Size(832, 56);
			grpRate.TabIndex = 1;
			grpRate.TabStop = false;
			btnSetRate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnSetRate.Location = new System.Drawing.Point(8, 16);
			btnSetRate.Name = "btnSetRate";
			btnSetRate.Size = new System.Drawing.Size(152, 32);
			btnSetRate.TabIndex = 2;
			btnSetRate.Text = "Set Playback Rate";
			toolTip1.SetToolTip(btnSetRate, "Set the playback rate of all selected events.");
			btnSetRate.Click += new System.EventHandler(BtnSetRateClick);
			lblPBpbRate.Location = new System.Drawing.Point(200, 24);
			lblPBpbRate.Name = "lblPBpbRate";
			lblPBpbRate.Size = new System.Drawing.Size(96, 16);
			lblPBpbRate.Text = "Playback Rate";
			numPBpbRate.DecimalPlaces = 2;
			numPBpbRate.Increment = new decimal(new int[] {25, 0, 0, 131072});
			numPBpbRate.Location = new System.Drawing.Point(304, 20);
			numPBpbRate.Maximum = new decimal(new int[] {4, 0, 0, 0});
			numPBpbRate.Minimum = new decimal(new int[] {25, 0, 0, 131072});
			numPBpbRate.Name = "numPBpbRate";
			numPBpbRate.Size = new System.Drawing.Size(72, 20);
			numPBpbRate.TabIndex = 1;
			toolTip1.SetToolTip(numPBpbRate, "New playback rate (0.25 to 4).");
			numPBpbRate.Value = new decimal(new int[] {1, 0, 0, 0});
			grpDuration.Controls.AddRange(new System.Windows.Forms.Control[] {btnDuration, lblDurLen, DurLenBox, chkPDur});
			grpDuration.Location = new System.Drawing.Point(4, 56);
			grpDuration.Name = "grpDuration";
			grpDuration.Size = new System.Drawing.Size(832, 56);
			grpDuration.TabIndex = 2;
			grpDuration.TabStop = false;
			btnDuration.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnDuration.Location = new System.Drawing.Point(8, 16);
			btnDuration.Name = "btnDuration";
			btnDuration.Size = new System.Drawing.Size(152, 32);
			btnDuration.TabIndex = 3;
			btnDuration.Text = "Set Duration";
			toolTip1.SetToolTip(btnDuration, "Set the length of all selected events.");
			btnDuration.Click += new System.EventHandler(BtnDurationClick);
			lblDurLen.Location = new System.Drawing.Point(200, 24);
			lblDurLen.Name = "lblDurLen";
			lblDurLen.Size = new System.Drawing.Size(96, 16);
			lblDurLen.Text = "Length";
			DurLenBox.Location = new System.Drawing.Point(304, 20);
			DurLenBox.Name = "DurLenBox";
			DurLenBox.Size = new System.Drawing.Size(88, 20);
			DurLenBox.TabIndex = 1;
			toolTip1.SetToolTip(DurLenBox, "New length, or the change in length, as a timecode.");
			chkPDur.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkPDur.Location = new System.Drawing.Point(416, 24);
			chkPDur.Name = "chkPDur";
			chkPDur.Size = new System.Drawing.Size(200, 16);
			chkPDur.TabIndex = 2;
			chkPDur.Text = "Add to Current Length";
			toolTip1.SetToolTip(chkPDur, "Add the entered time to each length (negative to shorten) instead of replacing it.");
			grpUSRate.Controls.AddRange(new System.Windows.Forms.Control[] {btnUSRate, lblUnderSample, numUnderSample});
			grpUSRate.Location = new System.Drawing.Point(4, 112);
			grpUSRate.Name = "grpUSRate";
			grpUSRate.Size = new System.Drawing.Size(832, 56);
			grpUSRate.TabIndex = 3;
			grpUSRate.TabStop = false;
			btnUSRate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnUSRate.Location = new System.Drawing.Point(8, 16);
			btnUSRate.Name = "btnUSRate";
			btnUSRate.Size = new System.Drawing.Size(152, 32);
			btnUSRate.TabIndex = 2;
			btnUSRate.Text = "Set Undersample Rate";
			toolTip1.SetToolTip(btnUSRate, "Set the undersample rate of all selected video events.");
			btnUSRate.Click += new System.EventHandler(BtnUSRateClick);
			lblUnderSample.Location = new System.Drawing.Point(200, 24);
			lblUnderSample.Name = "lblUnderSample";
			lblUnderSample.Size = new System.Drawing.Size(96, 16);
			lblUnderSample.Text = "Undersample Rate";
			numUnderSample.DecimalPlaces = 2;
			numUnderSample.Increment = new decimal(new int[] {25, 0, 0, 131072});
			numUnderSample.Location = new System.Drawing.Point(304, 20);
			numUnderSample.Maximum = new decimal(new int[] {1, 0, 0, 0});
			numUnderSample.Minimum = new decimal(new int[] {1, 0, 0, 65536});
			numUnderSample.Name = "numUnderSample";
			numUnderSample.Size = new System.Drawing.Size(72, 20);
			numUnderSample.TabIndex = 1;
			toolTip1.SetToolTip(numUnderSample, "New undersample rate (0.1 to 1).");
			numUnderSample.Value = new decimal(new int[] {1, 0, 0, 0});
			grpVelWiz.Controls.AddRange(new System.Windows.Forms.Control[] {btnVelWiz, lblVSpeed, VSpeedBox, chkFreeze, chkVMark, chkVCursor});
			grpVelWiz.Location = new System.Drawing.Point(4, 168);
			grpVelWiz.Name = "grpVelWiz";
			grpVelWiz.Size = new System.Drawing.Size(832, 80);
			grpVelWiz.TabIndex = 4;
			grpVelWiz.TabStop = false;
			btnVelWiz.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnVelWiz.Location = new System.Drawing.Point(8, 16);
			btnVelWiz.Name = "btnVelWiz";
			btnVelWiz.Size = new System.Drawing.Size(152, 32);
			btnVelWiz.TabIndex = 5;
			btnVelWiz.Text = "Velocity Wizard";
			toolTip1.SetToolTip(btnVelWiz, "Set the velocity of the selected video events, at the cursor, or from the marker labels.");
			btnVelWiz.Click += new System.EventHandler(BtnVelWizClick);
			lblVSpeed.Location = new System.Drawing.Point(200, 24);
			lblVSpeed.Name = "lblVSpeed";
			lblVSpeed.Size = new System.Drawing.Size(96, 16);
			lblVSpeed.Text = "Speed (%)";
			VSpeedBox.Location = new System.Drawing.Point(304, 20);
			VSpeedBox.Name = "VSpeedBox";
			VSpeedBox.Size = new System.Drawing.Size(72, 20);
			VSpeedBox.TabIndex = 1;
			toolTip1.SetToolTip(VSpeedBox, "Velocity in percent (100 = normal speed, negative = reverse).");
			chkFreeze.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkFreeze.Location = new System.Drawing.Point(416, 24);
			chkFreeze.Name = "chkFreeze";
			chkFreeze.Size = new System.Drawing.Size(184, 16);
			chkFreeze.TabIndex = 2;
			chkFreeze.Text = "Freeze Frame";
			toolTip1.SetToolTip(chkFreeze, "Set the velocity to 0, whatever speed is entered.");
			chkVCursor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkVCursor.Location = new System.Drawing.Point(616, 24);
			chkVCursor.Name = "chkVCursor";
			chkVCursor.Size = new System.Drawing.Size(184, 16);
			chkVCursor.TabIndex = 3;
			chkVCursor.Text = "Change at Cursor";
			toolTip1.SetToolTip(chkVCursor, "Change to the new speed at the cursor instead of over the selected events.");
			chkVMark.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkVMark.Location = new System.Drawing.Point(416, 52);
			chkVMark.Name = "chkVMark";
			chkVMark.Size = new System.Drawing.Size(240, 16);
			chkVMark.TabIndex = 4;
			chkVMark.Text = "Use Marker Labels as Speeds";
			toolTip1.SetToolTip(chkVMark, "Set a velocity point at each marker, its label giving the speed (1 to 300).");
			grpDeSquiggle.Controls.AddRange(new System.Windows.Forms.Control[] {btnDeSquiggle});
			grpDeSquiggle.Location = new System.Drawing.Point(4, 248);
			grpDeSquiggle.Name = "grpDeSquiggle";
			grpDeSquiggle.Size = new System.Drawing.Size(832, 56);
			grpDeSquiggle.TabIndex = 5;
			grpDeSquiggle.TabStop = false;
			btnDeSquiggle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnDeSquiggle.Location = new System.Drawing.Point(8, 16);
			btnDeSquiggle.Name = "btnDeSquiggle";
			btnDeSquiggle.Size = new System.Drawing.Size(152, 32);
			btnDeSquiggle.TabIndex = 1;
			btnDeSquiggle.Text = "De-Squiggle";
			toolTip1.SetToolTip(btnDeSquiggle, "Return the selected events to playback rate 1, keeping the same content.");
			btnDeSquiggle.Click += new System.EventHandler(BtnDeSquiggleClick);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(840, 548);
			Controls.AddRange(new System.Windows.Forms.Control[] {grpDeSquiggle, grpVelWiz, grpUSRate, grpDuration, grpRate});
			DockPadding.Bottom = 3;
			DockPadding.Top = 3;
			Name = "VelocityForm";
			Text = "Velocity";
			((System.ComponentModel.ISupportInitialize)(numPBpbRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numUnderSample)).EndInit();
			grpRate.ResumeLayout(false);
			grpDuration.ResumeLayout(false);
			grpUSRate.ResumeLayout(false);
			grpVelWiz.ResumeLayout(false);
			grpDeSquiggle.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each tool handler follows the same pattern and passes the raw control text without
		/// parsing it. Close then runs OnClosing, which may save the options before closing the
		/// host.
		/// </summary>
		private void BtnSetRateClick(object sender, EventArgs e)
		{
			Velocity vel = new Velocity(QuanoDor.VUExcal.VegasInfo.Vegas);
			vel.SetRate(numPBpbRate.Text);
			CloseParent = true;
			Close();
		}

		private void BtnDurationClick(object sender, EventArgs e)
		{
			Velocity vel = new Velocity(QuanoDor.VUExcal.VegasInfo.Vegas);
			vel.Duration(DurLenBox.Text, chkPDur.Checked);
			CloseParent = true;
			Close();
		}

		private void BtnUSRateClick(object sender, EventArgs e)
		{
			Velocity vel = new Velocity(QuanoDor.VUExcal.VegasInfo.Vegas);
			vel.USRate(numUnderSample.Text);
			CloseParent = true;
			Close();
		}

		private void BtnVelWizClick(object sender, EventArgs e)
		{
			Velocity vel = new Velocity(QuanoDor.VUExcal.VegasInfo.Vegas);
			// The arguments are freeze, marker labels, speed text and cursor, in the order VelWiz
			// takes them.
			vel.VelWiz(chkFreeze.Checked, chkVMark.Checked, VSpeedBox.Text, chkVCursor.Checked);
			CloseParent = true;
			Close();
		}

		private void BtnDeSquiggleClick(object sender, EventArgs e)
		{
			Velocity vel = new Velocity(QuanoDor.VUExcal.VegasInfo.Vegas);
			vel.DeSquiggle();
			CloseParent = true;
			Close();
		}

		/// <summary>
		/// Runs only while subscribed, from OnStart until OnClosing.
		/// </summary>
		private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
		{
			if (excalibur != null)
			{
				toolTip1.Active = excalibur.ShowTooltips;
			}
		}
	}
}
