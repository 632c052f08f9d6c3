/*
 * Hosts the repair and maintenance tools in one docked panel. Each button makes a RepairTools over
 * VegasInfo.Vegas, runs one method with the relevant control values, sets CloseParent and closes.
 * OnStart cancels unless creg passes, then loads saved options from one ConfigInfo. When EntryArgs
 * names an action, OnStart runs that handler at once and cancels; otherwise it loads the button
 * icons and follows the host's tooltip setting. OnClosing writes the options back when the host's
 * SaveDefaults is on, closes the host after a tool has run, and removes the tooltip handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QuanoDor.Controls.EntryPoint;
using QuanoDor.Controls.Win32;
using QuanoDor.VUExcal;
using Sony.Vegas;

namespace Excalibur.RepairMaint
{

/// <summary>
/// Handlers read the controls at click time, so each tool sees either the loaded values or the
/// user's edits.
/// </summary>
public class RepairMaint : DockableEntryPointForm {
	IContainer components;
	RadioButton RFNext;
	CheckBox SVYear;
	System.Windows.Forms.Button btnRAE;
	CheckBox SVMin;
	System.Windows.Forms.Button btnSaveVeg;
	System.Windows.Forms.Button btnSVBrowse;
	CheckBox SVDay;
	CheckBox SVMonth;
	CheckBox SVSec;
	System.Windows.Forms.Button btnRPC;
	System.Windows.Forms.Button btnAlignAV;
	Label label44;
	System.Windows.Forms.Button btnUnused;
	CheckBox SVAmPm;
	GroupBox groupBox29;
	GroupBox groupBox28;
	System.Windows.Forms.Button btnFrameFix;
	System.Windows.Forms.Button btnOrphan;
	RadioButton RFPrev;
	GroupBox groupBox27;
	TextBox txtEmerDir;
	CheckBox SVHour;
	Label label1;
	TextBox txtSVNote;
	PictureBox picSaveVeg;
	PictureBox picFFix;
	PictureBox picAlignAV;
	PictureBox picFUnused;
	PictureBox picOrphan;
	PictureBox picRAE;
	PictureBox picRPC;
	System.Windows.Forms.Button btnStitch;
	PictureBox picStitch;
	System.Windows.Forms.Button btnReg;
	PictureBox picReg;
	GroupBox groupBox1;
	CheckBox chkFTrack;
	CheckBox chkFBin;
	GroupBox groupBox2;
	System.Windows.Forms.Button btnSmooth;
	PictureBox picSmooth;
	NumericUpDown txtSmooth;
	Label label2;
	System.Windows.Forms.Button btnRemTrans;
	System.Windows.Forms.ToolTip toolTip1;
    /// <summary>
    /// Read once in OnStart; OnClosing fills and updates this same instance.
    /// </summary>
    ConfigInfo configInfo;
    /// <summary>
    /// Set only on the full start path, so a failed creg or a direct command leaves it null and
    /// OnClosing skips the unsubscribe.
    /// </summary>
    Excalibur excalibur;
    /// <summary>
    /// Stays false until a tool handler runs; Browse never sets it.
    /// </summary>
    bool CloseParent = false;

	public RepairMaint() {
		InitializeComponent();
	}
	protected override void OnStart(EntryPointArgs e) {
        configInfo = new ConfigInfo(SettingsManager);

        // check for registration
		Common C = new Common(VegasInfo.Vegas);
        // Settings are loaded only after registration passes. On failure the panel never starts.
        bool Success = C.creg();

        if(!Success) {
			e.Cancel = true;
			// Returning here skips base.OnStart as well as the settings load.
			return;
		}

		SVYear.Checked    = configInfo.SVYear;
		SVMonth.Checked   = configInfo.SVMonth;
		SVDay.Checked     = configInfo.SVDay;
		SVHour.Checked    = configInfo.SVHour;
		SVMin.Checked     = configInfo.SVMin;
		SVSec.Checked     = configInfo.SVSec;
		SVAmPm.Checked    = configInfo.SVAmPm;
		// The directory box is disabled in the designer, so its text changes only here and through
		// Browse.
		txtEmerDir.Text   = configInfo.txtEmerDir;
		// The note is never restored or saved, so each session starts without one.
		txtSVNote.Text     = "";

		RFPrev.Checked    = configInfo.RFPrev;
		// These radios share one group, so checking one clears the other. If both are stored true,
		// RFNext wins because it is set last.
		RFNext.Checked    = configInfo.RFNext;

		chkFTrack.Checked = configInfo.FTrack;
		chkFBin.Checked   = configInfo.FBin;

		// NumericUpDown throws if the stored value is outside 0 to 1. The spin step is 0.05:
		// digits 5 with scale 2 from 131072 = 2 << 16.
		txtSmooth.Value   = (decimal) configInfo.txtSmooth;

		// A non-null EntryArgs means a direct command. The first element of the object array names
		// one action, which runs at once. The panel is then cancelled, so it is never shown and
		// the icons and tooltip hookup below are skipped. An unknown name runs nothing but is
		// still cancelled.
		if(e.EntryArgs != null) {
			// EntryArgs must be an object array with a string first, or these casts throw. Names
			// match exactly and are case-sensitive.
			string action = (string)((object[])e.EntryArgs)[0];
			switch(action) {
				case "RPC":
					// Handlers get this panel as sender and set CloseParent and call Close
					// themselves, just as a click would.
					BtnRPCClick(this,EventArgs.Empty);
					break;
				case "RAE":
					BtnRAEClick(this,EventArgs.Empty);
					break;
				case "AlignAV":
					BtnAlignAVClick(this,EventArgs.Empty);
					break;
				case "FrameFix":
					BtnFrameFixClick(this,EventArgs.Empty);
					break;
				case "Orphan":
					BtnOrphanClick(this,EventArgs.Empty);
					break;
				case "SaveVeg":
					BtnSaveVegClick(this,EventArgs.Empty);
					break;
				case "Unused":
					BtnUnusedClick(this,EventArgs.Empty);
					break;
				case "Stitch":
					btnStitch_Click(this,EventArgs.Empty);
					break;
				case "R2CM":
					btnReg_Click(this,EventArgs.Empty);
					break;
				case "KFS":
					btnSmooth_Click(this,EventArgs.Empty);
					break;
				// The text the dialog leaves is used as the save note, and the backup runs even if
				// the dialog is dismissed.
				case "SaveAs":
					// The dialog's Text is read inside the using block, before the dialog is
					// disposed.
					using (SaveAs dlg = new SaveAs(VegasInfo.ScriptFile)) {
						dlg.ShowDialog();
						txtSVNote.Text = dlg.Text;
					}
					BtnSaveVegClick(this,EventArgs.Empty);
					break;
			}
			e.Cancel = true;
			// The return also skips base.OnStart.
			return;
		}

		// Icons sit under Ind\Repair beside the script file. A missing image throws and aborts the
		// start.
		this.picAlignAV.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/AlignAV.js.png"));
		this.picSaveVeg.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/SaveVeg.js.png"));
		this.picFFix.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/FrameFix.js.png"));
		this.picFUnused.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/FindUnused.js.png"));
		this.picOrphan.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/Orphan.js.png"));
		this.picRAE.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/RemoveAllEffects.js.png"));
		this.picRPC.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/ResetPanCrop.js.png"));
		this.picReg.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/Reg2CmdMarks.js.png"));
		this.picStitch.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/Stitch.js.png"));
		this.picSmooth.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile),"Ind/Repair/KeyframeSmoothness.js.png"));

		// Without an Excalibur host, tooltips keep their designer default and never follow the
		// host's setting.
		excalibur = EntryPointParent as Excalibur;

		if (excalibur != null)
		{
			// register for tooltip changes
			excalibur.ShowTooltipsChanged += Excalibur_ShowTooltipsChanged;

			// set default
			toolTip1.Active = excalibur.ShowTooltips;
		}

		base.OnStart(e);
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		// word wrap tooltips
		Win32Api.WordWrapTooltip(toolTip1);
	}

	/// <summary>
	/// Saves the same fields OnStart loaded, except txtSVNote.
	/// </summary>
	protected override void OnClosing(CancelEventArgs e) {
		Excalibur E = EntryPointParent as Excalibur;
		// Control state is written back only when the host asks to keep defaults.
		if(E != null && E.SaveDefaults) {
			configInfo.SVYear        = SVYear.Checked;
			configInfo.SVMonth       = SVMonth.Checked;
			configInfo.SVDay         = SVDay.Checked;
			configInfo.SVHour        = SVHour.Checked;
			configInfo.SVMin         = SVMin.Checked;
			configInfo.SVSec         = SVSec.Checked;
			configInfo.SVAmPm        = SVAmPm.Checked;
			configInfo.txtEmerDir    = txtEmerDir.Text;

			configInfo.RFPrev        = RFPrev.Checked;
			// Both radio states are stored. If neither was checked they are saved as false, false.
			configInfo.RFNext        = RFNext.Checked;

			configInfo.FTrack        = chkFTrack.Checked;
			configInfo.FBin          = chkFBin.Checked;

			// Value stays within 0 to 1, so the stored float loads back into txtSmooth without
			// throwing.
			configInfo.txtSmooth     = (float) txtSmooth.Value;
            configInfo.Update();
		}
		// Every action handler sets CloseParent, so running a tool closes the host window as well
		// as this panel.
		if(EntryPointParent is Excalibur && CloseParent) {
			((Excalibur)EntryPointParent).Close();
		}
		if(excalibur != null) {
			excalibur.ShowTooltipsChanged -= Excalibur_ShowTooltipsChanged;
		}
		base.OnClosing(e);
	}
	/// <summary>
	/// Disposing components also disposes toolTip1, which was created inside it.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if(disposing) {
			if(components != null) {
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// Groups stack top to bottom, each top being the one above plus its height: 0 + 96 = 96, 96 +
	/// 56 = 152, 152 + 56 = 208, 208 + 56 = 264. BeginInit and EndInit wrap txtSmooth so
	/// DecimalPlaces, Increment and Maximum take effect together. Its Minimum stays at the
	/// NumericUpDown default of 0.
	/// </summary>
	void InitializeComponent() {
		this.components = new Container();
		this.toolTip1 = new ToolTip(this.components);
		this.btnRPC = new System.Windows.Forms.Button();
		this.btnRAE = new System.Windows.Forms.Button();
		this.btnSaveVeg = new System.Windows.Forms.Button();
		this.SVHour = new System.Windows.Forms.CheckBox();
		this.txtEmerDir = new System.Windows.Forms.TextBox();
		this.txtSVNote = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.btnSVBrowse = new System.Windows.Forms.Button();
		this.label44 = new System.Windows.Forms.Label();
		this.SVAmPm = new System.Windows.Forms.CheckBox();
		this.SVSec = new System.Windows.Forms.CheckBox();
		this.SVMin = new System.Windows.Forms.CheckBox();
		this.SVDay = new System.Windows.Forms.CheckBox();
		this.SVMonth = new System.Windows.Forms.CheckBox();
		this.SVYear = new System.Windows.Forms.CheckBox();
		this.RFPrev = new System.Windows.Forms.RadioButton();
		this.btnOrphan = new System.Windows.Forms.Button();
		this.btnFrameFix = new System.Windows.Forms.Button();
		this.btnUnused = new System.Windows.Forms.Button();
		this.btnAlignAV = new System.Windows.Forms.Button();
		this.RFNext = new System.Windows.Forms.RadioButton();
		this.btnReg = new System.Windows.Forms.Button();
		this.btnStitch = new System.Windows.Forms.Button();
		this.btnSmooth = new System.Windows.Forms.Button();
		this.label2 = new System.Windows.Forms.Label();
		this.groupBox27 = new System.Windows.Forms.GroupBox();
		this.picSaveVeg = new System.Windows.Forms.PictureBox();
		this.groupBox28 = new System.Windows.Forms.GroupBox();
		this.btnRemTrans = new System.Windows.Forms.Button();
		this.picReg = new System.Windows.Forms.PictureBox();
		this.picStitch = new System.Windows.Forms.PictureBox();
		this.picRPC = new System.Windows.Forms.PictureBox();
		this.picRAE = new System.Windows.Forms.PictureBox();
		this.picOrphan = new System.Windows.Forms.PictureBox();
		this.picAlignAV = new System.Windows.Forms.PictureBox();
		this.picFUnused = new System.Windows.Forms.PictureBox();
		this.groupBox29 = new System.Windows.Forms.GroupBox();
		this.picFFix = new System.Windows.Forms.PictureBox();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.chkFBin = new System.Windows.Forms.CheckBox();
		this.chkFTrack = new System.Windows.Forms.CheckBox();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.txtSmooth = new System.Windows.Forms.NumericUpDown();
		this.picSmooth = new System.Windows.Forms.PictureBox();
		this.groupBox27.SuspendLayout();
		this.groupBox28.SuspendLayout();
		this.groupBox29.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.txtSmooth)).BeginInit();
		this.SuspendLayout();
		// 
		// btnRPC
		// 
		this.btnRPC.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnRPC.Location = new System.Drawing.Point(504, 16);
		this.btnRPC.Name = "btnRPC";
		this.btnRPC.Size = new System.Drawing.Size(128, 32);
		this.btnRPC.TabIndex = 4;
		this.btnRPC.Text = "Reset Pan/Crop";
		this.toolTip1.SetToolTip(this.btnRPC, "Reset Pan/Crop on all selected events");
		this.btnRPC.Click += this.BtnRPCClick;
		// 
		// btnRAE
		// 
		this.btnRAE.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnRAE.Location = new System.Drawing.Point(336, 16);
		this.btnRAE.Name = "btnRAE";
		this.btnRAE.Size = new System.Drawing.Size(126, 32);
		this.btnRAE.TabIndex = 3;
		this.btnRAE.Text = "Remove All Effects";
		this.toolTip1.SetToolTip(this.btnRAE, "Remove all effects that have been applied to the selected events.");
		this.btnRAE.Click += this.BtnRAEClick;
		// 
		// btnSaveVeg
		// 
		this.btnSaveVeg.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnSaveVeg.Location = new System.Drawing.Point(8, 17);
		this.btnSaveVeg.Name = "btnSaveVeg";
		this.btnSaveVeg.Size = new System.Drawing.Size(128, 32);
		this.btnSaveVeg.TabIndex = 10;
		this.btnSaveVeg.Text = "Save Veg File";
		this.toolTip1.SetToolTip(this.btnSaveVeg, "Create an emergency backup and create restoration points for the current project.");
		this.btnSaveVeg.Click += this.BtnSaveVegClick;
		// 
		// SVHour
		// 
		this.SVHour.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVHour.Location = new System.Drawing.Point(424, 16);
		this.SVHour.Name = "SVHour";
		this.SVHour.Size = new System.Drawing.Size(72, 16);
		this.SVHour.TabIndex = 4;
		this.SVHour.Text = "Hour";
		this.toolTip1.SetToolTip(this.SVHour, "Append the hour to the file name (in military time unless 'AM/Pm' is checked.");
		// 
		// txtEmerDir
		// 
		this.txtEmerDir.BackColor = System.Drawing.SystemColors.Control;
		this.txtEmerDir.Enabled = false;
		this.txtEmerDir.Location = new System.Drawing.Point(344, 36);
		this.txtEmerDir.Name = "txtEmerDir";
		this.txtEmerDir.Size = new System.Drawing.Size(368, 20);
		this.txtEmerDir.TabIndex = 9;
		this.txtEmerDir.Text = "";
		this.toolTip1.SetToolTip(this.txtEmerDir, "Emergency Save directory.");
		// 
		// txtSVNote
		// 
		this.txtSVNote.Location = new System.Drawing.Point(344, 64);
		this.txtSVNote.Name = "txtSVNote";
		this.txtSVNote.Size = new System.Drawing.Size(368, 20);
		this.txtSVNote.TabIndex = 9;
		this.txtSVNote.Text = "";
		this.toolTip1.SetToolTip(this.txtSVNote, "Add a note to be appended to the file name (I.e. 'before running Multi-Cam')");
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(184, 68);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(128, 16);
		this.label1.TabIndex = 11;
		this.label1.Text = "Save Note";
		this.toolTip1.SetToolTip(this.label1, "Add a note to be appended to the file name (I.e. 'before running Multi-Cam')");
		// 
		// btnSVBrowse
		// 
		this.btnSVBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnSVBrowse.Location = new System.Drawing.Point(728, 36);
		this.btnSVBrowse.Name = "btnSVBrowse";
		this.btnSVBrowse.Size = new System.Drawing.Size(40, 20);
		this.btnSVBrowse.TabIndex = 8;
		this.btnSVBrowse.Text = "...";
		this.toolTip1.SetToolTip(this.btnSVBrowse, "Click here to specify the Emergency save directory.");
		this.btnSVBrowse.Click += this.BtnSVBrowseClick;
		// 
		// label44
		// 
		this.label44.Location = new System.Drawing.Point(184, 40);
		this.label44.Name = "label44";
		this.label44.Size = new System.Drawing.Size(152, 16);
		this.label44.TabIndex = 8;
		this.label44.Text = "Emergency Backup Directory";
		this.toolTip1.SetToolTip(this.label44, "Emergency Save directory.");
		// 
		// SVAmPm
		// 
		this.SVAmPm.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVAmPm.Location = new System.Drawing.Point(664, 16);
		this.SVAmPm.Name = "SVAmPm";
		this.SVAmPm.Size = new System.Drawing.Size(72, 16);
		this.SVAmPm.TabIndex = 7;
		this.SVAmPm.Text = "AM/PM";
		this.toolTip1.SetToolTip(this.SVAmPm, "Append the AM/PM indicator to the file name. Also changes the hour to remain betw" +
						"een 01 and 12.");
		// 
		// SVSec
		// 
		this.SVSec.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVSec.Location = new System.Drawing.Point(584, 16);
		this.SVSec.Name = "SVSec";
		this.SVSec.Size = new System.Drawing.Size(72, 16);
		this.SVSec.TabIndex = 6;
		this.SVSec.Text = "Second";
		this.toolTip1.SetToolTip(this.SVSec, "Append the second to the file name.");
		// 
		// SVMin
		// 
		this.SVMin.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVMin.Location = new System.Drawing.Point(504, 16);
		this.SVMin.Name = "SVMin";
		this.SVMin.Size = new System.Drawing.Size(72, 16);
		this.SVMin.TabIndex = 5;
		this.SVMin.Text = "Minute";
		this.toolTip1.SetToolTip(this.SVMin, "Append the minute to the file name.");
		// 
		// SVDay
		// 
		this.SVDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVDay.Location = new System.Drawing.Point(344, 16);
		this.SVDay.Name = "SVDay";
		this.SVDay.Size = new System.Drawing.Size(72, 16);
		this.SVDay.TabIndex = 3;
		this.SVDay.Text = "Day";
		this.toolTip1.SetToolTip(this.SVDay, "Append the day to the file name.");
		// 
		// SVMonth
		// 
		this.SVMonth.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVMonth.Location = new System.Drawing.Point(264, 16);
		this.SVMonth.Name = "SVMonth";
		this.SVMonth.Size = new System.Drawing.Size(72, 16);
		this.SVMonth.TabIndex = 2;
		this.SVMonth.Text = "Month";
		this.toolTip1.SetToolTip(this.SVMonth, "Append the month to the file name.");
		// 
		// SVYear
		// 
		this.SVYear.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SVYear.Location = new System.Drawing.Point(184, 16);
		this.SVYear.Name = "SVYear";
		this.SVYear.Size = new System.Drawing.Size(72, 16);
		this.SVYear.TabIndex = 1;
		this.SVYear.Text = "Year";
		this.toolTip1.SetToolTip(this.SVYear, "Append the year to the file name.");
		// 
		// RFPrev
		// 
		this.RFPrev.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.RFPrev.Location = new System.Drawing.Point(184, 24);
		this.RFPrev.Name = "RFPrev";
		this.RFPrev.Size = new System.Drawing.Size(144, 16);
		this.RFPrev.TabIndex = 1;
		this.RFPrev.Text = "Use Previous Frame";
		this.toolTip1.SetToolTip(this.RFPrev, "Duplicate the frame before the bad frame in place of the bad frame (frame before " +
						"the cursor)");
		// 
		// btnOrphan
		// 
		this.btnOrphan.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnOrphan.Location = new System.Drawing.Point(176, 16);
		this.btnOrphan.Name = "btnOrphan";
		this.btnOrphan.Size = new System.Drawing.Size(132, 32);
		this.btnOrphan.TabIndex = 2;
		this.btnOrphan.Text = "Restore Missing A/V";
		this.toolTip1.SetToolTip(this.btnOrphan, "Return the missing audio or video portion of the selected event.");
		this.btnOrphan.Click += this.BtnOrphanClick;
		// 
		// btnFrameFix
		// 
		this.btnFrameFix.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnFrameFix.Location = new System.Drawing.Point(8, 17);
		this.btnFrameFix.Name = "btnFrameFix";
		this.btnFrameFix.Size = new System.Drawing.Size(128, 32);
		this.btnFrameFix.TabIndex = 3;
		this.btnFrameFix.Text = "Hide Bad Frame";
		this.toolTip1.SetToolTip(this.btnFrameFix, "Fix a bad frame by using an adjacent good frame.");
		this.btnFrameFix.Click += this.BtnFrameFixClick;
		// 
		// btnUnused
		// 
		this.btnUnused.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnUnused.Location = new System.Drawing.Point(8, 16);
		this.btnUnused.Name = "btnUnused";
		this.btnUnused.Size = new System.Drawing.Size(130, 32);
		this.btnUnused.TabIndex = 2;
		this.btnUnused.Text = "Find Unused Media";
		this.toolTip1.SetToolTip(this.btnUnused, "Find all unused items in the media pool and add them to a new track.");
		this.btnUnused.Click += this.BtnUnusedClick;
		// 
		// btnAlignAV
		// 
		this.btnAlignAV.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnAlignAV.Location = new System.Drawing.Point(8, 16);
		this.btnAlignAV.Name = "btnAlignAV";
		this.btnAlignAV.Size = new System.Drawing.Size(128, 32);
		this.btnAlignAV.TabIndex = 1;
		this.btnAlignAV.Text = "Align Audio/Video";
		this.toolTip1.SetToolTip(this.btnAlignAV, "Realign an audio clip to a video clip.");
		this.btnAlignAV.Click += this.BtnAlignAVClick;
		// 
		// RFNext
		// 
		this.RFNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.RFNext.Location = new System.Drawing.Point(392, 24);
		this.RFNext.Name = "RFNext";
		this.RFNext.Size = new System.Drawing.Size(144, 16);
		this.RFNext.TabIndex = 2;
		this.RFNext.Text = "Use Next Frame";
		this.toolTip1.SetToolTip(this.RFNext, "Duplicate the frame after the bad frame in place of the bad frame (second frame a" +
						"fter the cursor)");
		// 
		// btnReg
		// 
		this.btnReg.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnReg.Location = new System.Drawing.Point(672, 16);
		this.btnReg.Name = "btnReg";
		this.btnReg.Size = new System.Drawing.Size(128, 32);
		this.btnReg.TabIndex = 5;
		this.btnReg.Text = "Regions to Command Markers";
		this.toolTip1.SetToolTip(this.btnReg, "Will copy the sub-title information from Regions into a series of Command Markers" +
						" in preparation for WMV output.");
		this.btnReg.Click += this.btnReg_Click;
		// 
		// btnStitch
		// 
		this.btnStitch.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnStitch.Location = new System.Drawing.Point(8, 56);
		this.btnStitch.Name = "btnStitch";
		this.btnStitch.Size = new System.Drawing.Size(128, 32);
		this.btnStitch.TabIndex = 6;
		this.btnStitch.Text = "Stitch Failed Net Render";
		this.toolTip1.SetToolTip(this.btnStitch, "Will aid in the assembly of the timeline in the event of a failed network render" +
						".");
		this.btnStitch.Click += this.btnStitch_Click;
		// 
		// btnSmooth
		// 
		this.btnSmooth.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnSmooth.Location = new System.Drawing.Point(8, 16);
		this.btnSmooth.Name = "btnSmooth";
		this.btnSmooth.Size = new System.Drawing.Size(130, 32);
		this.btnSmooth.TabIndex = 1;
		this.btnSmooth.Text = "Keyframe Smoothness";
		this.toolTip1.SetToolTip(this.btnSmooth, "Set the \"Smoothness\" setting for all keyframes on all selected events.");
		this.btnSmooth.Click += this.btnSmooth_Click;
		// 
		// label2
		// 
		this.label2.Location = new System.Drawing.Point(184, 20);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(136, 16);
		this.label2.TabIndex = 13;
		this.label2.Text = "New Smoothness Setting";
		this.toolTip1.SetToolTip(this.label2, "Pick the Smoothness value for all keyframes.");
		// 
		// groupBox27
		// 
		this.groupBox27.Controls.Add(this.picSaveVeg);
		this.groupBox27.Controls.Add(this.txtSVNote);
		this.groupBox27.Controls.Add(this.label1);
		this.groupBox27.Controls.Add(this.btnSVBrowse);
		this.groupBox27.Controls.Add(this.txtEmerDir);
		this.groupBox27.Controls.Add(this.label44);
		this.groupBox27.Controls.Add(this.SVAmPm);
		this.groupBox27.Controls.Add(this.SVSec);
		this.groupBox27.Controls.Add(this.SVMin);
		this.groupBox27.Controls.Add(this.SVHour);
		this.groupBox27.Controls.Add(this.SVDay);
		this.groupBox27.Controls.Add(this.SVMonth);
		this.groupBox27.Controls.Add(this.SVYear);
		this.groupBox27.Controls.Add(this.btnSaveVeg);
		this.groupBox27.Location = new System.Drawing.Point(4, 0);
		this.groupBox27.Name = "groupBox27";
		this.groupBox27.Size = new System.Drawing.Size(832, 96);
		this.groupBox27.TabIndex = 0;
		this.groupBox27.TabStop = false;
		// 
		// picSaveVeg
		// 
		this.picSaveVeg.Location = new System.Drawing.Point(144, 24);
		this.picSaveVeg.Name = "picSaveVeg";
		this.picSaveVeg.Size = new System.Drawing.Size(16, 16);
		this.picSaveVeg.TabIndex = 13;
		this.picSaveVeg.TabStop = false;
		// 
		// groupBox28
		// 
		this.groupBox28.Controls.Add(this.btnRemTrans);
		this.groupBox28.Controls.Add(this.picReg);
		this.groupBox28.Controls.Add(this.btnReg);
		this.groupBox28.Controls.Add(this.picStitch);
		this.groupBox28.Controls.Add(this.btnStitch);
		this.groupBox28.Controls.Add(this.picRPC);
		this.groupBox28.Controls.Add(this.picRAE);
		this.groupBox28.Controls.Add(this.picOrphan);
		this.groupBox28.Controls.Add(this.picAlignAV);
		this.groupBox28.Controls.Add(this.btnOrphan);
		this.groupBox28.Controls.Add(this.btnAlignAV);
		this.groupBox28.Controls.Add(this.btnRPC);
		this.groupBox28.Controls.Add(this.btnRAE);
		this.groupBox28.Location = new System.Drawing.Point(4, 264);
		this.groupBox28.Name = "groupBox28";
		this.groupBox28.Size = new System.Drawing.Size(832, 96);
		this.groupBox28.TabIndex = 4;
		this.groupBox28.TabStop = false;
		// 
		// btnRemTrans
		// 
		this.btnRemTrans.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btnRemTrans.Location = new System.Drawing.Point(176, 56);
		this.btnRemTrans.Name = "btnRemTrans";
		this.btnRemTrans.Size = new System.Drawing.Size(132, 32);
		this.btnRemTrans.TabIndex = 19;
		this.btnRemTrans.Text = "Remove Transitions";
		this.btnRemTrans.Click += this.btnRemTrans_Click;
		// 
		// picReg
		// 
		this.picReg.Location = new System.Drawing.Point(808, 24);
		this.picReg.Name = "picReg";
		this.picReg.Size = new System.Drawing.Size(16, 16);
		this.picReg.TabIndex = 18;
		this.picReg.TabStop = false;
		// 
		// picStitch
		// 
		this.picStitch.Location = new System.Drawing.Point(144, 64);
		this.picStitch.Name = "picStitch";
		this.picStitch.Size = new System.Drawing.Size(16, 16);
		this.picStitch.TabIndex = 16;
		this.picStitch.TabStop = false;
		// 
		// picRPC
		// 
		this.picRPC.Location = new System.Drawing.Point(640, 24);
		this.picRPC.Name = "picRPC";
		this.picRPC.Size = new System.Drawing.Size(16, 16);
		this.picRPC.TabIndex = 14;
		this.picRPC.TabStop = false;
		// 
		// picRAE
		// 
		this.picRAE.Location = new System.Drawing.Point(472, 24);
		this.picRAE.Name = "picRAE";
		this.picRAE.Size = new System.Drawing.Size(16, 16);
		this.picRAE.TabIndex = 13;
		this.picRAE.TabStop = false;
		// 
		// picOrphan
		// 
		this.picOrphan.Location = new System.Drawing.Point(312, 24);
		this.picOrphan.Name = "picOrphan";
		this.picOrphan.Size = new System.Drawing.Size(16, 16);
		this.picOrphan.TabIndex = 12;
		this.picOrphan.TabStop = false;
		// 
		// picAlignAV
		// 
		this.picAlignAV.Location = new System.Drawing.Point(144, 24);
		this.picAlignAV.Name = "picAlignAV";
		this.picAlignAV.Size = new System.Drawing.Size(16, 16);
		this.picAlignAV.TabIndex = 10;
		this.picAlignAV.TabStop = false;
		// 
		// picFUnused
		// 
		this.picFUnused.Location = new System.Drawing.Point(144, 24);
		this.picFUnused.Name = "picFUnused";
		this.picFUnused.Size = new System.Drawing.Size(16, 16);
		this.picFUnused.TabIndex = 11;
		this.picFUnused.TabStop = false;
		// 
		// groupBox29
		// 
		this.groupBox29.Controls.Add(this.picFFix);
		this.groupBox29.Controls.Add(this.RFNext);
		this.groupBox29.Controls.Add(this.RFPrev);
		this.groupBox29.Controls.Add(this.btnFrameFix);
		this.groupBox29.Location = new System.Drawing.Point(4, 96);
		this.groupBox29.Name = "groupBox29";
		this.groupBox29.Size = new System.Drawing.Size(832, 56);
		this.groupBox29.TabIndex = 1;
		this.groupBox29.TabStop = false;
		// 
		// picFFix
		// 
		this.picFFix.Location = new System.Drawing.Point(144, 24);
		this.picFFix.Name = "picFFix";
		this.picFFix.Size = new System.Drawing.Size(16, 16);
		this.picFFix.TabIndex = 3;
		this.picFFix.TabStop = false;
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.chkFBin);
		this.groupBox1.Controls.Add(this.chkFTrack);
		this.groupBox1.Controls.Add(this.btnUnused);
		this.groupBox1.Controls.Add(this.picFUnused);
		this.groupBox1.Location = new System.Drawing.Point(4, 152);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(832, 56);
		this.groupBox1.TabIndex = 2;
		this.groupBox1.TabStop = false;
		// 
		// chkFBin
		// 
		this.chkFBin.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.chkFBin.Location = new System.Drawing.Point(392, 24);
		this.chkFBin.Name = "chkFBin";
		this.chkFBin.Size = new System.Drawing.Size(192, 16);
		this.chkFBin.TabIndex = 1;
		this.chkFBin.Text = "Place Unused in New Media Bin";
		// 
		// chkFTrack
		// 
		this.chkFTrack.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.chkFTrack.Location = new System.Drawing.Point(184, 24);
		this.chkFTrack.Name = "chkFTrack";
		this.chkFTrack.Size = new System.Drawing.Size(200, 16);
		this.chkFTrack.TabIndex = 0;
		this.chkFTrack.Text = "Place Unused on New Tracks";
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add(this.label2);
		this.groupBox2.Controls.Add(this.txtSmooth);
		this.groupBox2.Controls.Add(this.btnSmooth);
		this.groupBox2.Controls.Add(this.picSmooth);
		this.groupBox2.Location = new System.Drawing.Point(4, 208);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(832, 56);
		this.groupBox2.TabIndex = 3;
		this.groupBox2.TabStop = false;
		// 
		// txtSmooth
		// 
		this.txtSmooth.DecimalPlaces = 3;
		this.txtSmooth.Increment = new System.Decimal(new int[] {
						5,
						0,
						0,
						131072});
		this.txtSmooth.Location = new System.Drawing.Point(328, 16);
		this.txtSmooth.Maximum = new System.Decimal(new int[] {
						1,
						0,
						0,
						0});
		this.txtSmooth.Name = "txtSmooth";
		this.txtSmooth.Size = new System.Drawing.Size(64, 20);
		this.txtSmooth.TabIndex = 0;
		this.txtSmooth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// picSmooth
		// 
		this.picSmooth.Location = new System.Drawing.Point(144, 24);
		this.picSmooth.Name = "picSmooth";
		this.picSmooth.Size = new System.Drawing.Size(16, 16);
		this.picSmooth.TabIndex = 11;
		this.picSmooth.TabStop = false;
		// 
		// RepairMaint
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(840, 548);
		this.Controls.Add(this.groupBox2);
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.groupBox29);
		this.Controls.Add(this.groupBox28);
		this.Controls.Add(this.groupBox27);
		this.DockPadding.Bottom = 3;
		this.DockPadding.Top = 3;
		this.Name = "RepairMaint";
		this.Text = "Repair/Maint.";
		this.groupBox27.ResumeLayout(false);
		this.groupBox28.ResumeLayout(false);
		this.groupBox29.ResumeLayout(false);
		this.groupBox1.ResumeLayout(false);
		this.groupBox2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.txtSmooth)).EndInit();
		this.ResumeLayout(false);
	}
	/// <summary>
	/// Each tool runs against the live project, then closes the panel and the host.
	/// </summary>
	void BtnRPCClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.RemPanCrop();
		CloseParent = true;
		Close();
	}
	void BtnRAEClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.RemAllEffects();
		CloseParent = true;
		Close();
	}
	void BtnOrphanClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.OrphanWizard();
		CloseParent = true;
		Close();
	}
	void BtnUnusedClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		// The two checkbox states pass straight through and are not checked against each other, so
		// both or neither may be set.
		T.FindWizard(chkFTrack.Checked,chkFBin.Checked);
		CloseParent = true;
		Close();
	}
	void BtnAlignAVClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.AlignWizard();
		CloseParent = true;
		Close();
	}
	void BtnFrameFixClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		// Both radio states are passed. The radio group keeps at most one of them true.
		T.ReplaceFrameWizard(RFPrev.Checked,RFNext.Checked);
		CloseParent = true;
		Close();
	}

	/// <summary>
	/// Browse only updates the directory. It leaves the panel open and does not set CloseParent.
	/// </summary>
	void BtnSVBrowseClick(object sender,EventArgs e) {
		Common C = new Common(VegasInfo.Vegas);
		// GetSaveDir receives the current directory as its starting value, and its result replaces
		// the box text.
		txtEmerDir.Text = C.GetSaveDir(txtEmerDir.Text);
	}
	void BtnSaveVegClick(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		// txtSVNote is passed here but never saved, so the note applies to this save only. On the
		// SaveAs path it holds the dialog's text.
		T.SVWizard(SVYear.Checked,SVMonth.Checked,SVDay.Checked,SVHour.Checked,SVMin.Checked,SVSec.Checked,SVAmPm.Checked,txtEmerDir.Text,txtSVNote.Text);
		CloseParent = true;
		Close();
	}
	void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
	{
		// Copies the host flag each time, so the tooltips follow its latest setting.
		if (excalibur != null)
		{
			toolTip1.Active = excalibur.ShowTooltips;
		}
	}

	void btnStitch_Click(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.Stitch();
		CloseParent = true;
		Close();
	}
	void btnReg_Click(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		T.RegToCM();
		CloseParent = true;
		Close();
	}
	void btnSmooth_Click(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		// Decimal to float. Three decimal places in the 0 to 1 range fit without visible loss.
		T.Smooth((float)txtSmooth.Value);
		CloseParent = true;
		Close();
	}
	void btnRemTrans_Click(object sender,EventArgs e) {
		RepairTools T = new RepairTools(VegasInfo.Vegas);
		// No EntryArgs name leads here; only the Remove Transitions button calls this handler.
		T.RemTrans();
		CloseParent = true;
		Close();
	}
}}
