using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur
{
	/// <summary>
	/// The Excalibur window that Excalibur.js.config starts: every panel in a tab of its own, with
	/// the "Show tooltips" and "Save defaults" choices that the panels read from their parent.
	/// </summary>
	public class Excalibur : DockableEntryPointForm
	{
		#region member
		private System.Windows.Forms.TabControl tabPanels;
		private System.Windows.Forms.Panel pnlOptions;
		private System.Windows.Forms.CheckBox chkShowTooltips;
		private System.Windows.Forms.CheckBox chkSaveDefaults;
		private ExcaliburConfig configInfo;
		private ArrayList panels = new ArrayList();
		/// <summary>
		/// Set once this window starts closing: a panel whose OnClosing closes this window while
		/// this window is closing its panels must not start a second close.
		/// </summary>
		private bool closing = false;
		#endregion

		/// <summary>
		/// Raised when "Show tooltips" changes; each panel then sets its tooltips from ShowTooltips.
		/// </summary>
		public event EventHandler ShowTooltipsChanged;

		public bool ShowTooltips
		{
			get { return this.chkShowTooltips.Checked; }
		}

		/// <summary>
		/// When set, each panel writes its settings back as it closes.
		/// </summary>
		public bool SaveDefaults
		{
			get { return this.chkSaveDefaults.Checked; }
		}

		public Excalibur()
		{
			InitializeComponent();
		}

		protected override void OnStart(EntryPointArgs e)
		{
			this.configInfo = new ExcaliburConfig(this.SettingsManager);
			// Restored before the panels start, because each reads ShowTooltips in its OnStart.
			this.chkShowTooltips.Checked = this.configInfo.ShowTooltips;

			AddPanel(new Timeline.TimelineForm());
			AddPanel(new MultiCam.MultiCamForm());
			AddPanel(new PipTwirl.PipTwirlForm());
			AddPanel(new Velocity.VelocityForm());
			AddPanel(new Properties.PropertiesForm());
			AddPanel(new QL.QLForm());
			AddPanel(new RepairMaint.RepairMaint());
			AddPanel(new VidEff.VidEffForm());
			AddPanel(new Ref.RefForm());

			if (this.panels.Count == 0)
			{
				e.Cancel = true;
				return;
			}

			if (this.configInfo.Location != Point.Empty)
			{
				this.StartPosition = FormStartPosition.Manual;
				this.Location = this.configInfo.Location;
			}
			base.OnStart(e);
		}

		/// <summary>
		/// Starts a panel with this window as its parent; a panel whose start was cancelled (the
		/// trial check refused it) is left out.
		/// </summary>
		private void AddPanel(DockableEntryPointForm panel)
		{
			if (StartChild(panel))
				this.panels.Add(panel);
		}

		/// <summary>
		/// Hosts each panel in a tab of its own. The tabs are added after this form's own scaling
		/// (base.OnLoad), so each panel is scaled once, by its own OnLoad.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			foreach (Form panel in this.panels)
			{
				panel.TopLevel = false;
				panel.FormBorderStyle = FormBorderStyle.None;
				panel.Dock = DockStyle.Fill;
				panel.Visible = true;
				TabPage page = new TabPage(panel.Text);
				page.Controls.Add(panel);
				this.tabPanels.TabPages.Add(page);
				if (panel.GetType().FullName == this.configInfo.ActiveType)
					this.tabPanels.SelectedTab = page;
			}
		}

		/// <summary>
		/// Saves the window's place, the active tab and the tooltip choice, then closes every panel
		/// so each one saves its own settings.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (this.closing)
			{
				// Reached from a panel's OnClosing while the close below is still running.
				e.Cancel = true;
				return;
			}
			this.closing = true;

			if (this.WindowState == FormWindowState.Normal)
				this.configInfo.Location = this.Location;
			if (this.tabPanels.SelectedTab != null)
				this.configInfo.ActiveType = this.tabPanels.SelectedTab.Controls[0].GetType().FullName;
			this.configInfo.ShowTooltips = this.ShowTooltips;
			this.configInfo.Update();

			foreach (Form panel in this.panels)
			{
				if (panel.IsDisposed)
					continue;
				// A panel whose tab was never shown has no window yet, and Close would dispose it
				// without running its OnClosing: its window is made first.
				IntPtr handle = panel.Handle;
				panel.Close();
			}
			base.OnClosing(e);
		}

		private void chkShowTooltips_CheckedChanged(object sender, EventArgs e)
		{
			if (this.ShowTooltipsChanged != null)
				this.ShowTooltipsChanged(this, EventArgs.Empty);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabPanels = new System.Windows.Forms.TabControl();
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.chkShowTooltips = new System.Windows.Forms.CheckBox();
			this.chkSaveDefaults = new System.Windows.Forms.CheckBox();
			this.pnlOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabPanels
			// 
			this.tabPanels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPanels.Location = new System.Drawing.Point(0, 0);
			this.tabPanels.Name = "tabPanels";
			this.tabPanels.SelectedIndex = 0;
			this.tabPanels.Size = new System.Drawing.Size(848, 578);
			this.tabPanels.TabIndex = 0;
			// 
			// pnlOptions
			// 
			this.pnlOptions.Controls.Add(this.chkSaveDefaults);
			this.pnlOptions.Controls.Add(this.chkShowTooltips);
			this.pnlOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlOptions.Location = new System.Drawing.Point(0, 578);
			this.pnlOptions.Name = "pnlOptions";
			this.pnlOptions.Size = new System.Drawing.Size(848, 30);
			this.pnlOptions.TabIndex = 1;
			// 
			// chkShowTooltips
			// 
			this.chkShowTooltips.Checked = true;
			this.chkShowTooltips.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowTooltips.Location = new System.Drawing.Point(8, 6);
			this.chkShowTooltips.Name = "chkShowTooltips";
			this.chkShowTooltips.Size = new System.Drawing.Size(120, 20);
			this.chkShowTooltips.TabIndex = 0;
			this.chkShowTooltips.Text = "Show tooltips";
			this.chkShowTooltips.CheckedChanged += new System.EventHandler(this.chkShowTooltips_CheckedChanged);
			// 
			// chkSaveDefaults
			// 
			this.chkSaveDefaults.Location = new System.Drawing.Point(136, 6);
			this.chkSaveDefaults.Name = "chkSaveDefaults";
			this.chkSaveDefaults.Size = new System.Drawing.Size(120, 20);
			this.chkSaveDefaults.TabIndex = 1;
			this.chkSaveDefaults.Text = "Save defaults";
			// 
			// Excalibur
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(848, 608);
			this.Controls.Add(this.tabPanels);
			this.Controls.Add(this.pnlOptions);
			this.Name = "Excalibur";
			this.Text = "Excalibur";
			this.pnlOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
