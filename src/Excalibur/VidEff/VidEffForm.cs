/*
 * A dockable panel collects settings for three video operations and passes them to VidEff: a
 * stutter (time-delay) effect, a strobe effect, and adding or removing effect presets on selected
 * events or tracks. OnStart runs the creg check, fills the controls from ConfigInfo, and builds
 * the preset list. When entry args name a command, OnStart runs that operation at once and the
 * panel is never shown. OnClosing writes the control values back when the parent's SaveDefaults is
 * set. The tooltip state follows the parent's ShowTooltips through an event that OnStart
 * subscribes and OnClosing removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sony.Vegas;

namespace Excalibur.VidEff
{
	public class VidEffForm : QuanoDor.Controls.EntryPoint.DockableEntryPointForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.GroupBox groupBox17;
		private System.Windows.Forms.TextBox txtsvShift;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.NumericUpDown numsvOpacMid;
		private System.Windows.Forms.Button btnStutter;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.NumericUpDown numsvOpacTop;
		private System.Windows.Forms.PictureBox picStutter;
		private System.Windows.Forms.Button btnStrobe;
		private System.Windows.Forms.TextBox txttimeON;
		private System.Windows.Forms.TextBox txttimeOFF;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkstartON;
		private System.Windows.Forms.PictureBox picStrobe;
		private System.Windows.Forms.GroupBox groupBox33;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListBox cmbVidEff;
		private System.Windows.Forms.RadioButton radRemove;
		private System.Windows.Forms.RadioButton radAdd;
		private System.Windows.Forms.CheckBox chkAETracks;
		private System.Windows.Forms.ListBox cmbAEEffect;
		private System.Windows.Forms.CheckBox chkAESame;
		private System.Windows.Forms.Button btnApplyEffects;
		private System.Windows.Forms.CheckBox chkdelOFF;

		private ConfigInfo configInfo;
		private Excalibur excalibur;

		/// <summary>
		/// Only the three action handlers set this. OnClosing then also closes the Excalibur
		/// parent, so closing the panel any other way leaves the parent open.
		/// </summary>
		private bool CloseParent = false;
		
		public VidEffForm()
		{
			InitializeComponent();
		}

		protected override void OnStart(QuanoDor.Controls.EntryPoint.EntryPointArgs e)
		{
            configInfo = new ConfigInfo(SettingsManager);
            
			Common cmn = new Common(QuanoDor.VUExcal.VegasInfo.Vegas);
			bool creg = cmn.creg();
			// A failed check cancels the start before any setting is loaded, and the tooltip
			// hookup below is skipped too.
			if (!creg) {
				e.Cancel = true;
			} else {
				txtsvShift.Text = configInfo.txtsvShift;
				numsvOpacMid.Text = configInfo.numsvOpacMid;
				numsvOpacTop.Text = configInfo.numsvOpacTop;
				txttimeON.Text = configInfo.timeON;
				txttimeOFF.Text = configInfo.timeOFF;
				chkstartON.Checked = configInfo.startON;
				chkdelOFF.Checked = configInfo.delOFF;
				String AEEffectName = configInfo.cmbAEEffect;
				chkAESame.Checked = configInfo.chkAESame;
				chkAETracks.Checked = configInfo.chkAETracks;
				if (configInfo.radAdd) {
					radAdd.Checked = true;
				} else {
					radRemove.Checked = true;
				}
				// This call comes after the saved name is read, so the saved "plugin:preset" entry
				// can be reselected while the list fills.
				SetEffectPresets(AEEffectName);
				
				if (e.EntryArgs != null)
				{
	                // EntryArgs must be an object[] whose first element is a string. Any other
	                // string runs nothing but still cancels display.
	                switch ((string)((object[])e.EntryArgs)[0])
	                {
	                    case "ST":
	                        BtnStutterClick(this, EventArgs.Empty);
	                        break;
	                    case "STROBE":
	                        btnStrobe_Click(this, EventArgs.Empty);
	                        break;
	                }
	                
	                e.Cancel = true; // Don't show the form
					return;
				}
				
				// The icon paths are resolved against the script file's folder, and this happens
				// only when the panel will actually be shown.
				picStutter.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Vid-Eff/StutteringVideo.js.png"));
				picStrobe.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Vid-Eff/Strobe.js.png"));
			}
			
            // excalibur is assigned even on a cancelled start. The -= in OnClosing is then a
            // no-op, because removing a handler that was never added does nothing.
            excalibur = EntryPointParent as Excalibur;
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
		
			QuanoDor.Controls.Win32.Win32Api.WordWrapTooltip(toolTip1);
		}
		
		protected override void OnClosing (System.ComponentModel.CancelEventArgs e)
		{
			Excalibur parentEntryPoint = EntryPointParent as Excalibur;
			// Saving happens only when the parent allows it. cmbAEEffect.Text stores a single
			// name, the selected item's text, so only one preset is restored at the next start.
			if (parentEntryPoint != null && parentEntryPoint.SaveDefaults)
			{
				configInfo.txtsvShift = txtsvShift.Text;
				configInfo.numsvOpacMid = numsvOpacMid.Text;
				configInfo.numsvOpacTop = numsvOpacTop.Text;
				configInfo.timeON = txttimeON.Text;
				configInfo.timeOFF = txttimeOFF.Text;
				configInfo.startON = chkstartON.Checked;
				configInfo.delOFF = chkdelOFF.Checked;
				configInfo.cmbAEEffect = cmbAEEffect.Text;
				configInfo.chkAESame = chkAESame.Checked;
				configInfo.chkAETracks = chkAETracks.Checked;
				configInfo.radAdd = radAdd.Checked;
				configInfo.Update();
			}

			if (EntryPointParent is Excalibur && CloseParent)
				((Excalibur)EntryPointParent).Close();
			// Unsubscribing stops the parent from calling into this panel after it has closed.
			if (excalibur != null)
				excalibur.ShowTooltipsChanged -= Excalibur_ShowTooltipsChanged;
			
			base.OnClosing (e);
		}

		/// <summary>
		/// Each entry is built as "plugin:preset" from every video FX plug-in. currEffNum advances
		/// only after a successful Add, so it stays equal to the new item's index. For example, if
		/// the third entry added matches the saved name, index 2 is selected. Entries that throw
		/// are silently skipped.
		/// </summary>
		private void SetEffectPresets(String AEEffectName)
		{
			int currEffNum = 0;
			foreach (PlugInNode reg in QuanoDor.VUExcal.VegasInfo.Vegas.VideoFX)
				foreach (EffectPreset preset in reg.Presets)
					try {
						cmbAEEffect.Items.Add(reg.Name + ":" + preset.Name);
						if ((reg.Name + ":" + preset.Name) == AEEffectName)
							cmbAEEffect.SelectedIndex = currEffNum;
						currEffNum++;
					}
					catch { }
		} // SetEffectPresets

		#region Designer generated code
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.txttimeON = new System.Windows.Forms.TextBox();
			this.numsvOpacTop = new System.Windows.Forms.NumericUpDown();
			this.label29 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.btnStutter = new System.Windows.Forms.Button();
			this.numsvOpacMid = new System.Windows.Forms.NumericUpDown();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.txtsvShift = new System.Windows.Forms.TextBox();
			this.btnStrobe = new System.Windows.Forms.Button();
			this.txttimeOFF = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkstartON = new System.Windows.Forms.CheckBox();
			this.chkdelOFF = new System.Windows.Forms.CheckBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.cmbVidEff = new System.Windows.Forms.ListBox();
			this.radRemove = new System.Windows.Forms.RadioButton();
			this.radAdd = new System.Windows.Forms.RadioButton();
			this.chkAETracks = new System.Windows.Forms.CheckBox();
			this.cmbAEEffect = new System.Windows.Forms.ListBox();
			this.chkAESame = new System.Windows.Forms.CheckBox();
			this.btnApplyEffects = new System.Windows.Forms.Button();
			this.groupBox17 = new System.Windows.Forms.GroupBox();
			this.picStrobe = new System.Windows.Forms.PictureBox();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.picStutter = new System.Windows.Forms.PictureBox();
			this.groupBox33 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.numsvOpacTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numsvOpacMid)).BeginInit();
			this.groupBox17.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox33.SuspendLayout();
			this.SuspendLayout();
			// 
			// txttimeON
			// 
			this.txttimeON.Location = new System.Drawing.Point(304, 12);
			this.txttimeON.Name = "txttimeON";
			this.txttimeON.Size = new System.Drawing.Size(88, 20);
			this.txttimeON.TabIndex = 1;
			this.txttimeON.Text = "";
			this.toolTip1.SetToolTip(this.txttimeON, "Specify the number of frames to be normal.");
			// 
			// numsvOpacTop
			// 
			this.numsvOpacTop.Location = new System.Drawing.Point(744, 20);
			this.numsvOpacTop.Minimum = new decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.numsvOpacTop.Name = "numsvOpacTop";
			this.numsvOpacTop.Size = new System.Drawing.Size(56, 20);
			this.numsvOpacTop.TabIndex = 3;
			this.numsvOpacTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.numsvOpacTop, "Indicates the opacity level for the top track.");
			this.numsvOpacTop.Value = new decimal(new int[] {
															   30,
															   0,
															   0,
															   0});
			// 
			// label29
			// 
			this.label29.Location = new System.Drawing.Point(200, 16);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(88, 16);
			this.label29.TabIndex = 1;
			this.label29.Text = "Time ON";
			this.toolTip1.SetToolTip(this.label29, "Specify the number of frames to be normal.");
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(616, 24);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(136, 16);
			this.label15.TabIndex = 19;
			this.label15.Text = "Opacity of Top Video";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.label15, "Indicates the opacity level for the top track.");
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(408, 24);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(136, 16);
			this.label14.TabIndex = 17;
			this.label14.Text = "Opacity of Middle Video";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.label14, "Indicates the opacity level for the middle track.");
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(200, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(104, 16);
			this.label13.TabIndex = 14;
			this.label13.Text = "Frames to Shift";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.label13, "Indicates the number of frames to shift both the middle and top copies creating t" +
			        "he time delay effect.");
			// 
			// btnStutter
			// 
			this.btnStutter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStutter.Location = new System.Drawing.Point(8, 16);
			this.btnStutter.Name = "btnStutter";
			this.btnStutter.Size = new System.Drawing.Size(152, 32);
			this.btnStutter.TabIndex = 4;
			this.btnStutter.Text = "Ssstttuttering Video";
			this.toolTip1.SetToolTip(this.btnStutter, "Produce a Time-Delay/Time Phasing effect.");
			this.btnStutter.Click += new System.EventHandler(this.BtnStutterClick);
			// 
			// numsvOpacMid
			// 
			this.numsvOpacMid.Location = new System.Drawing.Point(536, 20);
			this.numsvOpacMid.Minimum = new decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.numsvOpacMid.Name = "numsvOpacMid";
			this.numsvOpacMid.Size = new System.Drawing.Size(56, 20);
			this.numsvOpacMid.TabIndex = 2;
			this.numsvOpacMid.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip1.SetToolTip(this.numsvOpacMid, "Indicates the opacity level for the middle track.");
			this.numsvOpacMid.Value = new decimal(new int[] {
																50,
																0,
																0,
																0});
			// 
			// txtsvShift
			// 
			this.txtsvShift.Location = new System.Drawing.Point(304, 20);
			this.txtsvShift.Name = "txtsvShift";
			this.txtsvShift.Size = new System.Drawing.Size(88, 20);
			this.txtsvShift.TabIndex = 1;
			this.txtsvShift.Text = "00:00:00:04";
			this.toolTip1.SetToolTip(this.txtsvShift, "Indicates the number of frames to shift both the middle and top copies creating t" +
			        "he time delay effect.");
			// 
			// btnStrobe
			// 
			this.btnStrobe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStrobe.Location = new System.Drawing.Point(8, 17);
			this.btnStrobe.Name = "btnStrobe";
			this.btnStrobe.Size = new System.Drawing.Size(152, 32);
			this.btnStrobe.TabIndex = 5;
			this.btnStrobe.Text = "Strobe Light";
			this.toolTip1.SetToolTip(this.btnStrobe, "Set the angle of all selected events.");
			this.btnStrobe.Click += new System.EventHandler(this.btnStrobe_Click);
			// 
			// txttimeOFF
			// 
			this.txttimeOFF.Location = new System.Drawing.Point(304, 36);
			this.txttimeOFF.Name = "txttimeOFF";
			this.txttimeOFF.Size = new System.Drawing.Size(88, 20);
			this.txttimeOFF.TabIndex = 2;
			this.txttimeOFF.Text = "";
			this.toolTip1.SetToolTip(this.txttimeOFF, "Specify the number of frames to be black.");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(200, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 24;
			this.label1.Text = "Time OFF";
			this.toolTip1.SetToolTip(this.label1, "Specify the number of frames to be black.");
			// 
			// chkstartON
			// 
			this.chkstartON.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkstartON.Location = new System.Drawing.Point(408, 16);
			this.chkstartON.Name = "chkstartON";
			this.chkstartON.Size = new System.Drawing.Size(152, 16);
			this.chkstartON.TabIndex = 3;
			this.chkstartON.Text = "Begin with first event ON";
			this.toolTip1.SetToolTip(this.chkstartON, "If checked, begin with the first section turned ON.");
			// 
			// chkdelOFF
			// 
			this.chkdelOFF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkdelOFF.Location = new System.Drawing.Point(408, 40);
			this.chkdelOFF.Name = "chkdelOFF";
			this.chkdelOFF.Size = new System.Drawing.Size(160, 16);
			this.chkdelOFF.TabIndex = 4;
			this.chkdelOFF.Text = "Delete events turned OFF";
			this.toolTip1.SetToolTip(this.chkdelOFF, "Delete all events that are turned OFF.");
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(520, 64);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(56, 24);
			this.btnRemove.TabIndex = 7;
			this.btnRemove.Text = "Remove";
			this.toolTip1.SetToolTip(this.btnRemove, "Remove the selected effects.");
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(520, 24);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(56, 24);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = "Add";
			this.toolTip1.SetToolTip(this.btnAdd, "Select the chosen presets.");
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// cmbVidEff
			// 
			this.cmbVidEff.Location = new System.Drawing.Point(584, 16);
			this.cmbVidEff.Name = "cmbVidEff";
			this.cmbVidEff.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.cmbVidEff.Size = new System.Drawing.Size(240, 82);
			this.cmbVidEff.TabIndex = 8;
			this.toolTip1.SetToolTip(this.cmbVidEff, "Effect(s) and preset(s) to be applied or removed.");
			// 
			// radRemove
			// 
			this.radRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radRemove.Location = new System.Drawing.Point(168, 40);
			this.radRemove.Name = "radRemove";
			this.radRemove.Size = new System.Drawing.Size(64, 16);
			this.radRemove.TabIndex = 2;
			this.radRemove.Text = "Remove";
			this.toolTip1.SetToolTip(this.radRemove, "Remove the video effect(s) to the selected events or tracks");
			// 
			// radAdd
			// 
			this.radAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radAdd.Location = new System.Drawing.Point(168, 16);
			this.radAdd.Name = "radAdd";
			this.radAdd.Size = new System.Drawing.Size(64, 16);
			this.radAdd.TabIndex = 1;
			this.radAdd.Text = "Add";
			this.toolTip1.SetToolTip(this.radAdd, "Add the video effect(s) to the selected events or tracks");
			// 
			// chkAETracks
			// 
			this.chkAETracks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAETracks.Location = new System.Drawing.Point(168, 72);
			this.chkAETracks.Name = "chkAETracks";
			this.chkAETracks.Size = new System.Drawing.Size(72, 16);
			this.chkAETracks.TabIndex = 3;
			this.chkAETracks.Text = "Tracks";
			this.toolTip1.SetToolTip(this.chkAETracks, "If checked, effects will be applied to the selected video TRACKS instead of selec" +
			        "ted video EVENTS.");
			// 
			// cmbAEEffect
			// 
			this.cmbAEEffect.Location = new System.Drawing.Point(272, 16);
			this.cmbAEEffect.Name = "cmbAEEffect";
			this.cmbAEEffect.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.cmbAEEffect.Size = new System.Drawing.Size(240, 82);
			this.cmbAEEffect.TabIndex = 5;
			this.toolTip1.SetToolTip(this.cmbAEEffect, "Choose the effect(s) and preset(s) to be applied or removed.");
			// 
			// chkAESame
			// 
			this.chkAESame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAESame.Location = new System.Drawing.Point(168, 104);
			this.chkAESame.Name = "chkAESame";
			this.chkAESame.Size = new System.Drawing.Size(280, 16);
			this.chkAESame.TabIndex = 4;
			this.chkAESame.Text = "Only events part of the same media as the first event";
			this.toolTip1.SetToolTip(this.chkAESame, "When multiple events are selected, only apply this effect to events that are part" +
			        " of the same clip as the first selected event. This will allow you to adjust mul" +
			        "tiple events on the same track from the same clip without having to carefully o" +
			        "nly select those events.");
			// 
			// btnApplyEffects
			// 
			this.btnApplyEffects.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnApplyEffects.Location = new System.Drawing.Point(8, 16);
			this.btnApplyEffects.Name = "btnApplyEffects";
			this.btnApplyEffects.Size = new System.Drawing.Size(128, 32);
			this.btnApplyEffects.TabIndex = 9;
			this.btnApplyEffects.Text = "Apply Effects";
			this.toolTip1.SetToolTip(this.btnApplyEffects, "Apply the specified effect(s) to all selected events or video tracks.");
			this.btnApplyEffects.Click += new System.EventHandler(this.btnApplyEffects_Click);
			// 
			// groupBox17
			// 
			this.groupBox17.Controls.Add(this.chkdelOFF);
			this.groupBox17.Controls.Add(this.chkstartON);
			this.groupBox17.Controls.Add(this.txttimeOFF);
			this.groupBox17.Controls.Add(this.label1);
			this.groupBox17.Controls.Add(this.picStrobe);
			this.groupBox17.Controls.Add(this.txttimeON);
			this.groupBox17.Controls.Add(this.label29);
			this.groupBox17.Controls.Add(this.btnStrobe);
			this.groupBox17.Location = new System.Drawing.Point(4, 56);
			this.groupBox17.Name = "groupBox17";
			this.groupBox17.Size = new System.Drawing.Size(832, 64);
			this.groupBox17.TabIndex = 2;
			this.groupBox17.TabStop = false;
			// 
			// picStrobe
			// 
			this.picStrobe.Location = new System.Drawing.Point(168, 24);
			this.picStrobe.Name = "picStrobe";
			this.picStrobe.Size = new System.Drawing.Size(16, 16);
			this.picStrobe.TabIndex = 23;
			this.picStrobe.TabStop = false;
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.picStutter);
			this.groupBox9.Controls.Add(this.txtsvShift);
			this.groupBox9.Controls.Add(this.numsvOpacTop);
			this.groupBox9.Controls.Add(this.label15);
			this.groupBox9.Controls.Add(this.numsvOpacMid);
			this.groupBox9.Controls.Add(this.label14);
			this.groupBox9.Controls.Add(this.label13);
			this.groupBox9.Controls.Add(this.btnStutter);
			this.groupBox9.Location = new System.Drawing.Point(4, 0);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(832, 56);
			this.groupBox9.TabIndex = 1;
			this.groupBox9.TabStop = false;
			// 
			// picStutter
			// 
			this.picStutter.Location = new System.Drawing.Point(168, 20);
			this.picStutter.Name = "picStutter";
			this.picStutter.Size = new System.Drawing.Size(16, 16);
			this.picStutter.TabIndex = 22;
			this.picStutter.TabStop = false;
			// 
			// groupBox33
			// 
			this.groupBox33.Controls.Add(this.btnRemove);
			this.groupBox33.Controls.Add(this.btnAdd);
			this.groupBox33.Controls.Add(this.cmbVidEff);
			this.groupBox33.Controls.Add(this.radRemove);
			this.groupBox33.Controls.Add(this.radAdd);
			this.groupBox33.Controls.Add(this.chkAETracks);
			this.groupBox33.Controls.Add(this.cmbAEEffect);
			this.groupBox33.Controls.Add(this.chkAESame);
			this.groupBox33.Controls.Add(this.btnApplyEffects);
			this.groupBox33.Location = new System.Drawing.Point(4, 120);
			this.groupBox33.Name = "groupBox33";
			this.groupBox33.Size = new System.Drawing.Size(832, 128);
			this.groupBox33.TabIndex = 5;
			this.groupBox33.TabStop = false;
			// 
			// VidEffForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(840, 548);
			this.Controls.Add(this.groupBox33);
			this.Controls.Add(this.groupBox17);
			this.Controls.Add(this.groupBox9);
			this.DockPadding.Bottom = 3;
			this.DockPadding.Top = 3;
			this.Name = "VidEffForm";
			this.Text = "Video Effects";
			((System.ComponentModel.ISupportInitialize)(this.numsvOpacTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numsvOpacMid)).EndInit();
			this.groupBox17.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.groupBox33.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void BtnStutterClick(object sender, EventArgs e)
		{
			VidEff ve = new VidEff(QuanoDor.VUExcal.VegasInfo.Vegas);

			// The controls' raw text is passed through, so VidEff does any parsing and validation.
			ve.StutterVideo(txtsvShift.Text, numsvOpacMid.Text, numsvOpacTop.Text);
			CloseParent = true;
			Close();
		}
		private void btnStrobe_Click(object sender, EventArgs e)
		{
			VidEff vef = new VidEff(QuanoDor.VUExcal.VegasInfo.Vegas);
			vef.Strobe(txttimeON.Text,txttimeOFF.Text,chkstartON.Checked,chkdelOFF.Checked);
			CloseParent = true;
			Close();
		}

        /// <summary>
        /// This handler is raised by the parent and keeps the panel's tooltips in step with its
        /// setting.
        /// </summary>
        private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
        {
            if (excalibur != null)
            {
                toolTip1.Active = excalibur.ShowTooltips;
            }
        }

        private void btnApplyEffects_Click(System.Object sender, System.EventArgs e)
        {
        	bool add = true;
        	// Removal is chosen only when radRemove is checked; otherwise effects are added.
        	if (radRemove.Checked) add = false;

        	VidEff vef = new VidEff(QuanoDor.VUExcal.VegasInfo.Vegas);
            // Every item in cmbVidEff is passed, not just the selected ones.
            vef.AEWizard(add, cmbVidEff.Items, chkAESame.Checked, chkAETracks.Checked);
	        CloseParent = true;
            this.Close();
        }

        private void btnAdd_Click(System.Object sender, System.EventArgs e)
        {
        	// Selected presets are copied with no duplicate check, so adding the same preset twice
        	// lists it twice.
        	foreach (String item in cmbAEEffect.SelectedItems)
                cmbVidEff.Items.Add(item);
        }

        private void btnRemove_Click(System.Object sender, System.EventArgs e)
        {
        	// Each pass removes the lowest selected index, and the indices above it shift down.
        	// For example, with items 1 and 3 selected, item 1 is removed, the old item 3 becomes
        	// 2, and the next pass removes it.
        	while (cmbVidEff.SelectedItems.Count > 0)
        		cmbVidEff.Items.RemoveAt(cmbVidEff.SelectedIndex);
        }
        
	}
}
