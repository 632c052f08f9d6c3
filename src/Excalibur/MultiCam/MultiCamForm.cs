/*
 * Shows a dockable panel of multi-camera options and turns each action button into one call on a
 * MultiCam object built over VegasInfo.Vegas. OnStart first runs a check through Common, and a
 * failed check cancels the start and skips all setup. After a passed check, saved settings from
 * ConfigInfo fill the controls, and the transition, tally-colour and render-template lists are
 * built from the host and the script folder. When entry arguments are present, the form runs one
 * action at once and cancels its own start. Each button handler that calls into MultiCam sets
 * CloseParent before closing, and OnClosing then saves settings if the parent asks for it and also
 * closes the parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sony.Vegas;
using QuanoDor.Controls.EntryPoint;
using QuanoDor.VUExcal;

namespace Excalibur.MultiCam
{
	public class MultiCamForm : DockableEntryPointForm
	{ 
        System.ComponentModel.IContainer components;
        System.Windows.Forms.CheckBox chkAddOverlay;
        System.Windows.Forms.ComboBox t3box;
        System.Windows.Forms.CheckBox chkSAutoSel;
        System.Windows.Forms.CheckBox chkAltCams;
        System.Windows.Forms.ComboBox PIPBox;
        System.Windows.Forms.Button btnSync;
        System.Windows.Forms.ToolTip toolTip1;
        System.Windows.Forms.GroupBox groupBox14;
        System.Windows.Forms.GroupBox groupBox15;
        System.Windows.Forms.CheckBox chkSyncISA;
        System.Windows.Forms.GroupBox groupBox13;
        System.Windows.Forms.CheckBox chkMTTakes;
        System.Windows.Forms.CheckBox chkMCSelArea;
        System.Windows.Forms.Button btnNewCamera;
        System.Windows.Forms.TextBox txtCamName;
        System.Windows.Forms.ComboBox t2box;
        System.Windows.Forms.TextBox DefaultDissolveBox;
        System.Windows.Forms.CheckBox chkStartPos;
        System.Windows.Forms.CheckBox chkAutoPIP;
        System.Windows.Forms.Label label22;
        System.Windows.Forms.Label label25;
        System.Windows.Forms.Label label24;
        System.Windows.Forms.Label label23;
        System.Windows.Forms.Label label26;
        System.Windows.Forms.Label label28;
        System.Windows.Forms.Label label27;
        System.Windows.Forms.ComboBox t1box;
        System.Windows.Forms.ComboBox t4box;
        System.Windows.Forms.CheckBox chkRemMark;
        System.Windows.Forms.CheckBox chkConsec;
        System.Windows.Forms.CheckBox chkRemPIP;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.ComboBox cmbTColor;
        System.Windows.Forms.PictureBox picSync;
        System.Windows.Forms.PictureBox picMultiCam;
		/// <summary>
		/// Created in OnStart from the host SettingsManager. OnClosing writes the control values
		/// back into it and then calls Update.
		/// </summary>
		ConfigInfo configInfo;
        System.Windows.Forms.CheckBox chkLMark;
        System.Windows.Forms.CheckBox chkVolEnv;
        System.Windows.Forms.CheckBox chkClearMaster;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.ComboBox cmbDissPos;
        System.Windows.Forms.CheckBox chkRemTracks;
        System.Windows.Forms.CheckBox chkMM;
        System.Windows.Forms.Button btnTallyWiz;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.Button btnAdd;
        System.Windows.Forms.ListBox lstCams;
        System.Windows.Forms.PictureBox picTally;
        System.Windows.Forms.Button btnRem;
        System.Windows.Forms.Button btnSetTracks;
        System.Windows.Forms.CheckBox chkCamName;
        System.Windows.Forms.CheckBox chkSRenderPIP;
        System.Windows.Forms.ComboBox cmbSRenderType;
        System.Windows.Forms.Button btnTallyReset;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.TextBox txtTallyCam;
        System.Windows.Forms.Button btnMultiCam;

        /// <summary>
        /// Assigned in OnStart whether or not the start was cancelled. It is used to follow the
        /// parent's tooltip setting.
        /// </summary>
        Excalibur excalibur;
        /// <summary>
        /// Path of the running script, captured at construction. It is passed to the MultiCam calls
        /// that need the script location.
        /// </summary>
        string scriptFile = VegasInfo.ScriptFile;
        /// <summary>
        /// Set by each action handler just before Close. OnClosing then also closes the Excalibur
        /// parent, so closing the form any other way leaves the parent open.
        /// </summary>
        bool CloseParent = false;
        /// <summary>
        /// Parallel to FullVTemplate and to the items of cmbSRenderType. Slot n holds the renderer
        /// behind item n, so BtnSyncClick can look up both objects by SelectedIndex.
        /// </summary>
        Renderer[] FullVRenderer = new Renderer[999];
        RenderTemplate[] FullVTemplate = new RenderTemplate[999];

		public MultiCamForm()
		{
            InitializeComponent();

		}

		protected override void OnStart(EntryPointArgs e)
		{
            configInfo = new ConfigInfo(this.SettingsManager);
            Common com = new Common(VegasInfo.Vegas);
            // A false result cancels the start and leaves every control at its designer default.
            bool CCheck = com.creg();
            if(!CCheck)
            {
                e.Cancel = true;
            }

            if (CCheck)
            {
                chkAutoPIP.Checked = configInfo.chkAutoPIP;
                PIPBox.SelectedIndex = configInfo.PIPBox;
                chkSAutoSel.Checked = configInfo.chkSAutoSel;
                chkSyncISA.Checked = configInfo.chkSyncISA;
                chkAddOverlay.Checked = configInfo.chkAddOverlay;
                // The text settings are kept in locals rather than applied to the combo boxes,
                // because those lists are still empty here. The build methods fill each list and
                // then select the entry that matches the saved text.
                String cmbTColor = configInfo.cmbTColor;
                chkVolEnv.Checked = configInfo.chkVolEnv;
                chkMM.Checked = configInfo.chkMM;
                chkCamName.Checked = configInfo.chkCamName;
                chkSRenderPIP.Checked = configInfo.chkSRenderPIP;
                String cmbSRenderType = configInfo.cmbSRenderType;

                DefaultDissolveBox.Text = configInfo.DefaultDissolveBox;
                chkMCSelArea.Checked = configInfo.chkMCSelArea;
                chkStartPos.Checked = configInfo.chkStartPos;
                chkAltCams.Checked = configInfo.chkAltCams;
                String t1box = configInfo.t1box;
                String t2box = configInfo.t2box;
                String t3box = configInfo.t3box;
                String t4box = configInfo.t4box;
                chkRemMark.Checked = configInfo.chkRemMark;
                chkRemPIP.Checked = configInfo.chkRemPIP;
                chkMTTakes.Checked = configInfo.chkMTTakes;
                chkConsec.Checked = configInfo.chkConsec;
                chkLMark.Checked = configInfo.chkLMark;
                chkClearMaster.Checked = configInfo.chkClearMaster;
                cmbDissPos.SelectedIndex = configInfo.cmbDissPos;
                chkRemTracks.Checked = configInfo.chkRemTracks;
                txtTallyCam.Text = configInfo.txtTallyCam;
                // Entry arguments mean the form was launched for a single action. It runs that
                // action and then sets Cancel, so neither the icons nor the tooltip hookup below
                // are set up.
                if (e.EntryArgs != null)
                {
                    // Only the first argument is read. Sync and MultiCam fill the lists first
                    // because their handlers read them, while Talley only needs the dissolve
                    // settings, which are already loaded.
                    switch (((object[])e.EntryArgs)[0].ToString())
                    {
                        case "Sync":
                            buildTransList(t1box, t2box, t3box, t4box);
                            buildTallyList(cmbTColor);
                            countVidTracks();
                            SetRenderersAndTemplates(cmbSRenderType);
                            BtnSyncClick(this, System.EventArgs.Empty);
                            break;
                        case "Talley":
                            BtnTallyWizClick(this, System.EventArgs.Empty);
                            break;
                        case "MultiCam":
                            buildTransList(t1box, t2box, t3box, t4box);
                            buildTallyList(cmbTColor);
                            countVidTracks();
                            SetRenderersAndTemplates(cmbSRenderType);
                            BtnMultiCamClick(this, System.EventArgs.Empty);
                            break;
                        default:
                            // Any other argument starting with CAM, in any case, runs a quick
                            // tally. The text after the first three characters is the camera
                            // label, e.g. "CAM2" gives "2".
                            if (((object[])e.EntryArgs)[0].ToString().Substring(0, 3).ToUpper() == "CAM")
                            {
                                SetCamTally(((object[])e.EntryArgs)[0].ToString().Substring(3), DefaultDissolveBox.Text, cmbDissPos.SelectedIndex, txtTallyCam.Text);
                            }
                            break;
                    }
                    e.Cancel = true;
                    return;
                }
                else
                {
                    buildTransList(t1box, t2box, t3box, t4box);
                    buildTallyList(cmbTColor);
                    countVidTracks();
                    SetRenderersAndTemplates(cmbSRenderType);
                    // The status icons are loaded from Ind/MultiCam under the script's folder, and
                    // only when the panel opens without entry arguments.
                    picSync.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile), @"Ind/MultiCam/Sync.js.png"));
                    picMultiCam.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile), @"Ind/MultiCam/MultiCam.js.png"));
                    picTally.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile), @"Ind/MultiCam/Tally.js.png"));
                }
            }
            this.excalibur = this.EntryPointParent as Excalibur;

            // The handler is hooked only for a start that goes ahead. For a cancelled start,
            // OnClosing's removal of a handler that was never added does nothing.
            if (this.excalibur != null && !e.Cancel)
            {
                this.excalibur.ShowTooltipsChanged += new EventHandler(this.Excalibur_ShowTooltipsChanged);
                toolTip1.Active = this.excalibur.ShowTooltips;
            }

           base.OnStart (e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            QuanoDor.Controls.Win32.Win32Api.WordWrapTooltip(this.toolTip1);
        }

		protected override void OnClosing(CancelEventArgs e)
		{
            Excalibur excalibur = this.EntryPointParent as Excalibur;

            // Settings are saved only when the parent exists and has SaveDefaults on. Combo
            // choices are stored as text and matched again when the lists are rebuilt, except
            // PIPBox and cmbDissPos, which are stored as indexes.
            if (excalibur != null && excalibur.SaveDefaults)
            {
                configInfo.chkAutoPIP = chkAutoPIP.Checked;
                configInfo.PIPBox = PIPBox.SelectedIndex;
                configInfo.chkSAutoSel = chkSAutoSel.Checked;
                configInfo.chkSyncISA = chkSyncISA.Checked;
                configInfo.chkAddOverlay = chkAddOverlay.Checked;
                configInfo.cmbTColor = cmbTColor.Text;
                configInfo.chkVolEnv = chkVolEnv.Checked;
                configInfo.chkMM = chkMM.Checked;
                configInfo.chkCamName = chkCamName.Checked;
                configInfo.chkSRenderPIP = chkSRenderPIP.Checked;
                configInfo.cmbSRenderType = cmbSRenderType.Text;

                configInfo.DefaultDissolveBox = DefaultDissolveBox.Text;
                configInfo.chkMCSelArea = chkMCSelArea.Checked;
                configInfo.chkStartPos = chkStartPos.Checked;
                configInfo.chkAltCams = chkAltCams.Checked;
                configInfo.t1box = t1box.Text;
                configInfo.t2box = t2box.Text;
                configInfo.t3box = t3box.Text;
                configInfo.t4box = t4box.Text;
                configInfo.chkRemMark = chkRemMark.Checked;
                configInfo.chkRemPIP = chkRemPIP.Checked;
                configInfo.chkMTTakes = chkMTTakes.Checked;
                configInfo.chkConsec = chkConsec.Checked;
                configInfo.chkLMark = chkLMark.Checked;
                configInfo.chkClearMaster = chkClearMaster.Checked;
                configInfo.cmbDissPos = cmbDissPos.SelectedIndex;
                configInfo.chkRemTracks = chkRemTracks.Checked;
                configInfo.txtTallyCam = txtTallyCam.Text;
                configInfo.Update();
            }

            // True only after an action handler ran, so a plain close of the panel keeps the
            // parent open.
            if (this.EntryPointParent is Excalibur && this.CloseParent)
            {
                ((Excalibur)this.EntryPointParent).Close();
            }
            if (this.excalibur != null)
            {
                // A fresh delegate removes the earlier one, because delegates compare equal by
                // target and method.
                this.excalibur.ShowTooltipsChanged -= new EventHandler(this.Excalibur_ShowTooltipsChanged);
            }
            base.OnClosing(e);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btnMultiCam = new System.Windows.Forms.Button();
            this.chkRemPIP = new System.Windows.Forms.CheckBox();
            this.chkConsec = new System.Windows.Forms.CheckBox();
            this.chkRemMark = new System.Windows.Forms.CheckBox();
            this.t4box = new System.Windows.Forms.ComboBox();
            this.t1box = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.chkAutoPIP = new System.Windows.Forms.CheckBox();
            this.chkStartPos = new System.Windows.Forms.CheckBox();
            this.DefaultDissolveBox = new System.Windows.Forms.TextBox();
            this.t2box = new System.Windows.Forms.ComboBox();
            this.txtCamName = new System.Windows.Forms.TextBox();
            this.btnNewCamera = new System.Windows.Forms.Button();
            this.chkMCSelArea = new System.Windows.Forms.CheckBox();
            this.chkMTTakes = new System.Windows.Forms.CheckBox();
            this.t3box = new System.Windows.Forms.ComboBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.btnTallyReset = new System.Windows.Forms.Button();
            this.cmbSRenderType = new System.Windows.Forms.ComboBox();
            this.chkSRenderPIP = new System.Windows.Forms.CheckBox();
            this.chkCamName = new System.Windows.Forms.CheckBox();
            this.btnSetTracks = new System.Windows.Forms.Button();
            this.btnRem = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstCams = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkMM = new System.Windows.Forms.CheckBox();
            this.chkVolEnv = new System.Windows.Forms.CheckBox();
            this.picSync = new System.Windows.Forms.PictureBox();
            this.cmbTColor = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAddOverlay = new System.Windows.Forms.CheckBox();
            this.chkSAutoSel = new System.Windows.Forms.CheckBox();
            this.chkSyncISA = new System.Windows.Forms.CheckBox();
            this.PIPBox = new System.Windows.Forms.ComboBox();
            this.btnSync = new System.Windows.Forms.Button();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.picTally = new System.Windows.Forms.PictureBox();
            this.btnTallyWiz = new System.Windows.Forms.Button();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.txtTallyCam = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.chkRemTracks = new System.Windows.Forms.CheckBox();
            this.cmbDissPos = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkClearMaster = new System.Windows.Forms.CheckBox();
            this.chkLMark = new System.Windows.Forms.CheckBox();
            this.picMultiCam = new System.Windows.Forms.PictureBox();
            this.chkAltCams = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox13.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMultiCam
            // 
            this.btnMultiCam.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMultiCam.Location = new System.Drawing.Point(8, 16);
            this.btnMultiCam.Name = "btnMultiCam";
            this.btnMultiCam.Size = new System.Drawing.Size(152, 32);
            this.btnMultiCam.TabIndex = 18;
            this.btnMultiCam.Text = "Multi-Cam";
            this.toolTip1.SetToolTip(this.btnMultiCam, "Create the final mix on a new Master Track based on the marker edit decision list" +
                    ".");
            this.btnMultiCam.Click += new System.EventHandler(this.BtnMultiCamClick);
            // 
            // chkRemPIP
            // 
            this.chkRemPIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkRemPIP.Location = new System.Drawing.Point(200, 112);
            this.chkRemPIP.Name = "chkRemPIP";
            this.chkRemPIP.Size = new System.Drawing.Size(240, 16);
            this.chkRemPIP.TabIndex = 6;
            this.chkRemPIP.Text = "Remove PIP on Master track";
            this.toolTip1.SetToolTip(this.chkRemPIP, "Will remove the PIP\'s created by Sync Media. This may be unchecked if Sync Wizard" +
                    " was not used to create the PIP layout.");
            // 
            // chkConsec
            // 
            this.chkConsec.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkConsec.Location = new System.Drawing.Point(512, 112);
            this.chkConsec.Name = "chkConsec";
            this.chkConsec.Size = new System.Drawing.Size(240, 16);
            this.chkConsec.TabIndex = 12;
            this.chkConsec.Text = "Consecutive Marker Check";
            this.toolTip1.SetToolTip(this.chkConsec, "Will check to see if two consecutive marker indicate the same cameras. If found," +
                    " a warning is given allowing you to proceed or cancel the operation.");
            // 
            // chkRemMark
            // 
            this.chkRemMark.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkRemMark.Location = new System.Drawing.Point(512, 40);
            this.chkRemMark.Name = "chkRemMark";
            this.chkRemMark.Size = new System.Drawing.Size(216, 16);
            this.chkRemMark.TabIndex = 8;
            this.chkRemMark.Text = "Remove All Markers except Comments";
            this.toolTip1.SetToolTip(this.chkRemMark, "Will automatically remove all markers except comment markers beginning with a \">\"" +
                    " symbol. This allows for creating the DVD chapter markers while editing and allo" +
                    "wing only those markers to remain. The \">\" will be removed from the front of t" +
                    "he marker label upon completion.");
            // 
            // t4box
            // 
            this.t4box.Location = new System.Drawing.Point(536, 208);
            this.t4box.Name = "t4box";
            this.t4box.Size = new System.Drawing.Size(240, 21);
            this.t4box.TabIndex = 17;
            this.toolTip1.SetToolTip(this.t4box, "Choose the transition assigned to \"$\".");
            // 
            // t1box
            // 
            this.t1box.Location = new System.Drawing.Point(232, 184);
            this.t1box.Name = "t1box";
            this.t1box.Size = new System.Drawing.Size(240, 21);
            this.t1box.TabIndex = 14;
            this.toolTip1.SetToolTip(this.t1box, "Choose the transition assigned to \"!\".");
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(200, 216);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(16, 16);
            this.label27.TabIndex = 13;
            this.label27.Text = "#";
            this.label27.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(200, 24);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(120, 16);
            this.label28.TabIndex = 2;
            this.label28.Text = "New Camera Name";
            this.toolTip1.SetToolTip(this.label28, "Enter the marker label for a personalized camera script. A new camera script will" +
                    " be created which can be added to the toolbar.");
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(496, 216);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(16, 16);
            this.label26.TabIndex = 14;
            this.label26.Text = "$";
            this.label26.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(192, 160);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(616, 16);
            this.label23.TabIndex = 6;
            this.label23.Text = "Assign Transitions";
            this.label23.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(200, 192);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(16, 16);
            this.label24.TabIndex = 11;
            this.label24.Text = "!";
            this.label24.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(496, 192);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(16, 16);
            this.label25.TabIndex = 12;
            this.label25.Text = "@";
            this.label25.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(200, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(152, 16);
            this.label22.TabIndex = 1;
            this.label22.Text = "Default Dissolve Length";
            this.toolTip1.SetToolTip(this.label22, "Set the default dissolve length. This will only apply to dissolve markers that do" +
                    " not specify a length.");
            // 
            // chkAutoPIP
            // 
            this.chkAutoPIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAutoPIP.Location = new System.Drawing.Point(200, 16);
            this.chkAutoPIP.Name = "chkAutoPIP";
            this.chkAutoPIP.Size = new System.Drawing.Size(72, 16);
            this.chkAutoPIP.TabIndex = 1;
            this.chkAutoPIP.Text = "Auto PIP";
            this.toolTip1.SetToolTip(this.chkAutoPIP, "Set for the proper number of cameras used. Pick the smallest number possible i.e." +
                    " 4 for a 2 camera shoot, 9 for a six camera shoot...");
            // 
            // chkStartPos
            // 
            this.chkStartPos.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkStartPos.Location = new System.Drawing.Point(200, 88);
            this.chkStartPos.Name = "chkStartPos";
            this.chkStartPos.Size = new System.Drawing.Size(240, 16);
            this.chkStartPos.TabIndex = 5;
            this.chkStartPos.Text = "Start Processing at cursor position";
            this.toolTip1.SetToolTip(this.chkStartPos, "Restrict processing to start at the cursor postion.");
            // 
            // DefaultDissolveBox
            // 
            this.DefaultDissolveBox.Location = new System.Drawing.Point(352, 12);
            this.DefaultDissolveBox.Name = "DefaultDissolveBox";
            this.DefaultDissolveBox.Size = new System.Drawing.Size(88, 20);
            this.DefaultDissolveBox.TabIndex = 1;
            this.DefaultDissolveBox.Text = "00:00:00:16";
            this.toolTip1.SetToolTip(this.DefaultDissolveBox, "Set the default dissolve length. This will only apply to dissolve markers that do" +
                    " not specify a length.");
            // 
            // t2box
            // 
            this.t2box.Location = new System.Drawing.Point(536, 184);
            this.t2box.Name = "t2box";
            this.t2box.Size = new System.Drawing.Size(240, 21);
            this.t2box.TabIndex = 15;
            this.toolTip1.SetToolTip(this.t2box, "Choose the transition assigned to \"@\".");
            // 
            // txtCamName
            // 
            this.txtCamName.Location = new System.Drawing.Point(328, 20);
            this.txtCamName.Name = "txtCamName";
            this.txtCamName.Size = new System.Drawing.Size(104, 20);
            this.txtCamName.TabIndex = 0;
            this.txtCamName.Text = "";
            this.toolTip1.SetToolTip(this.txtCamName, "Enter the marker label for a personalized camera script. A new camera script will" +
                    " be created which can be added to the toolbar.");
            // 
            // btnNewCamera
            // 
            this.btnNewCamera.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnNewCamera.Location = new System.Drawing.Point(8, 16);
            this.btnNewCamera.Name = "btnNewCamera";
            this.btnNewCamera.Size = new System.Drawing.Size(152, 32);
            this.btnNewCamera.TabIndex = 1;
            this.btnNewCamera.Text = "Create New Camera";
            this.toolTip1.SetToolTip(this.btnNewCamera, "Allows you to create additional variations of the camera scripts that automatical" +
                    "ly generate named markers.");
            this.btnNewCamera.Click += new System.EventHandler(this.BtnNewCameraClick);
            // 
            // chkMCSelArea
            // 
            this.chkMCSelArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkMCSelArea.Location = new System.Drawing.Point(200, 64);
            this.chkMCSelArea.Name = "chkMCSelArea";
            this.chkMCSelArea.Size = new System.Drawing.Size(240, 16);
            this.chkMCSelArea.TabIndex = 4;
            this.chkMCSelArea.Text = "Selected Area Only";
            this.toolTip1.SetToolTip(this.chkMCSelArea, "Process only the current selection area on the timeline.");
            // 
            // chkMTTakes
            // 
            this.chkMTTakes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkMTTakes.Location = new System.Drawing.Point(512, 64);
            this.chkMTTakes.Name = "chkMTTakes";
            this.chkMTTakes.Size = new System.Drawing.Size(256, 16);
            this.chkMTTakes.TabIndex = 10;
            this.chkMTTakes.Text = "Add other angles as Takes on Master track";
            this.toolTip1.SetToolTip(this.chkMTTakes, "All other camera angles are added as Takes to the selected angle on the Master tr" +
                    "ack.");
            // 
            // t3box
            // 
            this.t3box.Location = new System.Drawing.Point(232, 208);
            this.t3box.Name = "t3box";
            this.t3box.Size = new System.Drawing.Size(240, 21);
            this.t3box.TabIndex = 16;
            this.toolTip1.SetToolTip(this.t3box, "Choose the transition assigned to \"#\".");
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.btnTallyReset);
            this.groupBox13.Controls.Add(this.cmbSRenderType);
            this.groupBox13.Controls.Add(this.chkSRenderPIP);
            this.groupBox13.Controls.Add(this.chkCamName);
            this.groupBox13.Controls.Add(this.btnSetTracks);
            this.groupBox13.Controls.Add(this.btnRem);
            this.groupBox13.Controls.Add(this.btnAdd);
            this.groupBox13.Controls.Add(this.lstCams);
            this.groupBox13.Controls.Add(this.label3);
            this.groupBox13.Controls.Add(this.chkMM);
            this.groupBox13.Controls.Add(this.chkVolEnv);
            this.groupBox13.Controls.Add(this.picSync);
            this.groupBox13.Controls.Add(this.cmbTColor);
            this.groupBox13.Controls.Add(this.label1);
            this.groupBox13.Controls.Add(this.chkAddOverlay);
            this.groupBox13.Controls.Add(this.chkSAutoSel);
            this.groupBox13.Controls.Add(this.chkSyncISA);
            this.groupBox13.Controls.Add(this.PIPBox);
            this.groupBox13.Controls.Add(this.chkAutoPIP);
            this.groupBox13.Controls.Add(this.btnSync);
            this.groupBox13.Location = new System.Drawing.Point(4, 0);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(832, 184);
            this.groupBox13.TabIndex = 0;
            this.groupBox13.TabStop = false;
            // 
            // btnTallyReset
            // 
            this.btnTallyReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTallyReset.Location = new System.Drawing.Point(456, 56);
            this.btnTallyReset.Name = "btnTallyReset";
            this.btnTallyReset.Size = new System.Drawing.Size(48, 24);
            this.btnTallyReset.TabIndex = 5;
            this.btnTallyReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnTallyReset, "Change the existing tallys to this newly chosen tally color");
            this.btnTallyReset.Click += new System.EventHandler(this.btnTallyReset_Click);
            // 
            // cmbSRenderType
            // 
            this.cmbSRenderType.Location = new System.Drawing.Point(312, 132);
            this.cmbSRenderType.Name = "cmbSRenderType";
            this.cmbSRenderType.Size = new System.Drawing.Size(192, 21);
            this.cmbSRenderType.TabIndex = 11;
            this.cmbSRenderType.Text = "comboBox1";
            this.toolTip1.SetToolTip(this.cmbSRenderType, "Choose the PIP preview render format (should match your project format)");
            // 
            // chkSRenderPIP
            // 
            this.chkSRenderPIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSRenderPIP.Location = new System.Drawing.Point(200, 136);
            this.chkSRenderPIP.Name = "chkSRenderPIP";
            this.chkSRenderPIP.Size = new System.Drawing.Size(112, 16);
            this.chkSRenderPIP.TabIndex = 10;
            this.chkSRenderPIP.Text = "Render PIP View";
            this.toolTip1.SetToolTip(this.chkSRenderPIP, "Render the PIP view to allow faster framerates while previewing");
            // 
            // chkCamName
            // 
            this.chkCamName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCamName.Location = new System.Drawing.Point(512, 160);
            this.chkCamName.Name = "chkCamName";
            this.chkCamName.Size = new System.Drawing.Size(200, 16);
            this.chkCamName.TabIndex = 15;
            this.chkCamName.Text = "First Letter indicates Camera Number";
            this.toolTip1.SetToolTip(this.chkCamName, "Use the first letter to indicate the camera number. This allows multiple clips f" +
                    "rom one camera to be added to the same track.");
            // 
            // btnSetTracks
            // 
            this.btnSetTracks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSetTracks.Location = new System.Drawing.Point(8, 144);
            this.btnSetTracks.Name = "btnSetTracks";
            this.btnSetTracks.Size = new System.Drawing.Size(152, 32);
            this.btnSetTracks.TabIndex = 17;
            this.btnSetTracks.Text = "Create Project";
            this.toolTip1.SetToolTip(this.btnSetTracks, "Build a new multi-cam project using the clips in the \"Camera Tracks\" dialog.");
            this.btnSetTracks.Click += new System.EventHandler(this.btnSetTracks_Click);
            // 
            // btnRem
            // 
            this.btnRem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRem.Location = new System.Drawing.Point(752, 88);
            this.btnRem.Name = "btnRem";
            this.btnRem.Size = new System.Drawing.Size(72, 24);
            this.btnRem.TabIndex = 14;
            this.btnRem.Text = "Remove";
            this.toolTip1.SetToolTip(this.btnRem, "Click to remove the selected clips from the Camera Tracks.");
            this.btnRem.Click += new System.EventHandler(this.btnRem_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(752, 56);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(72, 24);
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "Add";
            this.toolTip1.SetToolTip(this.btnAdd, "Click to select the multi-cam footage clips.");
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstCams
            // 
            this.lstCams.HorizontalScrollbar = true;
            this.lstCams.Location = new System.Drawing.Point(512, 40);
            this.lstCams.Name = "lstCams";
            this.lstCams.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstCams.Size = new System.Drawing.Size(232, 108);
            this.lstCams.TabIndex = 12;
            this.toolTip1.SetToolTip(this.lstCams, "These clips will be added to the project when \"Create Project\" is clicked.");
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(512, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(224, 16);
            this.label3.TabIndex = 10;
            this.label3.Text = "Camera Tracks";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // chkMM
            // 
            this.chkMM.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkMM.Location = new System.Drawing.Point(368, 112);
            this.chkMM.Name = "chkMM";
            this.chkMM.Size = new System.Drawing.Size(136, 16);
            this.chkMM.TabIndex = 9;
            this.chkMM.Text = "Mixed Media/Timeline";
            this.toolTip1.SetToolTip(this.chkMM, "Are you using Mixed Media or a non-matching timeline?");
            this.chkMM.CheckedChanged += new System.EventHandler(this.chkMM_CheckedChanged);
            // 
            // chkVolEnv
            // 
            this.chkVolEnv.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkVolEnv.Location = new System.Drawing.Point(368, 88);
            this.chkVolEnv.Name = "chkVolEnv";
            this.chkVolEnv.Size = new System.Drawing.Size(136, 16);
            this.chkVolEnv.TabIndex = 7;
            this.chkVolEnv.Text = "Add Volume Envelopes";
            this.toolTip1.SetToolTip(this.chkVolEnv, "Add a volume envelope to all audio tracks");
            // 
            // picSync
            // 
            this.picSync.Location = new System.Drawing.Point(168, 24);
            this.picSync.Name = "picSync";
            this.picSync.Size = new System.Drawing.Size(16, 16);
            this.picSync.TabIndex = 8;
            this.picSync.TabStop = false;
            // 
            // cmbTColor
            // 
            this.cmbTColor.Location = new System.Drawing.Point(280, 60);
            this.cmbTColor.Name = "cmbTColor";
            this.cmbTColor.Size = new System.Drawing.Size(168, 21);
            this.cmbTColor.TabIndex = 4;
            this.toolTip1.SetToolTip(this.cmbTColor, "Specifies the color that will be used for the Tally to indicate the active camera" +
                    ".");
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(200, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Tally Color";
            this.toolTip1.SetToolTip(this.label1, "Specifies the color that will be used for the Tally to indicate the active camera" +
                    ".");
            // 
            // chkAddOverlay
            // 
            this.chkAddOverlay.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAddOverlay.Location = new System.Drawing.Point(200, 112);
            this.chkAddOverlay.Name = "chkAddOverlay";
            this.chkAddOverlay.Size = new System.Drawing.Size(160, 16);
            this.chkAddOverlay.TabIndex = 8;
            this.chkAddOverlay.Text = "Add Camera Num Overlay";
            this.toolTip1.SetToolTip(this.chkAddOverlay, "Automatically add a camera number overlay allowing an easy visual identification" +
                    " of each camera.");
            // 
            // chkSAutoSel
            // 
            this.chkSAutoSel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSAutoSel.Location = new System.Drawing.Point(200, 40);
            this.chkSAutoSel.Name = "chkSAutoSel";
            this.chkSAutoSel.Size = new System.Drawing.Size(192, 16);
            this.chkSAutoSel.TabIndex = 3;
            this.chkSAutoSel.Text = "Automatically Select All Events";
            this.toolTip1.SetToolTip(this.chkSAutoSel, "Allow Sync Media to automatically select all events on the timeline. Otherwise y" +
                    "ou must manually select the desired events to sync.");
            // 
            // chkSyncISA
            // 
            this.chkSyncISA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSyncISA.Location = new System.Drawing.Point(200, 88);
            this.chkSyncISA.Name = "chkSyncISA";
            this.chkSyncISA.Size = new System.Drawing.Size(152, 16);
            this.chkSyncISA.TabIndex = 6;
            this.chkSyncISA.Text = "Ignore Safe Area";
            this.toolTip1.SetToolTip(this.chkSyncISA, "Check this to use the full screen. Unchecked will allow for the Safe Area for vie" +
                    "wing on an external monitor.");
            this.chkSyncISA.CheckedChanged += new System.EventHandler(this.chkSyncISA_CheckedChanged);
            // 
            // PIPBox
            // 
            this.PIPBox.Items.AddRange(new object[] {
                                                        "4 (2x2)",
                                                        "9 (3x3)",
                                                        "16 (4x4)",
                                                        "25 (5x5)"});
            this.PIPBox.Location = new System.Drawing.Point(280, 12);
            this.PIPBox.Name = "PIPBox";
            this.PIPBox.Size = new System.Drawing.Size(80, 21);
            this.PIPBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.PIPBox, "Set for the proper number of cameras used. Pick the smallest number possible i.e." +
                    " 4 for a 2 camera shoot, 9 for a six camera shoot...");
            this.PIPBox.SelectedIndexChanged += new System.EventHandler(this.PIPBox_SelectedIndexChanged);
            // 
            // btnSync
            // 
            this.btnSync.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSync.Location = new System.Drawing.Point(8, 16);
            this.btnSync.Name = "btnSync";
            this.btnSync.Size = new System.Drawing.Size(152, 32);
            this.btnSync.TabIndex = 16;
            this.btnSync.Text = "Sync Media";
            this.toolTip1.SetToolTip(this.btnSync, "Synchronize multiple cameras or audio feeds. Place markers on the timeline to in" +
                    "dicate sync points.");
            this.btnSync.Click += new System.EventHandler(this.BtnSyncClick);
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.picTally);
            this.groupBox15.Controls.Add(this.btnTallyWiz);
            this.groupBox15.Controls.Add(this.label28);
            this.groupBox15.Controls.Add(this.txtCamName);
            this.groupBox15.Controls.Add(this.btnNewCamera);
            this.groupBox15.Location = new System.Drawing.Point(4, 424);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(832, 56);
            this.groupBox15.TabIndex = 3;
            this.groupBox15.TabStop = false;
            // 
            // picTally
            // 
            this.picTally.Location = new System.Drawing.Point(800, 24);
            this.picTally.Name = "picTally";
            this.picTally.Size = new System.Drawing.Size(16, 16);
            this.picTally.TabIndex = 10;
            this.picTally.TabStop = false;
            // 
            // btnTallyWiz
            // 
            this.btnTallyWiz.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTallyWiz.Location = new System.Drawing.Point(632, 16);
            this.btnTallyWiz.Name = "btnTallyWiz";
            this.btnTallyWiz.Size = new System.Drawing.Size(152, 32);
            this.btnTallyWiz.TabIndex = 2;
            this.btnTallyWiz.Text = "Tally Update";
            this.toolTip1.SetToolTip(this.btnTallyWiz, "Reset all tally indicators based on the current marker list.");
            this.btnTallyWiz.Click += new System.EventHandler(this.btnTallyWiz_Click);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.txtTallyCam);
            this.groupBox14.Controls.Add(this.label5);
            this.groupBox14.Controls.Add(this.label4);
            this.groupBox14.Controls.Add(this.chkRemTracks);
            this.groupBox14.Controls.Add(this.cmbDissPos);
            this.groupBox14.Controls.Add(this.label2);
            this.groupBox14.Controls.Add(this.chkClearMaster);
            this.groupBox14.Controls.Add(this.chkLMark);
            this.groupBox14.Controls.Add(this.picMultiCam);
            this.groupBox14.Controls.Add(this.chkMCSelArea);
            this.groupBox14.Controls.Add(this.chkAltCams);
            this.groupBox14.Controls.Add(this.DefaultDissolveBox);
            this.groupBox14.Controls.Add(this.label22);
            this.groupBox14.Controls.Add(this.btnMultiCam);
            this.groupBox14.Controls.Add(this.label27);
            this.groupBox14.Controls.Add(this.t1box);
            this.groupBox14.Controls.Add(this.t4box);
            this.groupBox14.Controls.Add(this.label24);
            this.groupBox14.Controls.Add(this.label23);
            this.groupBox14.Controls.Add(this.t3box);
            this.groupBox14.Controls.Add(this.label26);
            this.groupBox14.Controls.Add(this.label25);
            this.groupBox14.Controls.Add(this.t2box);
            this.groupBox14.Controls.Add(this.chkConsec);
            this.groupBox14.Controls.Add(this.chkMTTakes);
            this.groupBox14.Controls.Add(this.chkRemMark);
            this.groupBox14.Controls.Add(this.chkRemPIP);
            this.groupBox14.Controls.Add(this.chkStartPos);
            this.groupBox14.Location = new System.Drawing.Point(4, 184);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(832, 240);
            this.groupBox14.TabIndex = 2;
            this.groupBox14.TabStop = false;
            // 
            // txtTallyCam
            // 
            this.txtTallyCam.Location = new System.Drawing.Point(648, 132);
            this.txtTallyCam.Name = "txtTallyCam";
            this.txtTallyCam.Size = new System.Drawing.Size(48, 20);
            this.txtTallyCam.TabIndex = 13;
            this.txtTallyCam.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(704, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 19;
            this.label5.Text = "cameras.";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(512, 136);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 16);
            this.label4.TabIndex = 18;
            this.label4.Text = "Don\'t refresh tallys above";
            // 
            // chkRemTracks
            // 
            this.chkRemTracks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkRemTracks.Location = new System.Drawing.Point(200, 136);
            this.chkRemTracks.Name = "chkRemTracks";
            this.chkRemTracks.Size = new System.Drawing.Size(240, 16);
            this.chkRemTracks.TabIndex = 7;
            this.chkRemTracks.Text = "Remove Extra Tracks";
            this.toolTip1.SetToolTip(this.chkRemTracks, "Remove the extra MasterOverlay, MasterTally, and MasterTally2 tracks");
            // 
            // cmbDissPos
            // 
            this.cmbDissPos.Items.AddRange(new object[] {
                                                            "Centered on Marker",
                                                            "Before Marker",
                                                            "After Marker"});
            this.cmbDissPos.Location = new System.Drawing.Point(656, 16);
            this.cmbDissPos.Name = "cmbDissPos";
            this.cmbDissPos.Size = new System.Drawing.Size(128, 21);
            this.cmbDissPos.TabIndex = 2;
            this.toolTip1.SetToolTip(this.cmbDissPos, "Place the dissolve Before, After, or Centered on the Marker location");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(512, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "Default Dissolve Position";
            this.toolTip1.SetToolTip(this.label2, "Place the dissolve Before, After, or Centered on the Marker location");
            // 
            // chkClearMaster
            // 
            this.chkClearMaster.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkClearMaster.Location = new System.Drawing.Point(200, 40);
            this.chkClearMaster.Name = "chkClearMaster";
            this.chkClearMaster.Size = new System.Drawing.Size(240, 16);
            this.chkClearMaster.TabIndex = 3;
            this.chkClearMaster.Text = "Clear Events on Master Track";
            // 
            // chkLMark
            // 
            this.chkLMark.Location = new System.Drawing.Point(736, 40);
            this.chkLMark.Name = "chkLMark";
            this.chkLMark.Size = new System.Drawing.Size(88, 16);
            this.chkLMark.TabIndex = 9;
            this.chkLMark.Text = "Leave \">\"";
            this.toolTip1.SetToolTip(this.chkLMark, "When removing Markers, don\'t remove the \">\" from the front of the command markers" +
                    ".");
            // 
            // picMultiCam
            // 
            this.picMultiCam.Location = new System.Drawing.Point(168, 24);
            this.picMultiCam.Name = "picMultiCam";
            this.picMultiCam.Size = new System.Drawing.Size(16, 16);
            this.picMultiCam.TabIndex = 9;
            this.picMultiCam.TabStop = false;
            // 
            // chkAltCams
            // 
            this.chkAltCams.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAltCams.Location = new System.Drawing.Point(512, 88);
            this.chkAltCams.Name = "chkAltCams";
            this.chkAltCams.Size = new System.Drawing.Size(216, 16);
            this.chkAltCams.TabIndex = 11;
            this.chkAltCams.Text = "Alternate Between Two Cameras";
            this.toolTip1.SetToolTip(this.chkAltCams, @"Mix a 2 camera shoot. All odd numbered markers will be the same as Marker #1. All even numbered markers will be the same as marker #2. Make sure markers 1 and 2 are labeled correctly.");
        
            // 
            // MultiCamForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(840, 548);
            this.Controls.Add(this.groupBox15);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox13);
            this.DockPadding.Bottom = 3;
            this.DockPadding.Top = 3;
            this.Name = "MultiCamForm";
            this.Text = "Multi-Cam";
            this.groupBox13.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Turns the grid choice into a cell count: index 0..3 gives 4, 9, 16 or 25. An index of -1
        /// keeps the default of 4. The render arrays are read at cmbSRenderType.SelectedIndex; with
        /// no render type selected, no renderer or template is passed.
        /// </summary>
        private void BtnSyncClick(object sender, System.EventArgs e)
		{
			int PIPcount = 4;
            switch (PIPBox.SelectedIndex)
            {
                case 0:
                    PIPcount = 4;
                    break;
                case 1:
                    PIPcount = 9;
                    break;
                case 2:
                    PIPcount = 16;
                    break;
                case 3:
                    PIPcount = 25;
                    break;
            }
			// The tally colour is passed as its displayed text, which is a file name listed by
			// buildTallyList.
			String sTColor = cmbTColor.Text;
			MultiCam SyncWiz = new MultiCam(VegasInfo.Vegas);
			SyncWiz.SyncWizard(chkAutoPIP.Checked, PIPcount, chkSAutoSel.Checked, chkSyncISA.Checked, chkAddOverlay.Checked, scriptFile, sTColor, chkVolEnv.Checked, chkMM.Checked, chkSRenderPIP.Checked, cmbSRenderType.SelectedIndex < 0 ? null : FullVRenderer[cmbSRenderType.SelectedIndex], cmbSRenderType.SelectedIndex < 0 ? null : FullVTemplate[cmbSRenderType.SelectedIndex]);
            // CloseParent must be set before Close, because OnClosing reads it.
            CloseParent = true;
            this.Close();
		}

		/// <summary>
		/// Reached from OnStart's Talley argument. The Tally Update button is wired to
		/// btnTallyWiz_Click, which makes the same call.
		/// </summary>
		private void BtnTallyWizClick(object sender, System.EventArgs e)
		{
			MultiCam SyncWiz = new MultiCam(VegasInfo.Vegas);
			// The dissolve length goes as raw box text, and the position goes as the combo index,
			// which is -1 when nothing is selected.
			SyncWiz.TalleyWizard(DefaultDissolveBox.Text, cmbDissPos.SelectedIndex);
            CloseParent = true;
            this.Close();
		}

		private void BtnMultiCamClick(object sender, System.EventArgs e)
		{
			MultiCam MCam = new MultiCam(VegasInfo.Vegas);
			// The four transitions are passed by their displayed "plugin:preset" text as built by
			// buildTransList, or as typed text if the user edited a box.
			MCam.MCam(DefaultDissolveBox.Text, chkMCSelArea.Checked, chkStartPos.Checked, chkAltCams.Checked, t1box.Text, t2box.Text, t3box.Text, t4box.Text, chkRemMark.Checked, chkRemPIP.Checked, chkMTTakes.Checked, chkConsec.Checked, chkLMark.Checked, chkClearMaster.Checked, cmbDissPos.SelectedIndex, chkRemTracks.Checked);
            CloseParent = true;
            this.Close();
		}

		private void BtnNewCameraClick(object sender, System.EventArgs e)
		{
			MultiCam MCam = new MultiCam(VegasInfo.Vegas);
			// The typed name is passed unchanged, together with the script path.
			MCam.NewCam(txtCamName.Text, scriptFile);
            CloseParent = true;
            this.Close();
		}

        private void Excalibur_ShowTooltipsChanged(object sender, System.EventArgs e)
        {
            if(this.excalibur != null)
            {
                toolTip1.Active = this.excalibur.ShowTooltips;
            }
        }
        /// <summary>
        /// Checking Mixed Media forces Ignore Safe Area on. chkSyncISA_CheckedChanged clears Mixed
        /// Media when Ignore Safe Area goes off, which keeps the rule that chkMM checked implies
        /// chkSyncISA checked. Setting Checked to its current value raises no event, so the two
        /// handlers do not loop.
        /// </summary>
        private void chkMM_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMM.Checked == true)
            {
                chkSyncISA.Checked = true;
            }
        
        }

        private void chkSyncISA_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkSyncISA.Checked == false)
            {
                chkMM.Checked = false;
            }
        
        }

        private void btnTallyWiz_Click(object sender, System.EventArgs e)
        {
            MultiCam SyncWiz = new MultiCam(VegasInfo.Vegas);
            SyncWiz.TalleyWizard(DefaultDissolveBox.Text, cmbDissPos.SelectedIndex);
            CloseParent = true;
            this.Close();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            Common com = new Common(VegasInfo.Vegas);
            // The file dialog starts at C:\. A null result adds nothing and leaves the grid choice
            // untouched.
            String[] fileNameList = com.GetFileList(@"C:\", "Video File (*.AVI; *.wmv; *.m2t; *.mov; *.mpg)|*.AVI; *.wmv; *.m2t; *.mov; *.mpg|All Files (*.*)|*.*");

            if (fileNameList != null)
            {
                foreach (String fileName in fileNameList)
                {
                    lstCams.Items.Add(fileName);
                }
                // The grid follows the new list size. For example, six clips select index 1, which
                // is 9 (3x3).
                this.SetNumCams(lstCams.Items.Count);
            }
        }

        private void btnRem_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is the lowest selected index, so each pass removes one selected item.
            // The loop ends when no selection remains.
            while (lstCams.SelectedItems.Count > 0)
            {
                lstCams.Items.RemoveAt(lstCams.SelectedIndex);
            }
            SetNumCams(lstCams.Items.Count);
        }

        private void btnSetTracks_Click(object sender, System.EventArgs e)
        {
            MultiCam SyncWiz = new MultiCam(VegasInfo.Vegas);
            // Every item is selected so that SelectedItems carries the whole list, in list order,
            // to SetTracks.
            for (int x = 0; x < lstCams.Items.Count; x++)
            {
                lstCams.SetSelected(x, true);
            }

            SyncWiz.SetTracks (lstCams.SelectedItems, chkCamName.Checked);
            CloseParent = true;
            this.Close();

        }
        private void PIPBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 2 or 3 (16 or 25 cells) forces Ignore Safe Area on. Smaller grids leave it as
            // it is.
            if (PIPBox.SelectedIndex > 1)
            {
                chkSyncISA.Checked = true;
            }
        }
        
        /// <summary>
        /// Picks the smallest grid holding fileCount cells: 0 to 4 gives 4, 5 to 9 gives 9, 10 to
        /// 16 gives 16, and 17 or more gives 25. Setting the index raises
        /// PIPBox_SelectedIndexChanged, so counts of 10 or more also turn on Ignore Safe Area.
        /// </summary>
        private void SetNumCams(int fileCount)
        {
            switch (fileCount)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    PIPBox.SelectedIndex = 0;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    PIPBox.SelectedIndex = 1;
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    PIPBox.SelectedIndex = 2;
                    break;
                default:
                    PIPBox.SelectedIndex = 3;
                    break;
            }
        }

        /// <summary>
        /// Labels the marker at the cursor with the camera text, adding a marker if none sits
        /// exactly there, and then refreshes the tallies. DefDisLenText only sets the half-length
        /// passed to SetTalley.
        /// </summary>
        private void SetCamTally(String Camera, String DefDisLenText, int DissPos, String TallyCam)
        {
            Common com = new Common(VegasInfo.Vegas);
            MultiCam MCam = new MultiCam(VegasInfo.Vegas);
            Timecode dlentc = new Timecode(DefDisLenText);
            // The Don't refresh tallys above value. It is compared with the marker count below.
            int camCount = Convert.ToInt32(TallyCam);
            // Half the default dissolve length, e.g. 1000 ms becomes 500 ms.
            dlentc = new Timecode(dlentc.ToMilliseconds() / 2);

            com.selectNamedVideoTracks(true);

            Timecode MarkerTime = VegasInfo.Vegas.Cursor;
            String curMarkLabel = Camera;

            int markCount = VegasInfo.Vegas.Project.Markers.Count;
            Markers markers = VegasInfo.Vegas.Project.Markers;
            Marker QuickMarker = null;
            int i;
            // Markers are scanned in collection order, and the scan stops at the first marker past
            // the cursor. Only an exact millisecond match is reused.
            for (i = 0; i < markCount; i++)
            {
                MarkerTime = markers[i].Position;
                if (MarkerTime.ToMilliseconds() == VegasInfo.Vegas.Cursor.ToMilliseconds())
                {
                    QuickMarker = markers[i];
                    break;
                }
                if (MarkerTime.ToMilliseconds() > VegasInfo.Vegas.Cursor.ToMilliseconds())
                {
                    break;
                }
            }
            if (QuickMarker == null)
            {
                QuickMarker = new Sony.Vegas.Marker(VegasInfo.Vegas.Cursor);
                VegasInfo.Vegas.Project.Markers.Add(QuickMarker);
            }

            QuickMarker.Label = Camera;

            MarkerTime = VegasInfo.Vegas.Cursor;

            bool checkLabel = false;

            // A label whose second character is S in any case, e.g. "1s", gets the label but no
            // tally update.
            if (QuickMarker.Label.Length > 1 && QuickMarker.Label.ToUpper().Substring(1, 1) == "S")
            {
                checkLabel = true;
            }

            if (!checkLabel)
            {
                // markCount was taken before any marker was added here. With a threshold of 4, six
                // markers set only the tally at this marker, while four or fewer rerun the whole
                // tally pass.
                if (markCount > camCount)
                {
                    MCam.SetTalley(MarkerTime, curMarkLabel, dlentc, DissPos);
                }
                else
                {
                    MCam.TalleyWizard(DefaultDissolveBox.Text, DissPos);
                }
            }
        }

        private void btnTallyReset_Click(object sender, System.EventArgs e)
        {
            String sTColor = cmbTColor.Text;
            MultiCam TallyReset = new MultiCam(VegasInfo.Vegas);
            TallyReset.TallyReset(sTColor, scriptFile, DefaultDissolveBox.Text, cmbDissPos.SelectedIndex);
            CloseParent = true;
            this.Close();
        }

    	private void buildTransList(String t1, String t2, String t3, String t4)
		{
            // The four boxes get identical items in the same order, so the single running index x
            // is valid for every box. A saved name with no match leaves that box unselected.
            int x = 0;
			foreach(PlugInNode plugin in VegasInfo.Vegas.Transitions)
			{
                foreach (EffectPreset p in plugin.Presets)
				{
					t1box.Items.Add(plugin.Name + ":" + p.Name);
					t2box.Items.Add(plugin.Name + ":" + p.Name);
					t3box.Items.Add(plugin.Name + ":" + p.Name);
					t4box.Items.Add(plugin.Name + ":" + p.Name);
					if( (plugin.Name + ":" + p.Name) == t1 )
					{
						t1box.SelectedIndex = x;
					}
					if( (plugin.Name + ":" + p.Name) == t2 )
					{
						t2box.SelectedIndex = x;
					}
					if( (plugin.Name + ":" + p.Name) == t3 )
					{
						t3box.SelectedIndex = x;
					}
					if( (plugin.Name + ":" + p.Name) == t4 )
					{
						t4box.SelectedIndex = x;
					}
					x++;
				}
			}
		}

    	private void buildTallyList(String tcolor)
		{
    		// If Excalibur.dll sits beside the script, the tally files are listed from the
    		// script's folder. Otherwise they are listed from the folder two levels above it.
    		String scriptPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile), "Excalibur.dll");
			if(!System.IO.File.Exists(scriptPath))
			{
				scriptPath = System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile);
				scriptPath = System.IO.Path.GetDirectoryName(scriptPath);
				scriptPath = System.IO.Path.GetDirectoryName(scriptPath);
			}
			else
			{
				scriptPath = System.IO.Path.GetDirectoryName(VegasInfo.ScriptFile);
			}
			String[] dirList =  System.IO.Directory.GetFiles(scriptPath);
			int x = 0;
			String stub;
			foreach(String file in dirList)
			{
				stub = System.IO.Path.GetFileName(file);
				// Only file names longer than five characters that start with TALLY, in any case,
				// are listed. x counts just those names, so it equals the item index.
				if(stub.Length > 5)
				{
					if(stub.Substring(0,5).ToUpper() == "TALLY")
					{
						cmbTColor.Items.Add(stub);
						if(stub == tcolor)
							cmbTColor.SelectedIndex = x;
						x++;
					}
				}
			}
			// With no saved colour, the first listed file is chosen. A saved name that is no
			// longer present leaves the box unselected.
			if(tcolor == "" && x > 0)
				cmbTColor.SelectedIndex = 0;

		}

    	/// <summary>
    	/// Runs after the saved PIPBox index was applied, so the project's video track count
    	/// replaces that saved grid choice.
    	/// </summary>
    	private void countVidTracks()
		{
			int VidCount = 0;
			foreach(Track track in VegasInfo.Vegas.Project.Tracks)
			{
				if(track.IsVideo())
					VidCount++;
			}
			SetNumCams(VidCount);
		}

    	/// <summary>
    	/// Lists only the valid templates of the renderer named "Video for Windows". index advances
    	/// only for listed templates, so it stays aligned with the combo items and both arrays.
    	/// </summary>
    	private void SetRenderersAndTemplates(String ACFullVidName)
		{
			bool VFW = false;
			int index = 0;
			try
			{
				foreach(Renderer renderer in VegasInfo.Vegas.Renderers)
				{
					VFW = false;
					if("Video for Windows" == renderer.Name)
						VFW=true;
					// A renderer whose template listing throws is skipped, and the loop moves on
					// to the next renderer.
					try
					{
						foreach(RenderTemplate template in renderer.Templates) 
						{
							if(template.IsValid())
							{
								if(VFW)
								{  
									FullVRenderer[index] = renderer;
									FullVTemplate[index] = template;
									cmbSRenderType.Items.Add(renderer.Name + " - " + template.Name);
									if(renderer.Name + " - " + template.Name == ACFullVidName )
									{
										cmbSRenderType.SelectedIndex = index;

									}
									index++;
								}
							}
						}
					}
					catch
					{}
					// This runs after each renderer, not once at the end. While nothing is selected,
					// the second template is chosen, or the first when only one is listed; an
					// empty list stays unselected.
					if(cmbSRenderType.SelectedIndex < 0)
					{
						cmbSRenderType.SelectedIndex = Math.Min(1, cmbSRenderType.Items.Count - 1);
					}
				}
			}
			catch{}
		}

    }
}
