/*
 * Lets the user choose property settings for the selected video and audio events and applies them
 * through Properties. OnStart first requires common.creg() to return true, then fills the controls
 * from the ConfigInfo defaults. If entry arguments are given, it runs the matching apply handler
 * straight away and cancels the start, so the form is used as a one-shot action instead of a
 * docked panel. Each apply handler sets CloseParent and closes the form. OnClosing then writes the
 * controls back to ConfigInfo when the parent's SaveDefaults is set, closes the parent, and drops
 * the tooltip subscription made in OnStart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using QuanoDor.Controls.EntryPoint;
using IO = System.IO;
using QuanoDor;
using QuanoDor.VUExcal;
using QuanoDor.Controls.Win32;
namespace Excalibur.Properties
{
	#region
	/// <summary>
	/// A Dialog to specify which event properties to change
	/// </summary>
	public class PropertiesForm : DockableEntryPointForm
	{
		#region
		#region
		private IContainer components;
		private ToolTip toolTip1;
		private GroupBox groupBox25;
		private Button btnVideo;
		private Button btnAudio;
		private CheckBox chkVMute;
		private CheckBox chkVLock;
		private CheckBox chkVLoop;
		private CheckBox chkVAspect;
		private CheckBox chkVInterlace;
		private NumericUpDown numVpbRate;
		private NumericUpDown numVUnderSample;
		private CheckBox chkPBRate;
		private CheckBox chkUSRate;
		private CheckBox chkALoop;
		private CheckBox chkALock;
		private CheckBox chkAMute;
		private CheckBox chkAInvert;
		private CheckBox chkANormal;
		private PictureBox picVProp;
		private PictureBox picAProp;
		private CheckBox chkAlpha;
		private ComboBox cmbAlpha;
		private CheckBox chkVResample;
		private ComboBox cmbResample;
		private CheckBox chkFieldOrder;
		private ComboBox cmbFieldOrder;
		private CheckBox chkPA;
		private ComboBox cmbPixelAspect;
		private GroupBox groupBox26;
		#endregion
		#region
		/// <summary>
		/// Created in OnStart and read there; written back and saved in OnClosing, so both must see
		/// the same instance.
		/// </summary>
		private ConfigInfo configInfo;
		/// <summary>
		/// Set only by the two apply handlers, so OnClosing closes the Excalibur parent after an
		/// apply but not after a plain close.
		/// </summary>
		private bool CloseParent = false;
		/// <summary>
		/// Kept from OnStart so OnClosing can unsubscribe from the same parent it subscribed to.
		/// </summary>
		private Excalibur excalibur;
		#endregion
		#region
		#region
		/// <summary>
		/// Default constructor
		/// </summary>
		public PropertiesForm()
			: base()
		{
			InitializeComponent();
		}
		#endregion
		#region
		protected override void OnStart(EntryPointArgs e)
		{
			configInfo = new ConfigInfo(this.SettingsManager);
			Common common = new Common(VegasInfo.Vegas);
			// A false result cancels the start before any control is filled or any image is
			// loaded.
			bool IsLegit = common.creg();
			if(!IsLegit)
				e.Cancel = true;
			else
			{
				#region Set Defaults
				chkVMute.Checked = configInfo.VMute;	//Mute
				chkVLock.Checked = configInfo.VLock;	//Lock
				chkVLoop.Checked = configInfo.VLoop;	//Loop
				chkVAspect.Checked = configInfo.VAspect;	//MAR
				chkVInterlace.Checked = configInfo.VInterlace;	//RIF
				// The rates are stored and restored as text, the same form OnClosing saves from
				// numVpbRate.Text and numVUnderSample.Text.
				numVpbRate.Text = configInfo.VPBRate;	//Playback Rate
				numVUnderSample.Text = configInfo.VUnderSample;	//US Rate
				// A stored index past the end of the combo's items makes WinForms throw
				// ArgumentOutOfRangeException; -1 clears the selection.
				cmbAlpha.SelectedIndex = configInfo.VAlphaType;	//Alpha Type
				chkAlpha.Checked = configInfo.VAlpha;	//Set Alpha if true
				chkUSRate.Checked = configInfo.VUS;	//Skip US
				chkPBRate.Checked = configInfo.VPB;	//Skip PB
				chkVResample.Checked = configInfo.VR;	//Skip R
				cmbResample.SelectedIndex = configInfo.VResample;	//Resample Type
				chkFieldOrder.Checked = configInfo.VF;	//Skip F
				cmbFieldOrder.SelectedIndex = configInfo.VFieldOrder;	//Field Order
				chkPA.Checked = configInfo.VPA;	//Skip P
				cmbPixelAspect.SelectedIndex = configInfo.VPixelAspect;	//Pixel Aspect Ratio
				chkAMute.Checked = configInfo.AMute;	//Mute
				chkALock.Checked = configInfo.ALock;	//Lock
				chkALoop.Checked = configInfo.ALoop;	//Loop
				chkAInvert.Checked = configInfo.AInvert;	//Invert
				chkANormal.Checked = configInfo.ANormal;	//Normalize
				#endregion

				#region
				if(e.EntryArgs != null)
				{
					// EntryArgs must be an object array whose first element is a string. "VProp"
					// applies video and "AProp" applies audio. Any other string applies nothing,
					// but the start is still cancelled below.
					switch((string)((object[])e.EntryArgs)[0])
					{
						case "VProp":
							btnVideo_Click(this,EventArgs.Empty);
							break;
						case "AProp":
							btnAudio_Click(this,EventArgs.Empty);
							break;
					}

					// Cancel since this is being used as a ShowDialog
					e.Cancel = true;
					return;
				}
				#endregion

				#region Set images
				// Paths are relative to the running script's folder; the Bitmap constructor throws
				// if a file is missing.
				picVProp.Image = new Bitmap(IO.Path.Combine(IO.Path.GetDirectoryName(VegasInfo.ScriptFile), @"Ind/Properties/VideoProperties.js.png"));
				picAProp.Image = new Bitmap(IO.Path.Combine(IO.Path.GetDirectoryName(VegasInfo.ScriptFile), @"Ind/Properties/AudioProperties.js.png"));
				#endregion
			}
			// This is reached both when the creg check fails and when the form stays open as a
			// docked panel; only a panel that stays open follows the parent's tooltips, until
			// OnClosing.
			excalibur = this.EntryPointParent as Excalibur;
			if(excalibur != null && !e.Cancel)
			{
				excalibur.ShowTooltipsChanged += new EventHandler(Excalibur_ShowTooltipsChanged);
				toolTip1.Active = excalibur.ShowTooltips;
			}
			base.OnStart(e);
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Win32Api.WordWrapTooltip(toolTip1);
		}
		/// <summary>
		/// Handles the saving of defaults
		/// </summary>
		/// <param name="e">A CancelEventArgs containing event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			Excalibur parent = this.EntryPointParent as Excalibur;
			// Without an Excalibur parent, or with SaveDefaults off, the user's choices are not
			// kept for the next start.
			if(parent != null)
				if(parent.SaveDefaults)
				{
					#region Save Defaults
					//Video
					configInfo.VMute = chkVMute.Checked;	//Mute
					configInfo.VLock = chkVLock.Checked;	//Lock
					configInfo.VLoop = chkVLoop.Checked;	//Loop
					configInfo.VAspect = chkVAspect.Checked;	//MAR
					configInfo.VInterlace = chkVInterlace.Checked;	//RIF
					configInfo.VPBRate = numVpbRate.Text;	//Playback Rate
					configInfo.VUnderSample = numVUnderSample.Text;	//US Rate
					configInfo.VAlphaType = cmbAlpha.SelectedIndex;	//Alpha Type
					configInfo.VPB = chkPBRate.Checked;	//Set PB if true
					configInfo.VUS = chkUSRate.Checked;	//Set US if true
					configInfo.VAlpha = chkAlpha.Checked;	//Set Alpha if true
					configInfo.VR = chkVResample.Checked;	//Set R if true
					configInfo.VResample = cmbResample.SelectedIndex;	//Resample Type
					configInfo.VF = chkFieldOrder.Checked;	//Set F if true
					configInfo.VFieldOrder = cmbFieldOrder.SelectedIndex;	//Field Order
					configInfo.VPA = chkPA.Checked;	//Set P if true
					configInfo.VPixelAspect = cmbPixelAspect.SelectedIndex;	//Pixel Aspect Ratio
					//Audio
					configInfo.AMute = chkAMute.Checked;	//Mute
					configInfo.ALock = chkALock.Checked;	//Lock
					configInfo.ALoop = chkALoop.Checked;	//Loop
					configInfo.AInvert = chkAInvert.Checked;	//Invert
					configInfo.ANormal = chkANormal.Checked;	//Normalize
					// Called once, after every field has been assigned.
					configInfo.Update();
					#endregion
				}

			if(this.EntryPointParent is Excalibur && CloseParent)
				((Excalibur)this.EntryPointParent).Close();

			// A new delegate for the same target and method compares equal, so this removes the
			// handler added in OnStart.
			if(excalibur != null)
				excalibur.ShowTooltipsChanged -= new EventHandler(Excalibur_ShowTooltipsChanged);
			base.OnClosing (e);
		}
		/// <summary>
		/// The decimal int arrays carry a scale in bits 16 to 23 of the last element. For example,
		/// {25,0,0,131072} has scale 2 and equals 0.25, so the playback rate runs from 0.25 to 4 in
		/// steps of 0.25. Undersample runs from 0.1 ({1,0,0,65536}) to 1.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox26 = new System.Windows.Forms.GroupBox();
			this.picAProp = new System.Windows.Forms.PictureBox();
			this.chkANormal = new System.Windows.Forms.CheckBox();
			this.chkAInvert = new System.Windows.Forms.CheckBox();
			this.chkALoop = new System.Windows.Forms.CheckBox();
			this.chkALock = new System.Windows.Forms.CheckBox();
			this.chkAMute = new System.Windows.Forms.CheckBox();
			this.btnAudio = new System.Windows.Forms.Button();
			this.groupBox25 = new System.Windows.Forms.GroupBox();
			this.cmbPixelAspect = new System.Windows.Forms.ComboBox();
			this.chkPA = new System.Windows.Forms.CheckBox();
			this.cmbFieldOrder = new System.Windows.Forms.ComboBox();
			this.chkFieldOrder = new System.Windows.Forms.CheckBox();
			this.cmbResample = new System.Windows.Forms.ComboBox();
			this.chkVResample = new System.Windows.Forms.CheckBox();
			this.cmbAlpha = new System.Windows.Forms.ComboBox();
			this.chkAlpha = new System.Windows.Forms.CheckBox();
			this.picVProp = new System.Windows.Forms.PictureBox();
			this.chkUSRate = new System.Windows.Forms.CheckBox();
			this.chkPBRate = new System.Windows.Forms.CheckBox();
			this.numVUnderSample = new System.Windows.Forms.NumericUpDown();
			this.numVpbRate = new System.Windows.Forms.NumericUpDown();
			this.chkVInterlace = new System.Windows.Forms.CheckBox();
			this.chkVAspect = new System.Windows.Forms.CheckBox();
			this.chkVLoop = new System.Windows.Forms.CheckBox();
			this.chkVLock = new System.Windows.Forms.CheckBox();
			this.chkVMute = new System.Windows.Forms.CheckBox();
			this.btnVideo = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox26.SuspendLayout();
			this.groupBox25.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numVUnderSample)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numVpbRate)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox26
			// 
			this.groupBox26.Controls.Add(this.picAProp);
			this.groupBox26.Controls.Add(this.chkANormal);
			this.groupBox26.Controls.Add(this.chkAInvert);
			this.groupBox26.Controls.Add(this.chkALoop);
			this.groupBox26.Controls.Add(this.chkALock);
			this.groupBox26.Controls.Add(this.chkAMute);
			this.groupBox26.Controls.Add(this.btnAudio);
			this.groupBox26.Location = new System.Drawing.Point(424, 0);
			this.groupBox26.Name = "groupBox26";
			this.groupBox26.Size = new System.Drawing.Size(414, 416);
			this.groupBox26.TabIndex = 2;
			this.groupBox26.TabStop = false;
			// 
			// picAProp
			// 
			this.picAProp.Location = new System.Drawing.Point(168, 384);
			this.picAProp.Name = "picAProp";
			this.picAProp.Size = new System.Drawing.Size(16, 16);
			this.picAProp.TabIndex = 10;
			this.picAProp.TabStop = false;
			// 
			// chkANormal
			// 
			this.chkANormal.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkANormal.Location = new System.Drawing.Point(24, 120);
			this.chkANormal.Name = "chkANormal";
			this.chkANormal.Size = new System.Drawing.Size(144, 16);
			this.chkANormal.TabIndex = 5;
			this.chkANormal.Text = "Normalize";
			this.toolTip1.SetToolTip(this.chkANormal, "Normalize all selected audio events.");
			// 
			// chkAInvert
			// 
			this.chkAInvert.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkAInvert.Location = new System.Drawing.Point(24, 96);
			this.chkAInvert.Name = "chkAInvert";
			this.chkAInvert.Size = new System.Drawing.Size(144, 16);
			this.chkAInvert.TabIndex = 4;
			this.chkAInvert.Text = "Invert Phase";
			this.toolTip1.SetToolTip(this.chkAInvert, "Invert the Phase for all selected audio events.");
			// 
			// chkALoop
			// 
			this.chkALoop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkALoop.Location = new System.Drawing.Point(24, 72);
			this.chkALoop.Name = "chkALoop";
			this.chkALoop.Size = new System.Drawing.Size(144, 16);
			this.chkALoop.TabIndex = 3;
			this.chkALoop.Text = "Loop";
			this.toolTip1.SetToolTip(this.chkALoop, "Loop all selected audio events.");
			// 
			// chkALock
			// 
			this.chkALock.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkALock.Location = new System.Drawing.Point(24, 48);
			this.chkALock.Name = "chkALock";
			this.chkALock.Size = new System.Drawing.Size(144, 16);
			this.chkALock.TabIndex = 2;
			this.chkALock.Text = "Lock";
			this.toolTip1.SetToolTip(this.chkALock, "Lock all selected audio events.");
			// 
			// chkAMute
			// 
			this.chkAMute.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkAMute.Location = new System.Drawing.Point(24, 24);
			this.chkAMute.Name = "chkAMute";
			this.chkAMute.Size = new System.Drawing.Size(144, 16);
			this.chkAMute.TabIndex = 1;
			this.chkAMute.Text = "Mute";
			this.toolTip1.SetToolTip(this.chkAMute, "Mute all selected audio events.");
			// 
			// btnAudio
			// 
			this.btnAudio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAudio.Location = new System.Drawing.Point(8, 376);
			this.btnAudio.Name = "btnAudio";
			this.btnAudio.Size = new System.Drawing.Size(152, 32);
			this.btnAudio.TabIndex = 6;
			this.btnAudio.Text = "Set Audio Properties";
			this.toolTip1.SetToolTip(this.btnAudio, "Set the properties for all selected audio events");
			this.btnAudio.Click += new System.EventHandler(this.btnAudio_Click);
			// 
			// groupBox25
			// 
			this.groupBox25.Controls.Add(this.cmbPixelAspect);
			this.groupBox25.Controls.Add(this.chkPA);
			this.groupBox25.Controls.Add(this.cmbFieldOrder);
			this.groupBox25.Controls.Add(this.chkFieldOrder);
			this.groupBox25.Controls.Add(this.cmbResample);
			this.groupBox25.Controls.Add(this.chkVResample);
			this.groupBox25.Controls.Add(this.cmbAlpha);
			this.groupBox25.Controls.Add(this.chkAlpha);
			this.groupBox25.Controls.Add(this.picVProp);
			this.groupBox25.Controls.Add(this.chkUSRate);
			this.groupBox25.Controls.Add(this.chkPBRate);
			this.groupBox25.Controls.Add(this.numVUnderSample);
			this.groupBox25.Controls.Add(this.numVpbRate);
			this.groupBox25.Controls.Add(this.chkVInterlace);
			this.groupBox25.Controls.Add(this.chkVAspect);
			this.groupBox25.Controls.Add(this.chkVLoop);
			this.groupBox25.Controls.Add(this.chkVLock);
			this.groupBox25.Controls.Add(this.chkVMute);
			this.groupBox25.Controls.Add(this.btnVideo);
			this.groupBox25.Location = new System.Drawing.Point(4, 0);
			this.groupBox25.Name = "groupBox25";
			this.groupBox25.Size = new System.Drawing.Size(414, 416);
			this.groupBox25.TabIndex = 1;
			this.groupBox25.TabStop = false;
			// 
			// cmbPixelAspect
			// 
			this.cmbPixelAspect.Items.AddRange(new object[] {
															"1.0000",
															"0.9091",
															"1.2121",
															"1.0926",
															"1.4568",
															"0.9132",
															"1.0921",
															"1.3333"});
			this.cmbPixelAspect.Location = new System.Drawing.Point(184, 328);
			this.cmbPixelAspect.Name = "cmbPixelAspect";
			this.cmbPixelAspect.Size = new System.Drawing.Size(192, 21);
			this.cmbPixelAspect.TabIndex = 17;
			// 
			// chkPA
			// 
			this.chkPA.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkPA.Location = new System.Drawing.Point(24, 328);
			this.chkPA.Name = "chkPA";
			this.chkPA.Size = new System.Drawing.Size(136, 16);
			this.chkPA.TabIndex = 16;
			this.chkPA.Text = "Pixel Aspect Ratio";
			// 
			// cmbFieldOrder
			// 
			this.cmbFieldOrder.Items.AddRange(new object[] {
															   "Lower Field First",
															   "Upper Field First",
															   "Progressive Scan",
															   "Unknown"});
			this.cmbFieldOrder.Location = new System.Drawing.Point(184, 292);
			this.cmbFieldOrder.Name = "cmbFieldOrder";
			this.cmbFieldOrder.Size = new System.Drawing.Size(192, 21);
			this.cmbFieldOrder.TabIndex = 15;
			// 
			// chkFieldOrder
			// 
			this.chkFieldOrder.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkFieldOrder.Location = new System.Drawing.Point(24, 296);
			this.chkFieldOrder.Name = "chkFieldOrder";
			this.chkFieldOrder.Size = new System.Drawing.Size(136, 16);
			this.chkFieldOrder.TabIndex = 14;
			this.chkFieldOrder.Text = "Field Order";
			// 
			// cmbResample
			// 
			this.cmbResample.Items.AddRange(new object[] {
															 "Smart Resample",
															 "Force Resample",
															 "Disable Resample"});
			this.cmbResample.Location = new System.Drawing.Point(184, 260);
			this.cmbResample.Name = "cmbResample";
			this.cmbResample.Size = new System.Drawing.Size(192, 21);
			this.cmbResample.TabIndex = 13;
			// 
			// chkVResample
			// 
			this.chkVResample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVResample.Location = new System.Drawing.Point(24, 264);
			this.chkVResample.Name = "chkVResample";
			this.chkVResample.Size = new System.Drawing.Size(144, 16);
			this.chkVResample.TabIndex = 12;
			this.chkVResample.Text = "Set Resample Mode";
			// 
			// cmbAlpha
			// 
			this.cmbAlpha.Items.AddRange(new object[] {
														  "None",
														  "Straight",
														  "Premultiplied",
														  "Premultiplied Dirty"});
			this.cmbAlpha.Location = new System.Drawing.Point(184, 228);
			this.cmbAlpha.Name = "cmbAlpha";
			this.cmbAlpha.Size = new System.Drawing.Size(192, 21);
			this.cmbAlpha.TabIndex = 11;
			this.toolTip1.SetToolTip(this.cmbAlpha, "Specify the new Alpha Channel type");
			// 
			// chkAlpha
			// 
			this.chkAlpha.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkAlpha.Location = new System.Drawing.Point(24, 232);
			this.chkAlpha.Name = "chkAlpha";
			this.chkAlpha.Size = new System.Drawing.Size(144, 16);
			this.chkAlpha.TabIndex = 10;
			this.chkAlpha.Text = "Set Alpha Channel";
			this.toolTip1.SetToolTip(this.chkAlpha, "Set the Alpha Channel if checked");
			// 
			// picVProp
			// 
			this.picVProp.Location = new System.Drawing.Point(168, 384);
			this.picVProp.Name = "picVProp";
			this.picVProp.Size = new System.Drawing.Size(16, 16);
			this.picVProp.TabIndex = 22;
			this.picVProp.TabStop = false;
			// 
			// chkUSRate
			// 
			this.chkUSRate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkUSRate.Location = new System.Drawing.Point(24, 200);
			this.chkUSRate.Name = "chkUSRate";
			this.chkUSRate.Size = new System.Drawing.Size(144, 16);
			this.chkUSRate.TabIndex = 8;
			this.chkUSRate.Text = "Set Undersample Rate";
			this.toolTip1.SetToolTip(this.chkUSRate, "Set the Undersample Rate if checked.");
			// 
			// chkPBRate
			// 
			this.chkPBRate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkPBRate.Location = new System.Drawing.Point(24, 176);
			this.chkPBRate.Name = "chkPBRate";
			this.chkPBRate.Size = new System.Drawing.Size(144, 16);
			this.chkPBRate.TabIndex = 6;
			this.chkPBRate.Text = "Set Playback Rate";
			this.toolTip1.SetToolTip(this.chkPBRate, "Set the Playback rate if checked.");
			// 
			// numVUnderSample
			// 
			this.numVUnderSample.DecimalPlaces = 2;
			this.numVUnderSample.Increment = new decimal(new int[] {
																	   25,
																	   0,
																	   0,
																	   131072});
			this.numVUnderSample.Location = new System.Drawing.Point(184, 200);
			this.numVUnderSample.Maximum = new decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.numVUnderSample.Minimum = new decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 65536});
			this.numVUnderSample.Name = "numVUnderSample";
			this.numVUnderSample.Size = new System.Drawing.Size(88, 20);
			this.numVUnderSample.TabIndex = 9;
			this.numVUnderSample.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.numVUnderSample, "Specify the new Undersample Rate.");
			this.numVUnderSample.Value = new decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// numVpbRate
			// 
			this.numVpbRate.DecimalPlaces = 2;
			this.numVpbRate.Increment = new decimal(new int[] {
																  25,
																  0,
																  0,
																  131072});
			this.numVpbRate.Location = new System.Drawing.Point(184, 176);
			this.numVpbRate.Maximum = new decimal(new int[] {
																4,
																0,
																0,
																0});
			this.numVpbRate.Minimum = new decimal(new int[] {
																25,
																0,
																0,
																131072});
			this.numVpbRate.Name = "numVpbRate";
			this.numVpbRate.Size = new System.Drawing.Size(88, 20);
			this.numVpbRate.TabIndex = 7;
			this.numVpbRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.numVpbRate, "Specify the new playback rate.");
			this.numVpbRate.Value = new decimal(new int[] {
															  1,
															  0,
															  0,
															  0});
			// 
			// chkVInterlace
			// 
			this.chkVInterlace.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVInterlace.Location = new System.Drawing.Point(24, 120);
			this.chkVInterlace.Name = "chkVInterlace";
			this.chkVInterlace.Size = new System.Drawing.Size(152, 16);
			this.chkVInterlace.TabIndex = 5;
			this.chkVInterlace.Text = "Reduce Interlace Flicker";
			this.toolTip1.SetToolTip(this.chkVInterlace, "Set Reduce Interlace Flicker for all selected video events.");
			// 
			// chkVAspect
			// 
			this.chkVAspect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVAspect.Location = new System.Drawing.Point(24, 96);
			this.chkVAspect.Name = "chkVAspect";
			this.chkVAspect.Size = new System.Drawing.Size(144, 16);
			this.chkVAspect.TabIndex = 4;
			this.chkVAspect.Text = "Maintain Aspect Ratio";
			this.toolTip1.SetToolTip(this.chkVAspect, "Set Maintain Aspect Ration for all selected video events.");
			// 
			// chkVLoop
			// 
			this.chkVLoop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVLoop.Location = new System.Drawing.Point(24, 72);
			this.chkVLoop.Name = "chkVLoop";
			this.chkVLoop.Size = new System.Drawing.Size(144, 16);
			this.chkVLoop.TabIndex = 3;
			this.chkVLoop.Text = "Loop";
			this.toolTip1.SetToolTip(this.chkVLoop, "Loop all selected video events.");
			// 
			// chkVLock
			// 
			this.chkVLock.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVLock.Location = new System.Drawing.Point(24, 48);
			this.chkVLock.Name = "chkVLock";
			this.chkVLock.Size = new System.Drawing.Size(144, 16);
			this.chkVLock.TabIndex = 2;
			this.chkVLock.Text = "Lock";
			this.toolTip1.SetToolTip(this.chkVLock, "Lock all selected video events.");
			// 
			// chkVMute
			// 
			this.chkVMute.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkVMute.Location = new System.Drawing.Point(24, 24);
			this.chkVMute.Name = "chkVMute";
			this.chkVMute.Size = new System.Drawing.Size(144, 16);
			this.chkVMute.TabIndex = 1;
			this.chkVMute.Text = "Mute";
			this.toolTip1.SetToolTip(this.chkVMute, "Mute all selected video events.");
			// 
			// btnVideo
			// 
			this.btnVideo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnVideo.Location = new System.Drawing.Point(8, 376);
			this.btnVideo.Name = "btnVideo";
			this.btnVideo.Size = new System.Drawing.Size(152, 32);
			this.btnVideo.TabIndex = 18;
			this.btnVideo.Text = "Set Video Properties";
			this.toolTip1.SetToolTip(this.btnVideo, "Set the properties for all selected video events");
			this.btnVideo.Click += new System.EventHandler(this.btnVideo_Click);
			// 
			// PropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(840, 548);
			this.Controls.Add(this.groupBox26);
			this.Controls.Add(this.groupBox25);
			this.DockPadding.Bottom = 3;
			this.DockPadding.Top = 3;
			this.Name = "PropertiesForm";
			this.Text = "Properties";
			this.groupBox26.ResumeLayout(false);
			this.groupBox25.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numVUnderSample)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numVpbRate)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

#endregion
		#region
		/// <summary>
		/// Raised by the parent, so the panel follows its tooltip setting while open.
		/// </summary>
		private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
		{
			if(excalibur != null)
				toolTip1.Active = excalibur.ShowTooltips;
		}
		private void btnVideo_Click(object sender, System.EventArgs e)
		{
			Properties prop = new Properties(VegasInfo.Vegas);

			// Alpha, resample and field order are passed as combo indexes, but pixel aspect is
			// passed as its displayed text, e.g. "1.2121".
			prop.SetVideo(chkVMute.Checked, chkVLock.Checked, chkVLoop.Checked, chkVAspect.Checked, chkVInterlace.Checked, chkPBRate.Checked, numVpbRate.Text, chkUSRate.Checked, numVUnderSample.Text, chkAlpha.Checked, cmbAlpha.SelectedIndex, chkVResample.Checked, cmbResample.SelectedIndex, chkFieldOrder.Checked, cmbFieldOrder.SelectedIndex, chkPA.Checked, cmbPixelAspect.Text);

			CloseParent = true;
			Close();
		}
		private void btnAudio_Click(object sender, System.EventArgs e)
		{
			Properties prop = new Properties(VegasInfo.Vegas);

			// Only the five audio checkboxes are used; the video controls have no effect here.
			prop.SetAudio(chkAMute.Checked, chkALock.Checked, chkALoop.Checked, chkAInvert.Checked, chkANormal.Checked);
			
			CloseParent = true;
			Close();
		}
		#endregion
		#endregion
	}
	#endregion
}
