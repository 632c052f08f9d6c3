/*
 * A dockable Windows Forms panel that gathers options for six timeline operations and hands them
 * to a Timeline object built on the current Vegas instance: select events, extract good clips,
 * delete markers, markers/regions, gap/overlap and four envelope points. OnStart first checks
 * registration through Common.creg and restores saved option values from ConfigInfo. If entry
 * arguments name a task, it runs that operation at once without showing the panel; otherwise it
 * loads the icons. Each action button runs its operation, sets CloseParent and closes the form.
 * OnClosing then saves the options if the parent asks, closes the parent and detaches the tooltip
 * handler, while CheckedChanged handlers keep conflicting options apart.
 */
namespace Excalibur.Timeline
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Sony.Vegas;
	using QuanoDor.Controls.EntryPoint;
	
	public class TimelineForm : DockableEntryPointForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox MarkerIntBox;
		private System.Windows.Forms.CheckBox chkMarkRenum;
		private System.Windows.Forms.CheckBox chkIgnoreCommand;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkDoDissolve;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox GWDefaultDissolveBox;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lblPBRate;
		private System.Windows.Forms.CheckBox chkDG;
		private System.Windows.Forms.GroupBox groupBox20;
		private System.Windows.Forms.GroupBox groupBox18;
		private System.Windows.Forms.CheckBox chkMarkEvents;
		private System.Windows.Forms.CheckBox chkEGCKeepOrg;
		private System.Windows.Forms.CheckBox chkdmReg;
		private System.Windows.Forms.CheckBox chkEGCDelMarks;
		private System.Windows.Forms.TextBox txtEGCGapLen;
		private System.Windows.Forms.NumericUpDown numPBRate;
		private System.Windows.Forms.CheckBox chkEGCDeGap;
		private System.Windows.Forms.GroupBox groupBox23;
		private System.Windows.Forms.CheckBox chkSPC;
		private System.Windows.Forms.CheckBox chkdmCD;
		private System.Windows.Forms.Button btnFourPts;
		private System.Windows.Forms.Button btnMarkerWiz;
		private System.Windows.Forms.CheckBox chkAAC;
		private System.Windows.Forms.Button btnDelMark;
		private System.Windows.Forms.Button btnGapWiz;
		private System.Windows.Forms.CheckBox chkMO;
		private System.Windows.Forms.GroupBox grpSelEvents;
		private System.Windows.Forms.CheckBox chkGapSel;
		private System.Windows.Forms.CheckBox chkIUC;
		private System.Windows.Forms.CheckBox chkEGCPBRate;
		private System.Windows.Forms.Button btnEGC;
		private System.Windows.Forms.CheckBox chkSTR;
		private System.Windows.Forms.CheckBox chkdmAAC;
		private System.Windows.Forms.CheckBox chkSEL;
		private System.Windows.Forms.Button btnSelEvents;
		private System.Windows.Forms.TextBox txtFPDist;
		private System.Windows.Forms.Label lblGapLen;
		private System.Windows.Forms.CheckBox chkdmMrk;
		private System.Windows.Forms.CheckBox chkEGCMC;
		private System.Windows.Forms.CheckBox chkdmCMrk;
		private System.Windows.Forms.CheckBox chkABC;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox chkdmSel;
		private System.Windows.Forms.CheckBox chkdmABC;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.CheckBox chkEGCCursor;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.PictureBox picSelectEvents;
		private System.Windows.Forms.PictureBox picGap;
		private System.Windows.Forms.PictureBox picEGC;
		private System.Windows.Forms.PictureBox picMarker;
		private System.Windows.Forms.PictureBox picDeleteMarkers;
		private System.Windows.Forms.PictureBox picFourPoints;
		private System.Windows.Forms.CheckBox chkMarkCursor;
		private System.Windows.Forms.CheckBox chkDMAll;
		private System.Windows.Forms.CheckBox chkDMAllTypes;
		private System.Windows.Forms.CheckBox chkRegions;
		private System.Windows.Forms.CheckBox chkTake;
		private System.Windows.Forms.CheckBox chkSplit;
		private System.Windows.Forms.CheckBox chkVolume;
		private System.Windows.Forms.CheckBox chkVelocity;
		private System.Windows.Forms.CheckBox chkComposite;
		private System.Windows.Forms.CheckBox chkTrk;
		private System.Windows.Forms.CheckBox chkSelTrack;
		private System.Windows.Forms.CheckBox chkSelArea;
		private System.Windows.Forms.CheckBox chkCD;
		private System.Windows.Forms.CheckBox chkMFill;
		private System.Windows.Forms.TextBox txtMFill;
		private System.Windows.Forms.CheckBox chkComment;
		private System.Windows.Forms.CheckBox chkEGCSubClip;
		
		/// <summary>
		/// Built in OnStart from SettingsManager. It supplies the initial control values and
		/// receives them back in OnClosing, where Update persists them.
		/// </summary>
		private ConfigInfo configInfo;
		/// <summary>
		/// The parent cast to Excalibur, or null. Its ShowTooltipsChanged event is subscribed only
		/// when start was not cancelled and unsubscribed in OnClosing.
		/// </summary>
		private Excalibur excalibur;
		/// <summary>
		/// Set only by the action handlers. Finishing an operation therefore also closes the parent
		/// window, while closing the panel any other way leaves the parent open.
		/// </summary>
		private bool CloseParent = false;
		
		public TimelineForm()
		{
			InitializeComponent();
		}
		
		protected override void OnStart(EntryPointArgs e)
		{
			// Created before the registration check, so it exists on every later path, including a
			// cancelled start.
			configInfo = new ConfigInfo(SettingsManager);
			
			Common tmpCommon = new Common(QuanoDor.VUExcal.VegasInfo.Vegas);
			// When creg returns false the start is cancelled. The controls keep their designer
			// defaults, no icons load and no tooltip handler is attached.
			bool retVal = tmpCommon.creg();
			if (!retVal)
			{
				e.Cancel = true;
			}
			else
			{
				chkABC.Checked = configInfo.chkABC;
				chkSEL.Checked = configInfo.chkSEL;
				chkAAC.Checked = configInfo.chkAAC;
				chkSTR.Checked = configInfo.chkSTR;
				chkIUC.Checked = configInfo.chkIUC;
				chkSPC.Checked = configInfo.chkSPC;
				chkEGCKeepOrg.Checked = configInfo.chkEGCKeepOrg;
				chkEGCDelMarks.Checked = configInfo.chkEGCDelMarks;
				chkEGCMC.Checked = configInfo.chkEGCMC;
				chkEGCDeGap.Checked = configInfo.chkEGCDeGap;
				chkEGCCursor.Checked = configInfo.chkEGCCursor;
				txtEGCGapLen.Text = configInfo.txtEGCGapLen;
				chkEGCSubClip.Checked = configInfo.chkEGCSubClip;
				chkEGCPBRate.Checked = configInfo.chkEGCPBRate;
				numPBRate.Text = configInfo.numPBRate;
				chkdmABC.Checked = configInfo.chkdmABC;
				chkdmSel.Checked = configInfo.chkdmSel;
				chkdmAAC.Checked = configInfo.chkdmAAC;
				chkdmMrk.Checked = configInfo.chkdmMrk;
				chkdmCMrk.Checked = configInfo.chkdmCMrk;
				chkdmReg.Checked = configInfo.chkdmReg;
				chkdmCD.Checked = configInfo.chkdmCD;
				chkMarkEvents.Checked = configInfo.chkMarkEvents;
				chkMarkCursor.Checked = configInfo.chkMarkCursor;
				chkMarkRenum.Checked = configInfo.chkMarkRenum;
				MarkerIntBox.Text = configInfo.MarkerIntBox;
				chkRegions.Checked = configInfo.chkRegions;
				chkCD.Checked = configInfo.chkCD;
				chkTake.Checked = configInfo.chkTake;
				chkSplit.Checked = configInfo.chkSplit;
				chkSelArea.Checked = configInfo.chkSelArea;
				chkMFill.Checked = configInfo.chkMFill;
				txtMFill.Text = configInfo.txtMFill;
				chkComment.Checked = configInfo.chkComment;
				chkDG.Checked = configInfo.chkDG;
				chkDoDissolve.Checked = configInfo.chkDoDissolve;
				chkMO.Checked = configInfo.chkMO;
				GWDefaultDissolveBox.Text = configInfo.GWDefaultDissolveBox;
				chkGapSel.Checked = configInfo.chkGapSel;
				chkIgnoreCommand.Checked = configInfo.chkIgnoreCommand;
				chkVolume.Checked = configInfo.chkVolume;
				chkVelocity.Checked = configInfo.chkVelocity;
				chkComposite.Checked = configInfo.chkComposite;
				txtFPDist.Text = configInfo.txtFPDist;
				chkTrk.Checked = configInfo.chkTrk;
				chkSelTrack.Checked = configInfo.chkSelTrack;
				
				// The restore above must come first, because a task started from entry arguments
				// reads the control states just as a button click would. After dispatch the start
				// is cancelled, so the panel is never shown. An unrecognised code runs nothing but
				// still cancels.
				if (e.EntryArgs != null)
				{
					// Assumes EntryArgs is an object array whose first element is a string. Any
					// other shape makes this cast throw.
					string taskToDo = (string)((object[])e.EntryArgs)[0];

					switch (taskToDo)
					{
						case "SE":
							BtnSelEventsClick(this, EventArgs.Empty);
							break;
						case "EGC":
							BtnEGCClick(this, EventArgs.Empty);
							break;
						case "DM":
							BtnDelMarkClick(this, EventArgs.Empty);
							break;
						case "Marks":
							BtnMarkerWizClick(this, EventArgs.Empty);
							break;
						case "Gap":
							BtnGapWizClick(this, EventArgs.Empty);
							break;
						case "4PT":
							BtnFourPtsClick(this, EventArgs.Empty);
							break;
					}

					e.Cancel = true;
					return;
				}
				
				// Icons are read from Ind/Timeline beside the script file. The Bitmap constructor
				// throws if a file is missing, which aborts OnStart before the tooltip hookup and
				// base.OnStart.
				picDeleteMarkers.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/DeleteMarkers.js.png"));
				picEGC.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/ExtractGoodClips.js.png"));
				picFourPoints.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/FourPoints.js.png"));
				picGap.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/Gap.js.png"));
				picMarker.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/Marker.js.png"));
				picSelectEvents.Image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile), @"Ind/Timeline/SelectEvents.js.png"));
			}

			// If the parent is not an Excalibur, or the start was cancelled, no handler is
			// attached and toolTip1 keeps its default Active state.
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
			// Applied after the base load so it works on the fully created tooltip control.
			QuanoDor.Controls.Win32.Win32Api.WordWrapTooltip(toolTip1);
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			// Options are written back only when the parent is an Excalibur with SaveDefaults on.
			// chkDMAll and chkDMAllTypes are not among them, so they always start unchecked.
			Excalibur parent = EntryPointParent as Excalibur;
			if (parent != null)
			{
				if (parent.SaveDefaults)
				{
					configInfo.chkABC = chkABC.Checked;
					configInfo.chkSEL = chkSEL.Checked;
					configInfo.chkAAC = chkAAC.Checked;
					configInfo.chkSTR = chkSTR.Checked;
					configInfo.chkIUC = chkIUC.Checked;
					configInfo.chkSPC = chkSPC.Checked;
					configInfo.chkEGCKeepOrg = chkEGCKeepOrg.Checked;
					configInfo.chkEGCDelMarks = chkEGCDelMarks.Checked;
					configInfo.chkEGCMC = chkEGCMC.Checked;
					configInfo.chkEGCDeGap = chkEGCDeGap.Checked;
					configInfo.chkEGCCursor = chkEGCCursor.Checked;
					configInfo.txtEGCGapLen = txtEGCGapLen.Text;
					configInfo.chkEGCSubClip = chkEGCSubClip.Checked;
					configInfo.chkEGCPBRate = chkEGCPBRate.Checked;
					configInfo.numPBRate = numPBRate.Text;
					configInfo.chkdmABC = chkdmABC.Checked;
					configInfo.chkdmSel = chkdmSel.Checked;
					configInfo.chkdmAAC = chkdmAAC.Checked;
					configInfo.chkdmMrk = chkdmMrk.Checked;
					configInfo.chkdmCMrk = chkdmCMrk.Checked;
					configInfo.chkdmReg = chkdmReg.Checked;
					configInfo.chkdmCD = chkdmCD.Checked;
					configInfo.chkMarkEvents = chkMarkEvents.Checked;
					configInfo.chkMarkCursor = chkMarkCursor.Checked;
					configInfo.chkMarkRenum = chkMarkRenum.Checked;
					configInfo.MarkerIntBox = MarkerIntBox.Text;
					configInfo.chkRegions = chkRegions.Checked;
					configInfo.chkCD = chkCD.Checked;
					configInfo.chkTake = chkTake.Checked;
					configInfo.chkSplit = chkSplit.Checked;
					configInfo.chkSelArea = chkSelArea.Checked;
					configInfo.chkMFill = chkMFill.Checked;
					configInfo.txtMFill = txtMFill.Text;
					configInfo.chkComment = chkComment.Checked;
					configInfo.chkDG = chkDG.Checked;
					configInfo.chkDoDissolve = chkDoDissolve.Checked;
					configInfo.chkMO = chkMO.Checked;
					configInfo.GWDefaultDissolveBox = GWDefaultDissolveBox.Text;
					configInfo.chkGapSel = chkGapSel.Checked;
					configInfo.chkIgnoreCommand = chkIgnoreCommand.Checked;
					configInfo.chkVolume = chkVolume.Checked;
					configInfo.chkVelocity = chkVelocity.Checked;
					configInfo.chkComposite = chkComposite.Checked;
					configInfo.txtFPDist = txtFPDist.Text;
					configInfo.chkTrk = chkTrk.Checked;
					configInfo.chkSelTrack = chkSelTrack.Checked;
					configInfo.Update();
				}
			}
			
			// Closes the parent only after an action handler ran. Saving happens first so the
			// values are stored before the parent goes away.
			if (EntryPointParent is Excalibur && CloseParent)
			{
				((Excalibur)EntryPointParent).Close();
			}
			// Detaching keeps the parent's event from holding this closed form and updating its
			// tooltip.
			if (excalibur != null)
			{
				excalibur.ShowTooltipsChanged -= Excalibur_ShowTooltipsChanged;
			}
			base.OnClosing(e);
		}

		/// <summary>
		/// Designer-built layout with six group boxes stacked vertically. numPBRate uses
		/// Decimal(int[]) values whose last element carries the scale: {25,0,0,131072} has scale 2,
		/// giving 0.25. So the rate runs from 0.25 to 4 in steps of 0.25 and starts at 1.
		/// txtEGCGapLen starts at 00:00:00:00 and txtMFill at 10.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			chkEGCSubClip = new System.Windows.Forms.CheckBox();
			label35 = new System.Windows.Forms.Label();
			label32 = new System.Windows.Forms.Label();
			chkEGCCursor = new System.Windows.Forms.CheckBox();
			label30 = new System.Windows.Forms.Label();
			chkdmABC = new System.Windows.Forms.CheckBox();
			chkdmSel = new System.Windows.Forms.CheckBox();
			groupBox3 = new System.Windows.Forms.GroupBox();
			chkDMAllTypes = new System.Windows.Forms.CheckBox();
			chkDMAll = new System.Windows.Forms.CheckBox();
			picDeleteMarkers = new System.Windows.Forms.PictureBox();
			chkdmCD = new System.Windows.Forms.CheckBox();
			chkdmReg = new System.Windows.Forms.CheckBox();
			chkdmCMrk = new System.Windows.Forms.CheckBox();
			chkdmMrk = new System.Windows.Forms.CheckBox();
			chkdmAAC = new System.Windows.Forms.CheckBox();
			btnDelMark = new System.Windows.Forms.Button();
			groupBox4 = new System.Windows.Forms.GroupBox();
			chkABC = new System.Windows.Forms.CheckBox();
			chkEGCMC = new System.Windows.Forms.CheckBox();
			lblGapLen = new System.Windows.Forms.Label();
			txtFPDist = new System.Windows.Forms.TextBox();
			btnSelEvents = new System.Windows.Forms.Button();
			chkSEL = new System.Windows.Forms.CheckBox();
			chkSTR = new System.Windows.Forms.CheckBox();
			btnEGC = new System.Windows.Forms.Button();
			chkEGCPBRate = new System.Windows.Forms.CheckBox();
			chkIUC = new System.Windows.Forms.CheckBox();
			chkGapSel = new System.Windows.Forms.CheckBox();
			grpSelEvents = new System.Windows.Forms.GroupBox();
			picSelectEvents = new System.Windows.Forms.PictureBox();
			chkSPC = new System.Windows.Forms.CheckBox();
			chkAAC = new System.Windows.Forms.CheckBox();
			groupBox1 = new System.Windows.Forms.GroupBox();
			chkMO = new System.Windows.Forms.CheckBox();
			btnGapWiz = new System.Windows.Forms.Button();
			btnMarkerWiz = new System.Windows.Forms.Button();
			btnFourPts = new System.Windows.Forms.Button();
			groupBox23 = new System.Windows.Forms.GroupBox();
			chkSelTrack = new System.Windows.Forms.CheckBox();
			chkTrk = new System.Windows.Forms.CheckBox();
			chkComposite = new System.Windows.Forms.CheckBox();
			chkVelocity = new System.Windows.Forms.CheckBox();
			chkVolume = new System.Windows.Forms.CheckBox();
			picFourPoints = new System.Windows.Forms.PictureBox();
			chkEGCDeGap = new System.Windows.Forms.CheckBox();
			numPBRate = new System.Windows.Forms.NumericUpDown();
			txtEGCGapLen = new System.Windows.Forms.TextBox();
			chkEGCDelMarks = new System.Windows.Forms.CheckBox();
			chkEGCKeepOrg = new System.Windows.Forms.CheckBox();
			chkMarkEvents = new System.Windows.Forms.CheckBox();
			groupBox18 = new System.Windows.Forms.GroupBox();
			picGap = new System.Windows.Forms.PictureBox();
			chkIgnoreCommand = new System.Windows.Forms.CheckBox();
			GWDefaultDissolveBox = new System.Windows.Forms.TextBox();
			chkDoDissolve = new System.Windows.Forms.CheckBox();
			chkDG = new System.Windows.Forms.CheckBox();
			groupBox20 = new System.Windows.Forms.GroupBox();
			txtMFill = new System.Windows.Forms.TextBox();
			chkMFill = new System.Windows.Forms.CheckBox();
			chkCD = new System.Windows.Forms.CheckBox();
			chkSelArea = new System.Windows.Forms.CheckBox();
			chkSplit = new System.Windows.Forms.CheckBox();
			chkTake = new System.Windows.Forms.CheckBox();
			chkRegions = new System.Windows.Forms.CheckBox();
			chkMarkCursor = new System.Windows.Forms.CheckBox();
			picMarker = new System.Windows.Forms.PictureBox();
			chkMarkRenum = new System.Windows.Forms.CheckBox();
			MarkerIntBox = new System.Windows.Forms.TextBox();
			lblPBRate = new System.Windows.Forms.Label();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			groupBox2 = new System.Windows.Forms.GroupBox();
			picEGC = new System.Windows.Forms.PictureBox();
			chkComment = new System.Windows.Forms.CheckBox();
			groupBox3.SuspendLayout();
			grpSelEvents.SuspendLayout();
			groupBox23.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numPBRate)).BeginInit();
			groupBox18.SuspendLayout();
			groupBox20.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			chkEGCSubClip.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCSubClip.Location = new System.Drawing.Point(200, 64);
			chkEGCSubClip.Name = "chkEGCSubClip";
			chkEGCSubClip.Size = new System.Drawing.Size(184, 24);
			chkEGCSubClip.TabIndex = 3;
			chkEGCSubClip.Text = "Create Sub-clips";
			toolTip1.SetToolTip(chkEGCSubClip, "Create sub-clips instead ");
			label35.Location = new System.Drawing.Point(592, 16);
			label35.Name = "label35";
			label35.Size = new System.Drawing.Size(56, 16);
			label35.TabIndex = 3;
			label35.Text = "Distance";
			toolTip1.SetToolTip(label35, "Specify the distance between the two points on each end.");
			label32.Location = new System.Drawing.Point(200, 16);
			label32.Name = "label32";
			label32.Size = new System.Drawing.Size(96, 16);
			label32.TabIndex = 2;
			label32.Text = "Marker Interval";
			toolTip1.SetToolTip(label32, "Place markers on the timeline at a set interval. This could be useful when creating a DVD if you want a chapter point every 5 minutes, for example.)");
			chkEGCCursor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCCursor.Location = new System.Drawing.Point(400, 40);
			chkEGCCursor.Name = "chkEGCCursor";
			chkEGCCursor.Size = new System.Drawing.Size(184, 24);
			chkEGCCursor.TabIndex = 5;
			chkEGCCursor.Text = "Start 'Remove Gaps' at Cursor";
			toolTip1.SetToolTip(chkEGCCursor, "When removing gaps, start the first event at the cursor.");
			label30.Location = new System.Drawing.Point(400, 20);
			label30.Name = "label30";
			label30.Size = new System.Drawing.Size(56, 16);
			label30.TabIndex = 3;
			label30.Text = "Amount";
			toolTip1.SetToolTip(label30, "The amount of the overlap or gap (00:00:00:00 = cuts)");
			chkdmABC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmABC.Location = new System.Drawing.Point(336, 16);
			chkdmABC.Name = "chkdmABC";
			chkdmABC.Size = new System.Drawing.Size(136, 16);
			chkdmABC.TabIndex = 2;
			chkdmABC.Text = "All Before Cursor";
			toolTip1.SetToolTip(chkdmABC, "Remove all markers before the cursor on the timeline.");
			chkdmABC.CheckedChanged += new System.EventHandler(ChkdmABCCheckedChanged);
			chkdmSel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmSel.Location = new System.Drawing.Point(512, 16);
			chkdmSel.Name = "chkdmSel";
			chkdmSel.Size = new System.Drawing.Size(144, 16);
			chkdmSel.TabIndex = 3;
			chkdmSel.Text = "Selection Area Only";
			toolTip1.SetToolTip(chkdmSel, "Remove markers only in the current selection area.");
			chkdmSel.CheckedChanged += new System.EventHandler(ChkdmSelCheckedChanged);
			groupBox3.Controls.Add(chkDMAllTypes);
			groupBox3.Controls.Add(chkDMAll);
			groupBox3.Controls.Add(picDeleteMarkers);
			groupBox3.Controls.Add(chkdmCD);
			groupBox3.Controls.Add(chkdmReg);
			groupBox3.Controls.Add(chkdmCMrk);
			groupBox3.Controls.Add(chkdmMrk);
			groupBox3.Controls.Add(chkdmAAC);
			groupBox3.Controls.Add(chkdmSel);
			groupBox3.Controls.Add(chkdmABC);
			groupBox3.Controls.Add(btnDelMark);
			groupBox3.Controls.Add(groupBox4);
			groupBox3.Location = new System.Drawing.Point(4, 344);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new System.Drawing.Size(832, 64);
			groupBox3.TabIndex = 5;
			groupBox3.TabStop = false;
			chkDMAllTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkDMAllTypes.Location = new System.Drawing.Point(200, 40);
			chkDMAllTypes.Name = "chkDMAllTypes";
			chkDMAllTypes.Size = new System.Drawing.Size(120, 16);
			chkDMAllTypes.TabIndex = 5;
			chkDMAllTypes.Text = "All Marker Types";
			toolTip1.SetToolTip(chkDMAllTypes, "Delete all marker types");
			chkDMAllTypes.CheckedChanged += new System.EventHandler(chkDMAllTypes_CheckedChanged);
			chkDMAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkDMAll.Location = new System.Drawing.Point(200, 16);
			chkDMAll.Name = "chkDMAll";
			chkDMAll.Size = new System.Drawing.Size(120, 16);
			chkDMAll.TabIndex = 1;
			chkDMAll.Text = "All Markers";
			toolTip1.SetToolTip(chkDMAll, "Delete all markers");
			chkDMAll.CheckedChanged += new System.EventHandler(chkDMAll_CheckedChanged);
			picDeleteMarkers.Location = new System.Drawing.Point(168, 24);
			picDeleteMarkers.Name = "picDeleteMarkers";
			picDeleteMarkers.Size = new System.Drawing.Size(16, 16);
			picDeleteMarkers.TabIndex = 8;
			picDeleteMarkers.TabStop = false;
			chkdmCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmCD.Location = new System.Drawing.Point(688, 40);
			chkdmCD.Name = "chkdmCD";
			chkdmCD.Size = new System.Drawing.Size(112, 16);
			chkdmCD.TabIndex = 9;
			chkdmCD.Text = "CD Tracks";
			toolTip1.SetToolTip(chkdmCD, "Remove CD track indicators.");
			chkdmCD.CheckedChanged += new System.EventHandler(chkdmCD_CheckedChanged);
			chkdmReg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmReg.Location = new System.Drawing.Point(592, 40);
			chkdmReg.Name = "chkdmReg";
			chkdmReg.Size = new System.Drawing.Size(80, 16);
			chkdmReg.TabIndex = 8;
			chkdmReg.Text = "Regions";
			toolTip1.SetToolTip(chkdmReg, "Remove Regions.");
			chkdmReg.CheckedChanged += new System.EventHandler(chkdmReg_CheckedChanged);
			chkdmCMrk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmCMrk.Location = new System.Drawing.Point(456, 40);
			chkdmCMrk.Name = "chkdmCMrk";
			chkdmCMrk.Size = new System.Drawing.Size(128, 16);
			chkdmCMrk.TabIndex = 7;
			chkdmCMrk.Text = "Command Markers";
			toolTip1.SetToolTip(chkdmCMrk, "Remove Command Markers");
			chkdmCMrk.CheckedChanged += new System.EventHandler(chkdmCMrk_CheckedChanged);
			chkdmMrk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmMrk.Location = new System.Drawing.Point(336, 40);
			chkdmMrk.Name = "chkdmMrk";
			chkdmMrk.Size = new System.Drawing.Size(80, 16);
			chkdmMrk.TabIndex = 6;
			chkdmMrk.Text = "Markers";
			toolTip1.SetToolTip(chkdmMrk, "Remove standard markers.");
			chkdmMrk.CheckedChanged += new System.EventHandler(chkdmMrk_CheckedChanged);
			chkdmAAC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkdmAAC.Location = new System.Drawing.Point(688, 16);
			chkdmAAC.Name = "chkdmAAC";
			chkdmAAC.Size = new System.Drawing.Size(104, 16);
			chkdmAAC.TabIndex = 4;
			chkdmAAC.Text = "All After Cursor";
			toolTip1.SetToolTip(chkdmAAC, "Remove all markers after the cursor on the timeline.");
			chkdmAAC.CheckedChanged += new System.EventHandler(ChkdmAACCheckedChanged);
			btnDelMark.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnDelMark.Location = new System.Drawing.Point(8, 16);
			btnDelMark.Name = "btnDelMark";
			btnDelMark.Size = new System.Drawing.Size(152, 32);
			btnDelMark.TabIndex = 10;
			btnDelMark.Text = "Delete Markers";
			toolTip1.SetToolTip(btnDelMark, "Delete all markers of the specified type in the specified area.");
			btnDelMark.Click += new System.EventHandler(BtnDelMarkClick);
			groupBox4.Location = new System.Drawing.Point(0, 128);
			groupBox4.Name = "groupBox4";
			groupBox4.Size = new System.Drawing.Size(832, 8);
			groupBox4.TabIndex = 1;
			groupBox4.TabStop = false;
			groupBox4.Text = "groupBox1";
			chkABC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkABC.Location = new System.Drawing.Point(200, 16);
			chkABC.Name = "chkABC";
			chkABC.Size = new System.Drawing.Size(182, 24);
			chkABC.TabIndex = 1;
			chkABC.Text = "All Before Cursor";
			toolTip1.SetToolTip(chkABC, "Select all events that are before the cursor.");
			chkABC.CheckedChanged += new System.EventHandler(ChkABCCheckedChanged);
			chkEGCMC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCMC.Location = new System.Drawing.Point(616, 16);
			chkEGCMC.Name = "chkEGCMC";
			chkEGCMC.Size = new System.Drawing.Size(184, 24);
			chkEGCMC.TabIndex = 7;
			chkEGCMC.Text = "Use MC Markers ilo Regions";
			toolTip1.SetToolTip(chkEGCMC, "Use Markers/Command markers to indicate the good clips instead of regions.");
			lblGapLen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblGapLen.Location = new System.Drawing.Point(616, 40);
			lblGapLen.Name = "lblGapLen";
			lblGapLen.TabIndex = 8;
			lblGapLen.Text = "Overlap Length:";
			toolTip1.SetToolTip(lblGapLen, "Amount to overlap the clips when removing gaps.");
			txtFPDist.Location = new System.Drawing.Point(648, 16);
			txtFPDist.Name = "txtFPDist";
			txtFPDist.Size = new System.Drawing.Size(80, 20);
			txtFPDist.TabIndex = 4;
			txtFPDist.Text = "";
			toolTip1.SetToolTip(txtFPDist, "Specify the distance between the two points on each end.");
			btnSelEvents.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnSelEvents.Location = new System.Drawing.Point(8, 16);
			btnSelEvents.Name = "btnSelEvents";
			btnSelEvents.Size = new System.Drawing.Size(152, 32);
			btnSelEvents.TabIndex = 7;
			btnSelEvents.Text = "Select Events";
			toolTip1.SetToolTip(btnSelEvents, "Select specified events on the timeline.");
			btnSelEvents.Click += new System.EventHandler(BtnSelEventsClick);
			chkSEL.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSEL.Location = new System.Drawing.Point(400, 16);
			chkSEL.Name = "chkSEL";
			chkSEL.Size = new System.Drawing.Size(164, 24);
			chkSEL.TabIndex = 2;
			chkSEL.Text = "Selection Area Only";
			toolTip1.SetToolTip(chkSEL, "Select all events inside the current selection area.");
			chkSEL.CheckedChanged += new System.EventHandler(ChkSELCheckedChanged);
			chkSTR.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSTR.Location = new System.Drawing.Point(200, 40);
			chkSTR.Name = "chkSTR";
			chkSTR.Size = new System.Drawing.Size(182, 24);
			chkSTR.TabIndex = 4;
			chkSTR.Text = "Selected Tracks Only";
			toolTip1.SetToolTip(chkSTR, "Only select events on currently selected tracks.");
			btnEGC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnEGC.Location = new System.Drawing.Point(8, 16);
			btnEGC.Name = "btnEGC";
			btnEGC.Size = new System.Drawing.Size(152, 32);
			btnEGC.TabIndex = 10;
			btnEGC.Text = "Extract Good Clips";
			toolTip1.SetToolTip(btnEGC, "Extract the good clips and separate them from the full clip.");
			btnEGC.Click += new System.EventHandler(BtnEGCClick);
			chkEGCPBRate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCPBRate.Location = new System.Drawing.Point(400, 64);
			chkEGCPBRate.Name = "chkEGCPBRate";
			chkEGCPBRate.Size = new System.Drawing.Size(184, 24);
			chkEGCPBRate.TabIndex = 6;
			chkEGCPBRate.Text = "Set Playback Rate";
			toolTip1.SetToolTip(chkEGCPBRate, "Change the playback rate on all extracted events.");
			chkIUC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkIUC.Location = new System.Drawing.Point(400, 40);
			chkIUC.Name = "chkIUC";
			chkIUC.Size = new System.Drawing.Size(208, 24);
			chkIUC.TabIndex = 5;
			chkIUC.Text = "Include Events Under Cursor";
			toolTip1.SetToolTip(chkIUC, "Also select any events that happen to cross the current cursor position.");
			chkGapSel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkGapSel.Location = new System.Drawing.Point(400, 40);
			chkGapSel.Name = "chkGapSel";
			chkGapSel.Size = new System.Drawing.Size(192, 16);
			chkGapSel.TabIndex = 4;
			chkGapSel.Text = "Selected Events Only";
			toolTip1.SetToolTip(chkGapSel, "Only work on selected events. Otherwise, the entire track is processed.");
			chkGapSel.CheckedChanged += new System.EventHandler(ChkGapSelCheckedChanged);
			grpSelEvents.Controls.Add(picSelectEvents);
			grpSelEvents.Controls.Add(chkSPC);
			grpSelEvents.Controls.Add(chkIUC);
			grpSelEvents.Controls.Add(chkSTR);
			grpSelEvents.Controls.Add(chkAAC);
			grpSelEvents.Controls.Add(chkSEL);
			grpSelEvents.Controls.Add(chkABC);
			grpSelEvents.Controls.Add(btnSelEvents);
			grpSelEvents.Controls.Add(groupBox1);
			grpSelEvents.Location = new System.Drawing.Point(4, 0);
			grpSelEvents.Name = "grpSelEvents";
			grpSelEvents.Size = new System.Drawing.Size(832, 72);
			grpSelEvents.TabIndex = 1;
			grpSelEvents.TabStop = false;
			picSelectEvents.Location = new System.Drawing.Point(168, 24);
			picSelectEvents.Name = "picSelectEvents";
			picSelectEvents.Size = new System.Drawing.Size(16, 16);
			picSelectEvents.TabIndex = 7;
			picSelectEvents.TabStop = false;
			chkSPC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSPC.Location = new System.Drawing.Point(616, 40);
			chkSPC.Name = "chkSPC";
			chkSPC.Size = new System.Drawing.Size(164, 24);
			chkSPC.TabIndex = 6;
			chkSPC.Text = "Split at Cursor location";
			toolTip1.SetToolTip(chkSPC, "Split any events under the cursor at the cursor position.");
			chkAAC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkAAC.Location = new System.Drawing.Point(616, 16);
			chkAAC.Name = "chkAAC";
			chkAAC.Size = new System.Drawing.Size(164, 24);
			chkAAC.TabIndex = 3;
			chkAAC.Text = "All After Cursor";
			toolTip1.SetToolTip(chkAAC, "Select all events that are after the cursor.");
			chkAAC.CheckedChanged += new System.EventHandler(ChkAACCheckedChanged);
			groupBox1.Location = new System.Drawing.Point(0, 128);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(832, 8);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "groupBox1";
			chkMO.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkMO.Location = new System.Drawing.Point(616, 16);
			chkMO.Name = "chkMO";
			chkMO.Size = new System.Drawing.Size(176, 16);
			chkMO.TabIndex = 5;
			chkMO.Text = "Maintain Existing Overlaps";
			toolTip1.SetToolTip(chkMO, "Maintain any existing dissolves and do not change them to the amount specified in the Amount box.");
			btnGapWiz.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnGapWiz.Location = new System.Drawing.Point(8, 17);
			btnGapWiz.Name = "btnGapWiz";
			btnGapWiz.Size = new System.Drawing.Size(152, 32);
			btnGapWiz.TabIndex = 7;
			btnGapWiz.Text = "Gap/Overlap";
			toolTip1.SetToolTip(btnGapWiz, "Create Gaps, cuts, or dissolves/overlaps between events on the selected track.");
			btnGapWiz.Click += new System.EventHandler(BtnGapWizClick);
			btnMarkerWiz.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnMarkerWiz.Location = new System.Drawing.Point(8, 16);
			btnMarkerWiz.Name = "btnMarkerWiz";
			btnMarkerWiz.Size = new System.Drawing.Size(152, 32);
			btnMarkerWiz.TabIndex = 12;
			btnMarkerWiz.Text = "Markers/Regions";
			toolTip1.SetToolTip(btnMarkerWiz, "Place markers or regions on the timeline at specified locations.");
			btnMarkerWiz.Click += new System.EventHandler(BtnMarkerWizClick);
			btnFourPts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnFourPts.Location = new System.Drawing.Point(8, 16);
			btnFourPts.Name = "btnFourPts";
			btnFourPts.Size = new System.Drawing.Size(152, 32);
			btnFourPts.TabIndex = 7;
			btnFourPts.Text = "Four Points";
			toolTip1.SetToolTip(btnFourPts, "Add a grouping of four envelope points around the current selection area.");
			btnFourPts.Click += new System.EventHandler(BtnFourPtsClick);
			groupBox23.Controls.Add(chkSelTrack);
			groupBox23.Controls.Add(chkTrk);
			groupBox23.Controls.Add(chkComposite);
			groupBox23.Controls.Add(chkVelocity);
			groupBox23.Controls.Add(chkVolume);
			groupBox23.Controls.Add(picFourPoints);
			groupBox23.Controls.Add(txtFPDist);
			groupBox23.Controls.Add(label35);
			groupBox23.Controls.Add(btnFourPts);
			groupBox23.Location = new System.Drawing.Point(4, 408);
			groupBox23.Name = "groupBox23";
			groupBox23.Size = new System.Drawing.Size(832, 64);
			groupBox23.TabIndex = 6;
			groupBox23.TabStop = false;
			chkSelTrack.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSelTrack.Location = new System.Drawing.Point(600, 40);
			chkSelTrack.Name = "chkSelTrack";
			chkSelTrack.Size = new System.Drawing.Size(176, 16);
			chkSelTrack.TabIndex = 6;
			chkSelTrack.Text = "Selected Tracks Only";
			toolTip1.SetToolTip(chkSelTrack, "Change envelopes ONLY on the selected tracks.");
			chkTrk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkTrk.Location = new System.Drawing.Point(200, 40);
			chkTrk.Name = "chkTrk";
			chkTrk.Size = new System.Drawing.Size(184, 16);
			chkTrk.TabIndex = 5;
			chkTrk.Text = "All Applied Track-level Envelopes";
			toolTip1.SetToolTip(chkTrk, "Add four points on all Envelopes on all specified tracks");
			chkComposite.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkComposite.Location = new System.Drawing.Point(456, 16);
			chkComposite.Name = "chkComposite";
			chkComposite.Size = new System.Drawing.Size(112, 16);
			chkComposite.TabIndex = 3;
			chkComposite.Text = "Composite";
			toolTip1.SetToolTip(chkComposite, "Add four points on a Composite Envelope on all specified tracks");
			chkVelocity.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkVelocity.Location = new System.Drawing.Point(336, 16);
			chkVelocity.Name = "chkVelocity";
			chkVelocity.Size = new System.Drawing.Size(72, 16);
			chkVelocity.TabIndex = 2;
			chkVelocity.Text = "Velocity";
			toolTip1.SetToolTip(chkVelocity, "Add four points on a Velocity Envelope on all specified tracks");
			chkVolume.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkVolume.Location = new System.Drawing.Point(200, 16);
			chkVolume.Name = "chkVolume";
			chkVolume.Size = new System.Drawing.Size(80, 16);
			chkVolume.TabIndex = 1;
			chkVolume.Text = "Volume";
			toolTip1.SetToolTip(chkVolume, "Add four points on a Volume Envelope on all specified tracks");
			picFourPoints.Location = new System.Drawing.Point(168, 20);
			picFourPoints.Name = "picFourPoints";
			picFourPoints.Size = new System.Drawing.Size(16, 16);
			picFourPoints.TabIndex = 8;
			picFourPoints.TabStop = false;
			chkEGCDeGap.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCDeGap.Location = new System.Drawing.Point(200, 40);
			chkEGCDeGap.Name = "chkEGCDeGap";
			chkEGCDeGap.Size = new System.Drawing.Size(184, 24);
			chkEGCDeGap.TabIndex = 2;
			chkEGCDeGap.Text = "Remove Gaps";
			toolTip1.SetToolTip(chkEGCDeGap, "Remove gaps from between the good clips once extracted.");
			numPBRate.DecimalPlaces = 2;
			numPBRate.Increment = new System.Decimal(new int[] {25, 0, 0, 131072});
			numPBRate.Location = new System.Drawing.Point(736, 64);
			numPBRate.Maximum = new System.Decimal(new int[] {4, 0, 0, 0});
			numPBRate.Minimum = new System.Decimal(new int[] {25, 0, 0, 131072});
			numPBRate.Name = "numPBRate";
			numPBRate.Size = new System.Drawing.Size(88, 20);
			numPBRate.TabIndex = 9;
			numPBRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			toolTip1.SetToolTip(numPBRate, "Amount the playback rate is to be adjusted.");
			numPBRate.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			txtEGCGapLen.Location = new System.Drawing.Point(736, 40);
			txtEGCGapLen.Name = "txtEGCGapLen";
			txtEGCGapLen.Size = new System.Drawing.Size(88, 20);
			txtEGCGapLen.TabIndex = 8;
			txtEGCGapLen.Text = "00:00:00:00";
			toolTip1.SetToolTip(txtEGCGapLen, "Amount to overlap the clips when removing gaps.");
			chkEGCDelMarks.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCDelMarks.Location = new System.Drawing.Point(400, 16);
			chkEGCDelMarks.Name = "chkEGCDelMarks";
			chkEGCDelMarks.Size = new System.Drawing.Size(184, 24);
			chkEGCDelMarks.TabIndex = 4;
			chkEGCDelMarks.Text = "Delete Markers on Completion";
			toolTip1.SetToolTip(chkEGCDelMarks, "Remove all markers after the clips have been extracted.");
			chkEGCKeepOrg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkEGCKeepOrg.Location = new System.Drawing.Point(200, 16);
			chkEGCKeepOrg.Name = "chkEGCKeepOrg";
			chkEGCKeepOrg.Size = new System.Drawing.Size(184, 24);
			chkEGCKeepOrg.TabIndex = 1;
			chkEGCKeepOrg.Text = "Keep Original Uncut";
			toolTip1.SetToolTip(chkEGCKeepOrg, "Don\'t slice the original clip when extracting the good clips.");
			chkMarkEvents.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkMarkEvents.Location = new System.Drawing.Point(400, 16);
			chkMarkEvents.Name = "chkMarkEvents";
			chkMarkEvents.Size = new System.Drawing.Size(184, 16);
			chkMarkEvents.TabIndex = 4;
			chkMarkEvents.Text = "Place Marker at Each Event";
			toolTip1.SetToolTip(chkMarkEvents, "Place a marker at the beginning of each event.");
			chkMarkEvents.CheckedChanged += new System.EventHandler(chkMarkEvents_CheckedChanged);
			groupBox18.Controls.Add(picGap);
			groupBox18.Controls.Add(chkIgnoreCommand);
			groupBox18.Controls.Add(chkGapSel);
			groupBox18.Controls.Add(chkMO);
			groupBox18.Controls.Add(GWDefaultDissolveBox);
			groupBox18.Controls.Add(label30);
			groupBox18.Controls.Add(chkDoDissolve);
			groupBox18.Controls.Add(chkDG);
			groupBox18.Controls.Add(btnGapWiz);
			groupBox18.Location = new System.Drawing.Point(4, 72);
			groupBox18.Name = "groupBox18";
			groupBox18.Size = new System.Drawing.Size(832, 64);
			groupBox18.TabIndex = 2;
			groupBox18.TabStop = false;
			picGap.Location = new System.Drawing.Point(168, 24);
			picGap.Name = "picGap";
			picGap.Size = new System.Drawing.Size(16, 16);
			picGap.TabIndex = 8;
			picGap.TabStop = false;
			chkIgnoreCommand.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkIgnoreCommand.Location = new System.Drawing.Point(616, 40);
			chkIgnoreCommand.Name = "chkIgnoreCommand";
			chkIgnoreCommand.Size = new System.Drawing.Size(192, 16);
			chkIgnoreCommand.TabIndex = 6;
			chkIgnoreCommand.Text = "Ignore Command Markers";
			toolTip1.SetToolTip(chkIgnoreCommand, "Ignore any command markers that may be on the track. Otherwise the first event will start at the first Command Marker.");
			GWDefaultDissolveBox.Location = new System.Drawing.Point(464, 17);
			GWDefaultDissolveBox.Name = "GWDefaultDissolveBox";
			GWDefaultDissolveBox.Size = new System.Drawing.Size(80, 20);
			GWDefaultDissolveBox.TabIndex = 3;
			GWDefaultDissolveBox.Text = "";
			toolTip1.SetToolTip(GWDefaultDissolveBox, "The amount of the overlap or gap (00:00:00:00 = cuts)");
			chkDoDissolve.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkDoDissolve.Location = new System.Drawing.Point(200, 40);
			chkDoDissolve.Name = "chkDoDissolve";
			chkDoDissolve.Size = new System.Drawing.Size(128, 16);
			chkDoDissolve.TabIndex = 2;
			chkDoDissolve.Text = "Overlap";
			toolTip1.SetToolTip(chkDoDissolve, "Overlap the events by the amount specified creating dissolves between the events.");
			chkDoDissolve.CheckedChanged += new System.EventHandler(ChkDoDissolveCheckedChanged);
			chkDG.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkDG.Location = new System.Drawing.Point(200, 16);
			chkDG.Name = "chkDG";
			chkDG.Size = new System.Drawing.Size(128, 16);
			chkDG.TabIndex = 1;
			chkDG.Text = "Gap";
			toolTip1.SetToolTip(chkDG, "Separate the events by the amount specified creating gaps between the events.");
			chkDG.CheckedChanged += new System.EventHandler(ChkDGCheckedChanged);
			groupBox20.Controls.Add(chkComment);
			groupBox20.Controls.Add(txtMFill);
			groupBox20.Controls.Add(chkMFill);
			groupBox20.Controls.Add(chkCD);
			groupBox20.Controls.Add(chkSelArea);
			groupBox20.Controls.Add(chkSplit);
			groupBox20.Controls.Add(chkTake);
			groupBox20.Controls.Add(chkRegions);
			groupBox20.Controls.Add(chkMarkCursor);
			groupBox20.Controls.Add(picMarker);
			groupBox20.Controls.Add(chkMarkRenum);
			groupBox20.Controls.Add(MarkerIntBox);
			groupBox20.Controls.Add(label32);
			groupBox20.Controls.Add(chkMarkEvents);
			groupBox20.Controls.Add(btnMarkerWiz);
			groupBox20.Location = new System.Drawing.Point(4, 232);
			groupBox20.Name = "groupBox20";
			groupBox20.Size = new System.Drawing.Size(832, 112);
			groupBox20.TabIndex = 4;
			groupBox20.TabStop = false;
			txtMFill.Location = new System.Drawing.Point(400, 88);
			txtMFill.Name = "txtMFill";
			txtMFill.Size = new System.Drawing.Size(56, 20);
			txtMFill.TabIndex = 8;
			txtMFill.Text = "10";
			toolTip1.SetToolTip(txtMFill, "Enter the number of markers to fill the selection area.");
			chkMFill.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkMFill.Location = new System.Drawing.Point(200, 88);
			chkMFill.Name = "chkMFill";
			chkMFill.Size = new System.Drawing.Size(200, 16);
			chkMFill.TabIndex = 7;
			chkMFill.Text = "Fill with specified number of markers";
			toolTip1.SetToolTip(chkMFill, "When checked, the selection area or project will be filled with the entered number of markers");
			chkCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkCD.Location = new System.Drawing.Point(616, 40);
			chkCD.Name = "chkCD";
			chkCD.Size = new System.Drawing.Size(208, 16);
			chkCD.TabIndex = 10;
			chkCD.Text = "Create CD Tracks instead of Markers";
			toolTip1.SetToolTip(chkCD, "If checked, CD Tracks will be created instead of markers.");
			chkCD.CheckedChanged += new System.EventHandler(chkCD_CheckedChanged);
			chkSelArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSelArea.Location = new System.Drawing.Point(400, 64);
			chkSelArea.Name = "chkSelArea";
			chkSelArea.Size = new System.Drawing.Size(184, 16);
			chkSelArea.TabIndex = 6;
			chkSelArea.Text = "Fill Selection Area";
			chkSplit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkSplit.Location = new System.Drawing.Point(200, 64);
			chkSplit.Name = "chkSplit";
			chkSplit.Size = new System.Drawing.Size(192, 16);
			chkSplit.TabIndex = 3;
			chkSplit.Text = "Split events at new marker/region";
			toolTip1.SetToolTip(chkSplit, "Split all events at each added marker/region location");
			chkTake.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkTake.Location = new System.Drawing.Point(616, 64);
			chkTake.Name = "chkTake";
			chkTake.Size = new System.Drawing.Size(200, 16);
			chkTake.TabIndex = 11;
			chkTake.Text = "Name using the Take Name";
			toolTip1.SetToolTip(chkTake, "Name the marker/region the same as the active take name.");
			chkTake.CheckedChanged += new System.EventHandler(chkTake_CheckedChanged);
			chkRegions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkRegions.Location = new System.Drawing.Point(616, 16);
			chkRegions.Name = "chkRegions";
			chkRegions.Size = new System.Drawing.Size(208, 16);
			chkRegions.TabIndex = 9;
			chkRegions.Text = "Create Regions instead of Markers";
			toolTip1.SetToolTip(chkRegions, "If checked, regions will be created instead of markers.");
			chkRegions.CheckedChanged += new System.EventHandler(chkRegions_CheckedChanged);
			chkMarkCursor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkMarkCursor.Location = new System.Drawing.Point(400, 40);
			chkMarkCursor.Name = "chkMarkCursor";
			chkMarkCursor.Size = new System.Drawing.Size(184, 16);
			chkMarkCursor.TabIndex = 5;
			chkMarkCursor.Text = "Start at Cursor";
			toolTip1.SetToolTip(chkMarkCursor, "Begin marker placements only after the cursor position. For Marker Interval, the first marker will be at the cursor location.");
			picMarker.Location = new System.Drawing.Point(168, 24);
			picMarker.Name = "picMarker";
			picMarker.Size = new System.Drawing.Size(16, 16);
			picMarker.TabIndex = 8;
			picMarker.TabStop = false;
			chkMarkRenum.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkMarkRenum.Location = new System.Drawing.Point(200, 40);
			chkMarkRenum.Name = "chkMarkRenum";
			chkMarkRenum.Size = new System.Drawing.Size(200, 16);
			chkMarkRenum.TabIndex = 2;
			chkMarkRenum.Text = "Renumber All Markers Sequentially";
			toolTip1.SetToolTip(chkMarkRenum, "Take all markers on the timeline and renumber them so they are sequential.");
			chkMarkRenum.CheckedChanged += new System.EventHandler(chkMarkRenum_CheckedChanged);
			MarkerIntBox.Location = new System.Drawing.Point(296, 12);
			MarkerIntBox.Name = "MarkerIntBox";
			MarkerIntBox.Size = new System.Drawing.Size(72, 20);
			MarkerIntBox.TabIndex = 1;
			MarkerIntBox.Text = "";
			toolTip1.SetToolTip(MarkerIntBox, "Place markers on the timeline at a set interval. This could be useful when creating a DVD if you want a chapter point every 5 minutes, for example.)");
			lblPBRate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			lblPBRate.Location = new System.Drawing.Point(616, 64);
			lblPBRate.Name = "lblPBRate";
			lblPBRate.TabIndex = 12;
			lblPBRate.Text = "Playback Rate:";
			toolTip1.SetToolTip(lblPBRate, "Amount the playback rate is to be adjusted.");
			groupBox2.Controls.Add(picEGC);
			groupBox2.Controls.Add(numPBRate);
			groupBox2.Controls.Add(lblPBRate);
			groupBox2.Controls.Add(chkEGCPBRate);
			groupBox2.Controls.Add(chkEGCSubClip);
			groupBox2.Controls.Add(lblGapLen);
			groupBox2.Controls.Add(txtEGCGapLen);
			groupBox2.Controls.Add(chkEGCCursor);
			groupBox2.Controls.Add(chkEGCDeGap);
			groupBox2.Controls.Add(chkEGCMC);
			groupBox2.Controls.Add(chkEGCDelMarks);
			groupBox2.Controls.Add(chkEGCKeepOrg);
			groupBox2.Controls.Add(btnEGC);
			groupBox2.Location = new System.Drawing.Point(4, 136);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(832, 96);
			groupBox2.TabIndex = 3;
			groupBox2.TabStop = false;
			picEGC.Location = new System.Drawing.Point(168, 24);
			picEGC.Name = "picEGC";
			picEGC.Size = new System.Drawing.Size(16, 16);
			picEGC.TabIndex = 14;
			picEGC.TabStop = false;
			chkComment.FlatStyle = System.Windows.Forms.FlatStyle.System;
			chkComment.Location = new System.Drawing.Point(616, 88);
			chkComment.Name = "chkComment";
			chkComment.Size = new System.Drawing.Size(200, 16);
			chkComment.TabIndex = 13;
			chkComment.Text = "Name using the Take Comment";
			toolTip1.SetToolTip(chkComment, "Name the marker/region the same as the active take media comment.");
			chkComment.CheckedChanged += new System.EventHandler(chkComment_CheckedChanged);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(840, 548);
			Controls.Add(groupBox23);
			Controls.Add(groupBox20);
			Controls.Add(groupBox18);
			Controls.Add(groupBox3);
			Controls.Add(groupBox2);
			Controls.Add(grpSelEvents);
			DockPadding.Bottom = 3;
			DockPadding.Top = 3;
			Name = "TimelineForm";
			Text = "Timeline";
			groupBox3.ResumeLayout(false);
			grpSelEvents.ResumeLayout(false);
			groupBox23.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(numPBRate)).EndInit();
			groupBox18.ResumeLayout(false);
			groupBox20.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			ResumeLayout(false);
		}
		/// <summary>
		/// Passes the six selection flags in the order SelEvents expects, then closes the form and,
		/// through CloseParent, its parent.
		/// </summary>
		private void BtnSelEventsClick(object sender, EventArgs e)
		{
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			tl.SelEvents(chkABC.Checked, chkSEL.Checked, chkAAC.Checked, chkSTR.Checked, chkIUC.Checked, chkSPC.Checked);
			CloseParent = true;
			Close();
		}
		
		/// <summary>
		/// Selection-area-only excludes the cursor-relative choices. Clearing them fires their
		/// handlers, which act only on a check, so no loop results.
		/// </summary>
		private void ChkSELCheckedChanged(object sender, EventArgs e)
		{
			if (chkSEL.Checked)
			{
				chkABC.Checked = false;
				chkAAC.Checked = false;
			}
		}
		
		/// <summary>
		/// Checking before-cursor clears selection-area-only. It can be combined with after-cursor.
		/// </summary>
		private void ChkABCCheckedChanged(object sender, EventArgs e)
		{
			if (chkABC.Checked)
			{
				chkSEL.Checked = false;
			}
		}
		
		private void ChkAACCheckedChanged(object sender, EventArgs e)
		{
			if (chkAAC.Checked)
			{
				chkSEL.Checked = false;
			}
		}
		
		/// <summary>
		/// The gap length and playback rate go on as raw text; parsing them is left to
		/// Timeline.EGC.
		/// </summary>
		private void BtnEGCClick(object sender, EventArgs e)
		{
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			tl.EGC(chkEGCKeepOrg.Checked, chkEGCDelMarks.Checked, chkEGCMC.Checked, chkEGCDeGap.Checked, chkEGCCursor.Checked, txtEGCGapLen.Text, chkEGCSubClip.Checked, chkEGCPBRate.Checked, numPBRate.Text);
			CloseParent = true;
			Close();
		}
		
		private void BtnDelMarkClick(object sender, EventArgs e)
		{
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			tl.DelMarks(chkdmABC.Checked, chkdmSel.Checked, chkdmAAC.Checked, chkdmMrk.Checked, chkdmCMrk.Checked, chkdmReg.Checked, chkdmCD.Checked);
			CloseParent = true;
			Close();
		}

		/// <summary>
		/// Unchecking before-cursor also clears All Markers, which stands for both cursor boxes
		/// together. Checking it clears selection-area-only.
		/// </summary>
		private void ChkdmABCCheckedChanged(object sender, EventArgs e)
		{
			if (chkdmABC.Checked)
			{
				chkdmSel.Checked = false;
			}
			else
			{
				chkDMAll.Checked = false;
			}
		}
		
		/// <summary>
		/// Mirror of the before-cursor handler for the after-cursor box.
		/// </summary>
		private void ChkdmAACCheckedChanged(object sender, EventArgs e)
		{
			if (chkdmAAC.Checked)
			{
				chkdmSel.Checked = false;
			}
			else
			{
				chkDMAll.Checked = false;
			}
		}
		
		/// <summary>
		/// Selection-area-only rules out both cursor boxes and All Markers.
		/// </summary>
		private void ChkdmSelCheckedChanged(object sender, EventArgs e)
		{
			if (chkdmSel.Checked)
			{
				chkdmABC.Checked = false;
				chkdmAAC.Checked = false;
				chkDMAll.Checked = false;
			}
		}
		
		/// <summary>
		/// Gap and Overlap exclude each other. Both may be unchecked, which BtnGapWizClick treats
		/// like Overlap.
		/// </summary>
		private void ChkDGCheckedChanged(object sender, EventArgs e)
		{
			if (chkDG.Checked)
			{
				chkDoDissolve.Checked = false;
			}
		}
		
		private void ChkDoDissolveCheckedChanged(object sender, EventArgs e)
		{
			if (chkDoDissolve.Checked)
			{
				chkDG.Checked = false;
			}
		}
		
		private void BtnMarkerWizClick(object sender, EventArgs e)
		{
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			tl.MarkerWizard(chkMarkEvents.Checked, chkMarkRenum.Checked, MarkerIntBox.Text, chkMarkCursor.Checked, chkRegions.Checked, chkTake.Checked, chkSplit.Checked, chkSelArea.Checked, chkCD.Checked, chkMFill.Checked, txtMFill.Text, chkComment.Checked);
			CloseParent = true;
			Close();
		}
		
		/// <summary>
		/// The amount text is parsed into a Timecode. With Gap checked it is negated as 0 minus tc,
		/// so an entry of one second becomes minus one second. A negative amount thus asks for
		/// gaps, while a positive amount, with Overlap or neither box checked, asks for overlaps.
		/// The first two GapWizard arguments are fixed at false and true.
		/// </summary>
		private void BtnGapWizClick(object sender, EventArgs e)
		{
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			Sony.Vegas.Timecode tc = new Sony.Vegas.Timecode(GWDefaultDissolveBox.Text);
			if (chkDG.Checked)
			{
				tc = new Sony.Vegas.Timecode(0.0) - tc;
			}
			tl.GapWizard(false, true, chkMO.Checked, tc, chkGapSel.Checked, chkIgnoreCommand.Checked);
			CloseParent = true;
			Close();
		}
		
		/// <summary>
		/// The envelope choices, distance text and track filters are forwarded unchanged to
		/// FPWizard.
		/// </summary>
		private void BtnFourPtsClick(object sender, EventArgs e)
		{   
			Timeline tl = new Timeline(QuanoDor.VUExcal.VegasInfo.Vegas);
			tl.FPWizard(chkVolume.Checked, chkVelocity.Checked, chkComposite.Checked, txtFPDist.Text, chkTrk.Checked, chkSelTrack.Checked);
			CloseParent = true;
			Close();
		}
		
		private void ChkGapSelCheckedChanged(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Mirrors the parent's ShowTooltips setting whenever it changes while the panel is open.
		/// </summary>
		private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
		{
			if (excalibur != null)
			{
				toolTip1.Active = excalibur.ShowTooltips;
			}
		}

		/// <summary>
		/// Placing markers at events and renumbering all markers exclude each other.
		/// </summary>
		void chkMarkEvents_CheckedChanged(object sender, EventArgs e)
		{
			if (chkMarkEvents.Checked == true)
			{
				chkMarkRenum.Checked = false;
			}
		}

		void chkMarkRenum_CheckedChanged(object sender, EventArgs e)
		{
			if (chkMarkRenum.Checked == true)
			{
				chkMarkEvents.Checked = false;
			}
		}

		/// <summary>
		/// Checking All Markers sets both cursor boxes and clears selection-area-only. Unchecking
		/// it changes nothing, so the cursor boxes stay as they were.
		/// </summary>
		void chkDMAll_CheckedChanged(object sender, EventArgs e)
		{
			if (chkDMAll.Checked == true)
			{
				chkdmABC.Checked = true;
				chkdmSel.Checked = false;
				chkdmAAC.Checked = true;
			}
		}

		/// <summary>
		/// Checking All Marker Types ticks the four type boxes. Each type box clears it again when
		/// unchecked, as the handlers below do.
		/// </summary>
		void chkDMAllTypes_CheckedChanged(object sender, EventArgs e)
		{
			if (chkDMAllTypes.Checked == true)
			{
				chkdmMrk.Checked = true;
				chkdmCMrk.Checked = true;
				chkdmReg.Checked = true;
				chkdmCD.Checked = true;
			}
		}

		/// <summary>
		/// Any single type being off means the selection is no longer all types.
		/// </summary>
		void chkdmMrk_CheckedChanged(object sender, EventArgs e)
		{
			if (chkdmMrk.Checked == false)
			{
				chkDMAllTypes.Checked = false;
			}
		}

		void chkdmCMrk_CheckedChanged(object sender, EventArgs e)
		{
			if (chkdmCMrk.Checked == false)
			{
				chkDMAllTypes.Checked = false;
			}
		}

		void chkdmReg_CheckedChanged(object sender, EventArgs e)
		{
			if (chkdmReg.Checked == false)
			{
				chkDMAllTypes.Checked = false;
			}
		}

		void chkdmCD_CheckedChanged(object sender, EventArgs e)
		{
			if (chkdmCD.Checked == false)
			{
				chkDMAllTypes.Checked = false;
			}
		}
		
		/// <summary>
		/// Regions and CD tracks are alternative outputs to plain markers, so only one can be
		/// chosen.
		/// </summary>
		void chkRegions_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkRegions.Checked == true)
			{
				chkCD.Checked = false;
			}
		}

		void chkCD_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkCD.Checked == true)
			{
				chkRegions.Checked = false;
			}
		}

		/// <summary>
		/// The take comment and take name are alternative naming sources, so only one can be
		/// chosen.
		/// </summary>
		void chkComment_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkComment.Checked == true)
			{
				chkTake.Checked = false;
			}
		}

		void chkTake_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkTake.Checked == true)
			{
				chkComment.Checked = false;
			}
		}
	}
}
