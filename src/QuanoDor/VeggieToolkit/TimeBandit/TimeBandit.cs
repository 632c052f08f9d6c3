/*
 * A dockable form that stretches or squeezes the events inside a chosen Vegas time selection so
 * they fit a new length. When the user activates it, it saves the current Vegas selection and
 * either sets up project state or refreshes the list of starting selections. Picking a starting
 * selection copies it into the EventAdjuster and into Vegas, and it also resets the proposed new
 * length. Edits to the timecode picker are parsed and quantized, then shown as end, length and
 * rate. The Ok button hands everything to EventAdjuster.AdjustEvents, deactivation restores the
 * saved selection, and closing writes the settings to ConfigInfo.
 */
using QuanoDor.Controls.Diags;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Sony.Vegas;
using QuanoDor.Controls.EntryPoint;
using QuanoDor.VUExcal;

namespace QuanoDor.VeggieToolkit.TimeBandit {
	public class TimeBandit : DockableEntryPointForm {
		private IContainer components;
		private StatusBar statusBar1;
		private ComboBox adjustmentModeCombobox;
		private Label startingTimeEndLabel;
		private StatusBarPanel aboutStatusBarPanel;
		private ComboBox startingTimeCombobox;
		private CheckBox selectedEventsOnlyCheckbox;
		private CheckBox quantizeToFramesCheckbox;
		private ToolTip toolTip;
		private Label startingTimeLengthLabel;
		private Label startingTimeLabel;
		private Label label6;
		private Label label5;
		private Label adjustedTimeLengthLabel;
		private Label startingTimeStartLabel;
		private CheckBox videoOnlyCheckbox;
		private Label adjustmentModeLabel;
		private Label lengthLabel;
		private Label endLabel;
		private Label startLabel;
		private Button actionButton;
		private Label adjustedTimeEndLabel;
		private QuanoDor.VUExcal.TimecodePicker timecodePickerEndTime;
		private Label labelTimecodeFormat;
		private Label labelRate;
		private Label label2;
		private Label adjustedTimeLabel;
		/// <summary>
		/// Created in InitProjectInfo. Its SelectionStart and SelectionLength are the base for
		/// every computed end time, rate and adjustment, so the handlers that dereference it depend
		/// on InitProjectInfo having run first.
		/// </summary>
		private EventAdjuster eventAdjuster;
		/// <summary>
		/// Built in OnStart from SettingsManager, read in InitProjectInfo to restore choices, and
		/// written back in OnClosing.
		/// </summary>
		private ConfigInfo configInfo;
        /// <summary>
        /// Holds the Vegas selection as it was at activation, so OnUserDeactivate can undo the
        /// selection changes made while the form is in use.
        /// </summary>
        private QuanoDor.VUExcal.VegasSelection currentTimeSelection;

		/// <summary>
		/// Empty until the first activation, then holds the project FilePath, so a later activation
		/// can tell whether the user switched projects.
		/// </summary>
		private string currentProject;
        /// <summary>
        /// Points at the designer panel inside statusBar1, unless OnStart swaps in the host's panel
        /// in toolbar mode.
        /// </summary>
        private StatusBarPanel statusBarPanel;

        #region EntryPoint Stuff
        public TimeBandit() {
            InitializeComponent();
        }

        protected override void OnStart(EntryPointArgs e) {
            currentProject = string.Empty;
            configInfo = new ConfigInfo(SettingsManager);

            // When docked as a toolbar with a host status panel, this form's own bar is hidden and
            // removed, and messages go to the host panel instead.
            if (e.Type == EntryPointType.Toolbar && (StatusBarPanel)this.GetService(typeof(StatusBarPanel)) != null) {
                int height = statusBar1.Height;
                statusBar1.Visible = false;
                this.Controls.Remove(statusBar1);

                statusBarPanel = (StatusBarPanel)this.GetService(typeof(StatusBarPanel));
                // Moves the button down by the height of the removed bar.
                actionButton.Top += height;
            }

            // Only a floating window restores its saved position; an empty saved Location means
            // none was stored, so the window is centred.
            if (e.Type != EntryPointType.Toolbar) {
                if (configInfo.Location.IsEmpty) {
                    this.StartPosition = FormStartPosition.CenterScreen;
                } else {
                    this.StartPosition = FormStartPosition.Manual;
                    this.Location = configInfo.Location;
                }
            }

            base.OnStart(e);
        }

        protected override void OnLoad(EventArgs e) {
            Tracer.Entering();
            base.OnLoad(e);
            Tracer.Exiting();
        }

        protected override void OnUserActivate(EventArgs e) {
            base.OnUserActivate(e);

            // Saved on every activation and restored on deactivation, because
            // StartingTimeComboboxIndexChanged writes to the live Vegas selection.
            currentTimeSelection = new VegasSelection(VegasInfo.Vegas.SelectionStart, VegasInfo.Vegas.SelectionLength);

            // The first activation runs the full init. Later activations only rebuild the
            // selection list, and only when the project path has changed. If the project's
            // FilePath is empty, currentProject stays empty and the full init runs again on the
            // next activation.
            if (currentProject == string.Empty) {
                this.InitProjectInfo();
            } else {
                if (currentProject != VegasInfo.Vegas.Project.FilePath) {
                    this.RefreshCurrentProject();
                }
            }            
        }

        protected override void OnUserDeactivate(EventArgs e) {
            base.OnUserDeactivate(e);

            VegasInfo.Vegas.SelectionStart = currentTimeSelection.Start;
            VegasInfo.Vegas.SelectionLength = currentTimeSelection.Length;
        }

        #endregion

        private void InitProjectInfo() {
            Tracer.Entering();
            currentProject = VegasInfo.Vegas.Project.FilePath;
            // A new adjuster is made for each project init, seeded with the live Vegas selection.
            eventAdjuster = new EventAdjuster(VegasInfo.Vegas);

            eventAdjuster.SelectionStart = VegasInfo.Vegas.SelectionStart;
            eventAdjuster.SelectionLength = VegasInfo.Vegas.SelectionLength;

            //// if the cursor position is " in the future" of the current selection
            //// the new end time will be length to cursor
            //// shouldn't be too confusing, though we're changing the length of the selection
            //// as it's known from the begining, not the end...
            if (VegasInfo.Vegas.Cursor > VegasInfo.Vegas.SelectionStart) {
                // If the selection starts at 10s and the cursor is at 25s, the proposed length is
                // 15s. A cursor at or before the start falls back to the current selection length.
                this.timecodePickerEndTime.Timecode = VegasInfo.Vegas.Cursor - VegasInfo.Vegas.SelectionStart;
            } else {
                this.timecodePickerEndTime.Timecode = VegasInfo.Vegas.SelectionLength;
            }

            //// just in case we have a zero length selection, use frame 1
            if (this.timecodePickerEndTime.Timecode.FrameCount == 0) {
                this.timecodePickerEndTime.Timecode.FrameCount = 1;
            }

            // Must come after eventAdjuster is created: setting the combo index raises
            // StartingTimeComboboxIndexChanged, which uses the adjuster and recomputes the
            // picker's Timecode set above.
            this.RefreshCurrentProject();

            this.timecodePickerEndTime.Items.Clear();
            this.timecodePickerEndTime.Items.AddRange(configInfo.TimecodeFormatList);
            // Restores the saved format by its exact text and falls back to the first entry when
            // it is not in the list.
            this.timecodePickerEndTime.SelectedIndex = this.timecodePickerEndTime.FindStringExact(configInfo.EndTimeSelection);
            if (this.timecodePickerEndTime.SelectedIndex == -1) {
                this.timecodePickerEndTime.SelectedIndex = 0;
            }

            this.videoOnlyCheckbox.Checked = configInfo.VideoOnly;
            // The static flag is set before the checkbox, so
            // QuantizeToFramesCheckboxCheckedChanged reads the same value when it fires.
            EventAdjuster.QuantizeToFrames = configInfo.QuantizeToFrames;
            this.quantizeToFramesCheckbox.Checked = configInfo.QuantizeToFrames;
            this.selectedEventsOnlyCheckbox.Checked = configInfo.SelectedOnly;

            this.adjustmentModeCombobox.Items.AddRange(configInfo.AdjustmentModeList);
            // The saved value is an index, not text, and the change handler puts a matching
            // description in the status panel.
            this.adjustmentModeCombobox.SelectedIndex = configInfo.AdjustmentModeSelection;

            Tracer.Exiting();
        }

        private void RefreshCurrentProject() {
            //// grab the text in the starting time combo box
            //// clear it
            //// add our new time selections back
            //// attempt to reselect the text entered, not sure if this will work
            //// if it fails try to select the config item saved
            //// if all else fails select item 0
            string selection = this.startingTimeCombobox.Text;
            this.startingTimeCombobox.Items.Clear();
            this.startingTimeCombobox.Items.AddRange(VegasInfo.ProjectInfo.Selections);
            // Any index change here raises StartingTimeComboboxIndexChanged, which pushes the
            // chosen selection into Vegas and the adjuster.
            this.startingTimeCombobox.SelectedIndex = this.startingTimeCombobox.FindStringExact(selection);
            if (this.startingTimeCombobox.SelectedIndex == -1) {
                this.startingTimeCombobox.SelectedIndex = this.startingTimeCombobox.FindStringExact(configInfo.StartingTimeSelection);
            }

            // When neither saved text matches and Vegas has a selection of at least one frame,
            // index 1 is chosen before the final fallback to 0.
            if (this.startingTimeCombobox.SelectedIndex == -1 && VegasInfo.Vegas.SelectionLength.FrameCount > 0) {
                this.startingTimeCombobox.SelectedIndex = 1;
            }

            if (this.startingTimeCombobox.SelectedIndex == -1) {
                this.startingTimeCombobox.SelectedIndex = 0;
            }
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only managed components held in the designer container are disposed, and only on an
            // explicit Dispose.
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.adjustedTimeLabel = new System.Windows.Forms.Label();
			this.adjustedTimeEndLabel = new System.Windows.Forms.Label();
			this.actionButton = new System.Windows.Forms.Button();
			this.startLabel = new System.Windows.Forms.Label();
			this.endLabel = new System.Windows.Forms.Label();
			this.lengthLabel = new System.Windows.Forms.Label();
			this.adjustmentModeLabel = new System.Windows.Forms.Label();
			this.videoOnlyCheckbox = new System.Windows.Forms.CheckBox();
			this.startingTimeStartLabel = new System.Windows.Forms.Label();
			this.adjustedTimeLengthLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.startingTimeLabel = new System.Windows.Forms.Label();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.startingTimeLengthLabel = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.quantizeToFramesCheckbox = new System.Windows.Forms.CheckBox();
			this.selectedEventsOnlyCheckbox = new System.Windows.Forms.CheckBox();
			this.startingTimeCombobox = new System.Windows.Forms.ComboBox();
			this.adjustmentModeCombobox = new System.Windows.Forms.ComboBox();
			this.aboutStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.startingTimeEndLabel = new System.Windows.Forms.Label();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.timecodePickerEndTime = new QuanoDor.VUExcal.TimecodePicker();
			this.labelTimecodeFormat = new System.Windows.Forms.Label();
			this.labelRate = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.aboutStatusBarPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// adjustedTimeLabel
			// 
			this.adjustedTimeLabel.Cursor = System.Windows.Forms.Cursors.SizeWE;
			this.adjustedTimeLabel.Location = new System.Drawing.Point(8, 114);
			this.adjustedTimeLabel.Name = "adjustedTimeLabel";
			this.adjustedTimeLabel.Size = new System.Drawing.Size(88, 16);
			this.adjustedTimeLabel.TabIndex = 3;
			this.adjustedTimeLabel.Text = "New End Time";
			// 
			// adjustedTimeEndLabel
			// 
			this.adjustedTimeEndLabel.Location = new System.Drawing.Point(368, 136);
			this.adjustedTimeEndLabel.Name = "adjustedTimeEndLabel";
			this.adjustedTimeEndLabel.Size = new System.Drawing.Size(72, 23);
			this.adjustedTimeEndLabel.TabIndex = 23;
			this.adjustedTimeEndLabel.Text = "end time";
			// 
			// actionButton
			// 
			this.actionButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.actionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.actionButton.Location = new System.Drawing.Point(360, 192);
			this.actionButton.Name = "actionButton";
			this.actionButton.TabIndex = 2;
			this.actionButton.Text = "Ok";
			this.actionButton.Click += new System.EventHandler(this.ActionButtonClick);
			// 
			// startLabel
			// 
			this.startLabel.Location = new System.Drawing.Point(312, 16);
			this.startLabel.Name = "startLabel";
			this.startLabel.Size = new System.Drawing.Size(40, 23);
			this.startLabel.TabIndex = 9;
			this.startLabel.Text = "Start: ";
			// 
			// endLabel
			// 
			this.endLabel.Location = new System.Drawing.Point(312, 32);
			this.endLabel.Name = "endLabel";
			this.endLabel.Size = new System.Drawing.Size(40, 23);
			this.endLabel.TabIndex = 10;
			this.endLabel.Text = "End:";
			// 
			// lengthLabel
			// 
			this.lengthLabel.Location = new System.Drawing.Point(312, 48);
			this.lengthLabel.Name = "lengthLabel";
			this.lengthLabel.Size = new System.Drawing.Size(48, 23);
			this.lengthLabel.TabIndex = 11;
			this.lengthLabel.Text = "Length:";
			// 
			// adjustmentModeLabel
			// 
			this.adjustmentModeLabel.Location = new System.Drawing.Point(8, 136);
			this.adjustmentModeLabel.Name = "adjustmentModeLabel";
			this.adjustmentModeLabel.Size = new System.Drawing.Size(96, 16);
			this.adjustmentModeLabel.TabIndex = 25;
			this.adjustmentModeLabel.Text = "Adjustment Mode";
			// 
			// videoOnlyCheckbox
			// 
			this.videoOnlyCheckbox.BackColor = System.Drawing.SystemColors.Control;
			this.videoOnlyCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.videoOnlyCheckbox.Location = new System.Drawing.Point(112, 80);
			this.videoOnlyCheckbox.Name = "videoOnlyCheckbox";
			this.videoOnlyCheckbox.Size = new System.Drawing.Size(128, 24);
			this.videoOnlyCheckbox.TabIndex = 29;
			this.videoOnlyCheckbox.Text = "Video Only";
			this.toolTip.SetToolTip(this.videoOnlyCheckbox, "Only adjust video events.");
			// 
			// startingTimeStartLabel
			// 
			this.startingTimeStartLabel.Location = new System.Drawing.Point(368, 16);
			this.startingTimeStartLabel.Name = "startingTimeStartLabel";
			this.startingTimeStartLabel.Size = new System.Drawing.Size(72, 23);
			this.startingTimeStartLabel.TabIndex = 16;
			this.startingTimeStartLabel.Text = "start time";
			// 
			// adjustedTimeLengthLabel
			// 
			this.adjustedTimeLengthLabel.Location = new System.Drawing.Point(368, 152);
			this.adjustedTimeLengthLabel.Name = "adjustedTimeLengthLabel";
			this.adjustedTimeLengthLabel.Size = new System.Drawing.Size(72, 23);
			this.adjustedTimeLengthLabel.TabIndex = 24;
			this.adjustedTimeLengthLabel.Text = "length";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(312, 136);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 23);
			this.label5.TabIndex = 20;
			this.label5.Text = "New End:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(312, 152);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 23);
			this.label6.TabIndex = 21;
			this.label6.Text = "Length:";
			// 
			// startingTimeLabel
			// 
			this.startingTimeLabel.Location = new System.Drawing.Point(8, 16);
			this.startingTimeLabel.Name = "startingTimeLabel";
			this.startingTimeLabel.Size = new System.Drawing.Size(96, 16);
			this.startingTimeLabel.TabIndex = 5;
			this.startingTimeLabel.Text = "Starting Selection";
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel.Width = 382;
			// 
			// startingTimeLengthLabel
			// 
			this.startingTimeLengthLabel.Location = new System.Drawing.Point(368, 48);
			this.startingTimeLengthLabel.Name = "startingTimeLengthLabel";
			this.startingTimeLengthLabel.Size = new System.Drawing.Size(72, 23);
			this.startingTimeLengthLabel.TabIndex = 18;
			this.startingTimeLengthLabel.Text = "length";
			// 
			// quantizeToFramesCheckbox
			// 
			this.quantizeToFramesCheckbox.BackColor = System.Drawing.SystemColors.Control;
			this.quantizeToFramesCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.quantizeToFramesCheckbox.Location = new System.Drawing.Point(112, 60);
			this.quantizeToFramesCheckbox.Name = "quantizeToFramesCheckbox";
			this.quantizeToFramesCheckbox.Size = new System.Drawing.Size(128, 24);
			this.quantizeToFramesCheckbox.TabIndex = 27;
			this.quantizeToFramesCheckbox.Text = "Quantize to Frames";
			this.toolTip.SetToolTip(this.quantizeToFramesCheckbox, "Round all time selections to the nearest frame if checked.");
			this.quantizeToFramesCheckbox.CheckedChanged += new System.EventHandler(this.QuantizeToFramesCheckboxCheckedChanged);
			// 
			// selectedEventsOnlyCheckbox
			// 
			this.selectedEventsOnlyCheckbox.BackColor = System.Drawing.SystemColors.Control;
			this.selectedEventsOnlyCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.selectedEventsOnlyCheckbox.Location = new System.Drawing.Point(112, 40);
			this.selectedEventsOnlyCheckbox.Name = "selectedEventsOnlyCheckbox";
			this.selectedEventsOnlyCheckbox.Size = new System.Drawing.Size(144, 24);
			this.selectedEventsOnlyCheckbox.TabIndex = 5;
			this.selectedEventsOnlyCheckbox.Text = "Selected Events Only";
			this.toolTip.SetToolTip(this.selectedEventsOnlyCheckbox, "Adjust only the selected events if checked.");
			// 
			// startingTimeCombobox
			// 
			this.startingTimeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.startingTimeCombobox.Location = new System.Drawing.Point(112, 16);
			this.startingTimeCombobox.Name = "startingTimeCombobox";
			this.startingTimeCombobox.Size = new System.Drawing.Size(192, 21);
			this.startingTimeCombobox.TabIndex = 4;
			this.toolTip.SetToolTip(this.startingTimeCombobox, "Determines the source for the time selection that will be adjusted. ");
			this.startingTimeCombobox.SelectedIndexChanged += new System.EventHandler(this.StartingTimeComboboxIndexChanged);
			// 
			// adjustmentModeCombobox
			// 
			this.adjustmentModeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.adjustmentModeCombobox.Location = new System.Drawing.Point(112, 136);
			this.adjustmentModeCombobox.Name = "adjustmentModeCombobox";
			this.adjustmentModeCombobox.Size = new System.Drawing.Size(192, 21);
			this.adjustmentModeCombobox.TabIndex = 26;
			this.toolTip.SetToolTip(this.adjustmentModeCombobox, "Select the desired adjustement mode.");
			this.adjustmentModeCombobox.SelectedIndexChanged += new System.EventHandler(this.AdjustmentModeComboboxSelectedIndexChanged);
			// 
			// aboutStatusBarPanel
			// 
			this.aboutStatusBarPanel.Text = "About";
			this.aboutStatusBarPanel.ToolTipText = "Click to view version info.";
			this.aboutStatusBarPanel.Width = 52;
			// 
			// startingTimeEndLabel
			// 
			this.startingTimeEndLabel.Location = new System.Drawing.Point(368, 32);
			this.startingTimeEndLabel.Name = "startingTimeEndLabel";
			this.startingTimeEndLabel.Size = new System.Drawing.Size(72, 23);
			this.startingTimeEndLabel.TabIndex = 17;
			this.startingTimeEndLabel.Text = "end time";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 226);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel,
            this.aboutStatusBarPanel});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(450, 22);
			this.statusBar1.TabIndex = 28;
			this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.StatusBar1PanelClick);
			// 
			// timecodePickerEndTime
			// 
			this.timecodePickerEndTime.BorderStyle = QuanoDor.Controls.PopupBoxBorderStyle.Etched;
			this.timecodePickerEndTime.Location = new System.Drawing.Point(112, 112);
			this.timecodePickerEndTime.Name = "timecodePickerEndTime";
			this.timecodePickerEndTime.ScrubLabel = this.adjustedTimeLabel;
			this.timecodePickerEndTime.Size = new System.Drawing.Size(192, 21);
			this.timecodePickerEndTime.TabIndex = 30;
			this.timecodePickerEndTime.Timecode = null;
			this.timecodePickerEndTime.SelectedIndexChanged += new System.EventHandler(this.TimecodePickerEndTimeSelectedIndexChanged);
			this.timecodePickerEndTime.Validating += new System.ComponentModel.CancelEventHandler(this.TimecodePickerEndTimeValidating);
			this.timecodePickerEndTime.TimecodeChanged += new System.EventHandler(this.TimecodePickerEndTimeTimecodeChanged);
			// 
			// labelTimecodeFormat
			// 
			this.labelTimecodeFormat.Location = new System.Drawing.Point(312, 111);
			this.labelTimecodeFormat.Name = "labelTimecodeFormat";
			this.labelTimecodeFormat.Size = new System.Drawing.Size(128, 23);
			this.labelTimecodeFormat.TabIndex = 31;
			this.labelTimecodeFormat.Text = "Project Time";
			this.labelTimecodeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelRate
			// 
			this.labelRate.Location = new System.Drawing.Point(368, 168);
			this.labelRate.Name = "labelRate";
			this.labelRate.Size = new System.Drawing.Size(72, 23);
			this.labelRate.TabIndex = 33;
			this.labelRate.Text = "rate";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(312, 168);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 23);
			this.label2.TabIndex = 32;
			this.label2.Text = "Rate:";
			// 
			// TimeBandit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 248);
			this.Controls.Add(this.labelRate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelTimecodeFormat);
			this.Controls.Add(this.timecodePickerEndTime);
			this.Controls.Add(this.selectedEventsOnlyCheckbox);
			this.Controls.Add(this.videoOnlyCheckbox);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.quantizeToFramesCheckbox);
			this.Controls.Add(this.adjustmentModeCombobox);
			this.Controls.Add(this.adjustmentModeLabel);
			this.Controls.Add(this.adjustedTimeLengthLabel);
			this.Controls.Add(this.adjustedTimeEndLabel);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.startingTimeLengthLabel);
			this.Controls.Add(this.startingTimeEndLabel);
			this.Controls.Add(this.startingTimeStartLabel);
			this.Controls.Add(this.lengthLabel);
			this.Controls.Add(this.endLabel);
			this.Controls.Add(this.startLabel);
			this.Controls.Add(this.startingTimeCombobox);
			this.Controls.Add(this.startingTimeLabel);
			this.Controls.Add(this.adjustedTimeLabel);
			this.Controls.Add(this.actionButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "TimeBandit";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Time Bandit";
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.aboutStatusBarPanel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Events
		private void StartingTimeComboboxIndexChanged(object sender, EventArgs e) {
			Tracer.Entering();
			// Assumes every item in the combo is a VegasSelection, as loaded from
			// VegasInfo.ProjectInfo.Selections.
			VegasSelection selection = (VegasSelection)this.startingTimeCombobox.SelectedItem;

			this.eventAdjuster.SelectionStart = selection.Start;
			this.eventAdjuster.SelectionLength = selection.Length;
			VegasInfo.Vegas.SelectionStart = selection.Start;
			VegasInfo.Vegas.SelectionLength = selection.Length;

			this.startingTimeStartLabel.Text = selection.Start.ToString();
			this.startingTimeEndLabel.Text = selection.End.ToString();
			this.startingTimeLengthLabel.Text = selection.Length.ToString();

			// Uses the same cursor rule as InitProjectInfo, so switching the starting selection
			// also resets the proposed length.
			if (VegasInfo.Vegas.Cursor > eventAdjuster.SelectionStart) {
				SetNewEndTimecode(VegasInfo.Vegas.Cursor - eventAdjuster.SelectionStart);
			} else {
				SetNewEndTimecode(eventAdjuster.SelectionLength);
			}

			Tracer.Exiting();
		}

		private void TimecodePickerEndTimeValidating(object sender, CancelEventArgs e) {
            // Runs when focus leaves the picker, so typed text is parsed and quantized before
            // anything reads Timecode.
            SetNewEndTimecode(this.timecodePickerEndTime.Text);
		}
		#endregion

		#region Helper functions
        /// <summary>
        /// This is our MAIN, core "set the new end/length selection" function
        /// which validates, quantizes and sets the end time 
        /// </summary>
        /// <param name="timecode">A non-null valid timecode</param>
        private void SetNewEndTimecode(Timecode timecode) {
            // Every new length passes through here, so the picker's value is always quantized
            // according to the static EventAdjuster.QuantizeToFrames setting.
            Tracer.Entering();
            Tracer.Assert(timecode != null, "Timecode can not be null");
            this.timecodePickerEndTime.Timecode = EventAdjuster.Quantize(timecode);
            Tracer.Exiting();
        }

		private void SetNewEndTimecode(string text) {
			Tracer.Entering();

			// Text is parsed here only when the picker's selected format is an AdjustmentType;
			// the picker reads the ruler formats itself, and its value is quantized here.
			if (timecodePickerEndTime.SelectedItem is AdjustmentType) {
				this.statusBarPanel.Text = "";
				AdjustmentType adjType = (AdjustmentType)this.timecodePickerEndTime.SelectedItem;
                Timecode timecode = null;
                
                try {
                    timecode = adjType.ToTimecode(text, eventAdjuster.SelectionLength);
                } catch (SystemException) {
                    this.statusBarPanel.Text = "Invalid timecode entered. Please try again.";                    
                    // the error in entering a bad timecode is now our max settable length
                    VegasSelection selection = (VegasSelection)this.startingTimeCombobox.SelectedItem;
                    timecode = selection.Length;
                }

                SetNewEndTimecode(timecode);
			} else {
				// Formats that are not an AdjustmentType are already parsed by the picker, so only
				// quantizing is needed here.
				SetNewEndTimecode(this.timecodePickerEndTime.Timecode);
			}

			Tracer.Exiting();
		}

		/// <summary>
		/// Re-renders the picker text in the chosen format, updates the end, length, rate and
		/// format labels, and moves the Vegas cursor to the new end. With a start of 10s and a new
		/// length of 15s, both the end label and the cursor land at 25s.
		/// </summary>
		private void RefreshNewEndText() {
			if (timecodePickerEndTime.SelectedItem is AdjustmentType) {
				AdjustmentType adjType = (AdjustmentType)this.timecodePickerEndTime.SelectedItem;
				this.timecodePickerEndTime.Text = adjType.FromTimecode(eventAdjuster.SelectionLength, this.timecodePickerEndTime.Timecode);					
			}

			this.adjustedTimeEndLabel.Text = (eventAdjuster.SelectionStart + timecodePickerEndTime.Timecode).ToString();
			this.adjustedTimeLengthLabel.Text = this.timecodePickerEndTime.Timecode.ToString();

			// The rate comes from the original selection length and the new length, shown with six
			// decimal places.
			this.labelRate.Text = EventAdjuster.CalculateRate(eventAdjuster.SelectionLength, this.timecodePickerEndTime.Timecode).ToString("N6");
			this.labelTimecodeFormat.Text = this.timecodePickerEndTime.SelectedItem.ToString();

			// UpdateUI is called after moving the cursor, so the change shows on the Vegas
			// timeline right away.
			VegasInfo.Vegas.Cursor = eventAdjuster.SelectionStart + this.timecodePickerEndTime.Timecode;
			VegasInfo.Vegas.UpdateUI();
		}
		#endregion

        protected override void OnClosing(CancelEventArgs e) {
            // Settings are saved only when the Vegas version string begins with "Version 6" or
            // "Version 5"; any other version returns at once.
            if (VegasInfo.Vegas.Version.Substring(0, 9) != "Version 6" &&
                VegasInfo.Vegas.Version.Substring(0, 9) != "Version 5") {
                return;
            }


            Tracer.Entering();
            if (this.currentProject == null) {
                return;
            }

            // The position is stored only for a floating window that is not minimized.
            if (this.CurrentEntryPointType != EntryPointType.Toolbar && this.WindowState != FormWindowState.Minimized) {
                configInfo.Location = this.Location;
            }
            configInfo.SelectedOnly = this.selectedEventsOnlyCheckbox.Checked;
            configInfo.QuantizeToFrames = EventAdjuster.QuantizeToFrames;
            configInfo.VideoOnly = this.videoOnlyCheckbox.Checked;

            // Saved as display text so InitProjectInfo and RefreshCurrentProject can find the
            // entries again with FindStringExact.
            if (this.startingTimeCombobox.SelectedItem != null) {
                configInfo.StartingTimeSelection = this.startingTimeCombobox.SelectedItem.ToString();
            }
            if (this.timecodePickerEndTime.SelectedItem != null) {
                configInfo.EndTimeSelection = this.timecodePickerEndTime.SelectedItem.ToString();
            }
            configInfo.AdjustmentModeSelection = this.adjustmentModeCombobox.SelectedIndex;
            // Writes all the values gathered above through ConfigInfo.
            configInfo.Update();

            Tracer.Exiting();
        }

        #region User Events
        private void ActionButtonClick(object sender, EventArgs e) {
            QuanoDor.Controls.Diags.Tracer.Entering();
            Tracer.WriteLine("Action Settings...");
            Tracer.WriteLine("Adjusted Length: " + this.timecodePickerEndTime.Timecode);
            Tracer.WriteLine("Adjustment Mode: " + this.adjustmentModeCombobox.SelectedItem.ToString());
            Tracer.WriteLine("Selection Start: " + eventAdjuster.SelectionStart + " Length: " + eventAdjuster.SelectionLength);
            Tracer.WriteLine("Selected Only: " + this.selectedEventsOnlyCheckbox.Checked);
            Tracer.WriteLine("Quantize To Frames: " + EventAdjuster.QuantizeToFrames);

            // The new length, the chosen mode and the two checkbox flags go to the adjuster. The
            // selection it stretches is the one last set by StartingTimeComboboxIndexChanged.
            AdjustmentStatus status = eventAdjuster.AdjustEvents(this.timecodePickerEndTime.Timecode,
                    ((AdjustmentDisplayMode)this.adjustmentModeCombobox.SelectedItem).Mode,
                    this.selectedEventsOnlyCheckbox.Checked,
                    this.videoOnlyCheckbox.Checked);
            VegasInfo.Vegas.UpdateUI();

            QuanoDor.Controls.Diags.Tracer.Exiting();

            // Ok and EventsNotAdjusted close the window, or the host parent in toolbar mode;
            // NoAdjustmentMade keeps it open for another try. EventsNotAdjusted closes first and
            // then reports how many events hit their limit.
            switch (status.Status) {
                case AdjustStatus.Ok:
                    if (this.CurrentEntryPointType == EntryPointType.Toolbar && EntryPointParent != null) {
                        EntryPointParent.Close();
                    } else {
                        this.Close();
                    }
                    break;
                case AdjustStatus.NoAdjustmentMade:
                    this.statusBarPanel.Text = "No adjustments were made";
                    // just let the user adjust their selection if no adjustments were made
                    break;
                case AdjustStatus.EventsNotAdjusted:
                    if (this.CurrentEntryPointType == EntryPointType.Toolbar && EntryPointParent != null) {
                        EntryPointParent.Close();
                    } else {
                        this.Close();
                    }
                    MessageBox.Show(status.MaxedEvents.Length + " events reached their max and could not be adjusted further.", "Max Adjustement Reached");
                    break;
            }
        }

        private void QuantizeToFramesCheckboxCheckedChanged(object sender, EventArgs e) {
            // Flips the static flag that SetNewEndTimecode and OnClosing read, then re-quantizes
            // the current length. The null check covers the designer value, which is null until
            // InitProjectInfo sets a Timecode.
            EventAdjuster.QuantizeToFrames = this.quantizeToFramesCheckbox.Checked;
            // requantize our new length...
            if (this.timecodePickerEndTime.Timecode != null) {
                SetNewEndTimecode(this.timecodePickerEndTime.Timecode);
            }
        }

        private void AdjustmentModeComboboxSelectedIndexChanged(object sender, EventArgs e) {
            AdjustmentDisplayMode mode = (AdjustmentDisplayMode)this.adjustmentModeCombobox.SelectedItem;
            // Only shows a description of the chosen mode; a mode with no case leaves the status
            // text unchanged.
            switch (mode.Mode) {
                case AdjustmentMode.PlaybackRateFirst:
                    this.statusBarPanel.Text = "Preferred adjustment is playback rate first";
                    break;
                case AdjustmentMode.PlaybackRateOnly:
                    this.statusBarPanel.Text = "Only adjust the playback rate";
                    break;
                case AdjustmentMode.VelocityFirst:
                    this.statusBarPanel.Text = "Preferred adjustment is velocity envelope first";
                    break;
                case AdjustmentMode.VelocityOnly:
                    this.statusBarPanel.Text = "Only adjust the velocity envelope";
                    break;
                case AdjustmentMode.Slicing:
                    this.statusBarPanel.Text = "Preferred adjustement is slicing";
                    break;
            }
        }

        private void StatusBar1PanelClick(object sender, StatusBarPanelClickEventArgs e) {
        }

        private void CancelButtonClick(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// A change of format only changes how the same length is written, so it shares the refresh
        /// path with a change of value.
        /// </summary>
        private void TimecodePickerEndTimeSelectedIndexChanged(object sender, EventArgs e) {
            RefreshNewEndText();
        }

        private void TimecodePickerEndTimeTimecodeChanged(object sender, EventArgs e) {
            RefreshNewEndText();
        }
        #endregion
    }
}
