/*
 * Collects settings for placing labels on the timeline (position, font, colors, count range and
 * region options) and passes them to QL.QckL when Quick Label runs. OnStart loads the saved values
 * from ConfigInfo into the controls and sizes the position trackbars to the project frame. If
 * entry arguments are present, it runs the label action at once and cancels the form. Position is
 * kept in step across text boxes, trackbars and a small sample button moved over a frame box.
 * OnClosing writes the values back when the parent asks to save defaults, and closes the parent
 * after a label run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using QuanoDor.Controls.EntryPoint;
using QuanoDor.Controls.Win32;
using QuanoDor.VUExcal;

namespace Excalibur.QL
{
    /// <summary>
    /// Every position handler reads the project video width or height from VegasInfo.Vegas, so the
    /// preview scales to the project frame rather than a fixed size.
    /// </summary>
    public class QLForm : DockableEntryPointForm
    {
        #region Control Declarations

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkDoRegions;
        private System.Windows.Forms.CheckBox chkAutoRegion;
        private System.Windows.Forms.Button btnQuickLabel;
        private System.Windows.Forms.PictureBox picQL;
        private System.Windows.Forms.TextBox txtYPos;
        private System.Windows.Forms.TextBox txtXPos;
        private System.Windows.Forms.Button btnACBrowse;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.FontDialog QLFont;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Button btnFontColor;
        private System.Windows.Forms.ColorDialog QLColor;
        private System.Windows.Forms.RichTextBox rtbQL;
        private System.Windows.Forms.CheckBox chkChromaKey;
        private System.Windows.Forms.Button btnBGColor;
        private System.Windows.Forms.ColorDialog QLBGColor;
        private System.Windows.Forms.TrackBar tbX;
        private System.Windows.Forms.TrackBar tbY;
        /// <summary>
        /// Disabled multiline box used only as the frame of the position preview; gbVBox is moved
        /// inside its bounds.
        /// </summary>
        private System.Windows.Forms.TextBox txtVPos;
        private System.Windows.Forms.Button gbVBox;
        private System.Windows.Forms.CheckBox chkCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCStart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCEnd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtCInc;
        private System.Windows.Forms.CheckBox chkQLRegion;
        private System.Windows.Forms.CheckBox chkQLRegDown;
        private System.Windows.Forms.CheckBox chkComment;
        private System.Windows.Forms.TextBox txtQLDir;
        #endregion

        /// <summary>
        /// Created in OnStart and read again in OnClosing to store the control values.
        /// </summary>
        ConfigInfo configInfo;
        /// <summary>
        /// Parent captured in OnStart, kept so the tooltip handler can read it and OnClosing can
        /// unsubscribe.
        /// </summary>
        Excalibur excalibur;
        /// <summary>
        /// Set only by btnQuickLabel_Click, so the parent closes only after a label run.
        /// </summary>
        bool CloseParent = false;
       
        public QLForm()
        {
            InitializeComponent();
        }

        protected override void OnStart(EntryPointArgs e)
        {
            configInfo = new ConfigInfo(SettingsManager);
            Common cm = new Common(VegasInfo.Vegas);

            // When this returns false the start is cancelled and none of the controls are filled
            // in.
            bool cr = cm.creg();
            if (!cr)
            {       
                e.Cancel = true;
            }
            else
            {
                // Maximum must be set to the project size before the position text is filled in,
                // since its TextChanged handlers clamp to Maximum and set Value. Otherwise a saved
                // position beyond the designer limits (480/720) would be replaced by the limit.
                tbY.Maximum = VegasInfo.Vegas.Project.Video.Height;
                tbX.Maximum = VegasInfo.Vegas.Project.Video.Width;

                txtXPos.Text = configInfo.xPos;
                txtYPos.Text = configInfo.yPos;
                chkAutoRegion.Checked = configInfo.chkAutoRegion;
                chkDoRegions.Checked = configInfo.chkDoRegions;
                txtQLDir.Text = configInfo.txtQLDir;
                QLFont.Font = configInfo.QLFont;
                QLColor.Color = configInfo.QLColor;
                QLBGColor.Color = configInfo.BGColor;
                chkChromaKey.Checked = configInfo.chkTransBG;
                chkCount.Checked = configInfo.chkCount;
                txtCStart.Text = configInfo.txtCStart;
                txtCEnd.Text = configInfo.txtCEnd;
                txtCInc.Text = configInfo.txtCInc;
                chkQLRegion.Checked = configInfo.chkQLRegion;
                chkQLRegDown.Checked = configInfo.chkQLRegDown;
                chkComment.Checked = configInfo.chkComment;

                // The Y trackbar holds the flipped value, height minus Y; with height 480 and
                // saved Y 100, Value becomes 380.
                tbY.Value = VegasInfo.Vegas.Project.Video.Height - Convert.ToInt32(txtYPos.Text);
                tbX.Value = Convert.ToInt32(txtXPos.Text);

                // Running both scroll handlers rewrites the text boxes from the trackbars and
                // places the sample button before the form is shown.
                tbY_Scroll(this, System.EventArgs.Empty);
                tbX_Scroll(this, System.EventArgs.Empty);

                // Mirrors chkQLRegion_CheckedChanged, because setting Checked to a value it
                // already has raises no event.
                if (chkQLRegion.Checked)
                {
                    chkQLRegDown.Enabled = true;
                    txtCEnd.Enabled = false;
                }
                else
                {
                    chkQLRegDown.Enabled = false;
                    txtCEnd.Enabled = true;
                }

                // With entry arguments the form is never shown: a first element of "QL" runs the
                // label action, any other value just cancels. The return also skips the icon,
                // preview, tooltip subscription and base.OnStart.
                if (e.EntryArgs != null)
                {
                    string sender = (string)((object[])e.EntryArgs)[0];
                    switch (sender)
                    {
                        case "QL": btnQuickLabel_Click(this, System.EventArgs.Empty); break;
                    }
                    e.Cancel = true;
                    return;
                }
              
                // The icon path is resolved from the folder of the running script file.
                picQL.Image = new Bitmap(Path.Combine(Path.GetDirectoryName(QuanoDor.VUExcal.VegasInfo.ScriptFile),
                    "Ind/QL/QuickLabel.js.png"));
                
                // Applies the saved font and colors to the preview text so it matches what QckL
                // will receive.
                if (configInfo.QLFont != null)
                {
                    rtbQL.SelectAll();
                    rtbQL.SelectionFont = configInfo.QLFont;
                    rtbQL.SelectionColor = configInfo.QLColor;
                    rtbQL.Font = configInfo.QLFont;
                    rtbQL.ForeColor = configInfo.QLColor;
                    rtbQL.Text = "Sample";
                    rtbQL.BackColor = QLBGColor.Color;
                }
            }
          
            // Only a parent of type Excalibur and an uncancelled start lead to a tooltip
            // subscription.
            excalibur = EntryPointParent as Excalibur;
            if (excalibur != null && !e.Cancel)
            {
                // This keeps this form's tooltips in step with the parent's tooltip setting.
                // OnClosing removes the handler again.
                excalibur.ShowTooltipsChanged += new EventHandler(Excalibur_ShowTooltipsChanged);
                toolTip1.Active = excalibur.ShowTooltips;
            }
            
            base.OnStart(e);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Win32Api.WordWrapTooltip(toolTip1);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Excalibur excalibur = EntryPointParent as Excalibur;
            // The parent's SaveDefaults flag decides whether anything is stored; Update runs once,
            // after every field is assigned.
            if (excalibur != null && excalibur.SaveDefaults) {
                configInfo.xPos = txtXPos.Text;
                configInfo.yPos = txtYPos.Text;
                configInfo.chkAutoRegion = chkAutoRegion.Checked;
                configInfo.chkDoRegions = chkDoRegions.Checked;
                configInfo.txtQLDir = txtQLDir.Text;
                configInfo.QLFont = QLFont.Font;
                configInfo.QLColor = QLColor.Color;
                configInfo.BGColor = QLBGColor.Color;
                configInfo.chkTransBG = chkChromaKey.Checked;
                configInfo.chkCount = chkCount.Checked;
                configInfo.txtCStart = txtCStart.Text;
                configInfo.txtCEnd = txtCEnd.Text;
                configInfo.txtCInc = txtCInc.Text;
                configInfo.chkQLRegion = chkQLRegion.Checked;
                configInfo.chkQLRegDown = chkQLRegDown.Checked;
                configInfo.chkComment = chkComment.Checked;

                configInfo.Update();
            }
            // After a label run, closing this form closes the whole parent window too.
            if (EntryPointParent is Excalibur && CloseParent) ((Excalibur)EntryPointParent).Close();
            // Removing a new delegate instance works because delegates compare equal by target and
            // method; it does nothing if no handler was added.
            if (this.excalibur != null) this.excalibur.ShowTooltipsChanged -= new EventHandler(Excalibur_ShowTooltipsChanged);
            base.OnClosing(e);
        }

        /// <summary>
        /// Builds the controls and wires every event handler used below; the trackbar maxima set
        /// here are replaced in OnStart.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkAutoRegion = new System.Windows.Forms.CheckBox();
            this.chkDoRegions = new System.Windows.Forms.CheckBox();
            this.btnQuickLabel = new System.Windows.Forms.Button();
            this.txtYPos = new System.Windows.Forms.TextBox();
            this.txtXPos = new System.Windows.Forms.TextBox();
            this.btnACBrowse = new System.Windows.Forms.Button();
            this.txtQLDir = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.chkQLRegDown = new System.Windows.Forms.CheckBox();
            this.chkQLRegion = new System.Windows.Forms.CheckBox();
            this.txtCInc = new System.Windows.Forms.TextBox();
            this.txtCEnd = new System.Windows.Forms.TextBox();
            this.txtCStart = new System.Windows.Forms.TextBox();
            this.chkCount = new System.Windows.Forms.CheckBox();
            this.tbY = new System.Windows.Forms.TrackBar();
            this.tbX = new System.Windows.Forms.TrackBar();
            this.chkChromaKey = new System.Windows.Forms.CheckBox();
            this.btnBGColor = new System.Windows.Forms.Button();
            this.rtbQL = new System.Windows.Forms.RichTextBox();
            this.btnFontColor = new System.Windows.Forms.Button();
            this.btnFont = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gbVBox = new System.Windows.Forms.Button();
            this.txtVPos = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.picQL = new System.Windows.Forms.PictureBox();
            this.QLFont = new System.Windows.Forms.FontDialog();
            this.QLColor = new System.Windows.Forms.ColorDialog();
            this.QLBGColor = new System.Windows.Forms.ColorDialog();
            this.chkComment = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.tbY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbX)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkAutoRegion
            // 
            this.chkAutoRegion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkAutoRegion.Location = new System.Drawing.Point(328, 152);
            this.chkAutoRegion.Name = "chkAutoRegion";
            this.chkAutoRegion.Size = new System.Drawing.Size(184, 16);
            this.chkAutoRegion.TabIndex = 11;
            this.chkAutoRegion.Text = "Auto Create Regions on Events";
            this.toolTip1.SetToolTip(this.chkAutoRegion, "Automatically create a region for each event on the timeline and use the Take Name" +
        " as the label.");
            // 
            // chkDoRegions
            // 
            this.chkDoRegions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDoRegions.Location = new System.Drawing.Point(176, 152);
            this.chkDoRegions.Name = "chkDoRegions";
            this.chkDoRegions.Size = new System.Drawing.Size(144, 16);
            this.chkDoRegions.TabIndex = 10;
            this.chkDoRegions.Text = "Label for each Region";
            this.toolTip1.SetToolTip(this.chkDoRegions, "Set a label for each region on the timeline.");
            this.chkDoRegions.CheckedChanged += new System.EventHandler(this.chkDoRegions_CheckedChanged);
            // 
            // btnQuickLabel
            // 
            this.btnQuickLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuickLabel.Location = new System.Drawing.Point(8, 16);
            this.btnQuickLabel.Name = "btnQuickLabel";
            this.btnQuickLabel.Size = new System.Drawing.Size(120, 32);
            this.btnQuickLabel.TabIndex = 19;
            this.btnQuickLabel.Text = "Quick Label";
            this.toolTip1.SetToolTip(this.btnQuickLabel, "Add a series of labels with individualized info for each item.");
            this.btnQuickLabel.Click += new System.EventHandler(this.btnQuickLabel_Click);
            // 
            // txtYPos
            // 
            this.txtYPos.Location = new System.Drawing.Point(176, 48);
            this.txtYPos.Name = "txtYPos";
            this.txtYPos.Size = new System.Drawing.Size(56, 20);
            this.txtYPos.TabIndex = 1;
            this.txtYPos.Text = "";
            this.txtYPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtYPos, "Position of the upper left corner of the logo in relation to the full screen. (0" +
        ",0) is the upper left corner of the screen and (720,480) is the lower right corn" +
        "er of the screen (NTSC). Distance down from the top.");
            this.txtYPos.TextChanged += new System.EventHandler(this.txtYPos_TextChanged);
            // 
            // txtXPos
            // 
            this.txtXPos.Location = new System.Drawing.Point(448, 120);
            this.txtXPos.Name = "txtXPos";
            this.txtXPos.Size = new System.Drawing.Size(56, 20);
            this.txtXPos.TabIndex = 4;
            this.txtXPos.Text = "";
            this.txtXPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtXPos, "Position of the upper left corner of the logo in relation to the full screen. (0" +
        ",0) is the upper left corner of the screen and (720,480) is the lower right corn" +
        "er of the screen (NTSC). Distance over from the left.");
            this.txtXPos.TextChanged += new System.EventHandler(this.txtXPos_TextChanged);
            // 
            // btnACBrowse
            // 
            this.btnACBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnACBrowse.Location = new System.Drawing.Point(712, 272);
            this.btnACBrowse.Name = "btnACBrowse";
            this.btnACBrowse.Size = new System.Drawing.Size(40, 20);
            this.btnACBrowse.TabIndex = 18;
            this.btnACBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnACBrowse, "Click here to specify a new save directory.");
            this.btnACBrowse.Click += new System.EventHandler(this.btnACBrowse_Click);
            // 
            // txtQLDir
            // 
            this.txtQLDir.BackColor = System.Drawing.SystemColors.Control;
            this.txtQLDir.Enabled = false;
            this.txtQLDir.Location = new System.Drawing.Point(288, 272);
            this.txtQLDir.Name = "txtQLDir";
            this.txtQLDir.Size = new System.Drawing.Size(408, 20);
            this.txtQLDir.TabIndex = 20;
            this.txtQLDir.Text = "";
            this.toolTip1.SetToolTip(this.txtQLDir, "Directory for storing all of the renders.");
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(176, 272);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(112, 16);
            this.label39.TabIndex = 19;
            this.label39.Text = "Storage Directory";
            this.toolTip1.SetToolTip(this.label39, "Directory for storing all of the renders.");
            // 
            // chkQLRegDown
            // 
            this.chkQLRegDown.Enabled = false;
            this.chkQLRegDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkQLRegDown.Location = new System.Drawing.Point(656, 232);
            this.chkQLRegDown.Name = "chkQLRegDown";
            this.chkQLRegDown.Size = new System.Drawing.Size(168, 16);
            this.chkQLRegDown.TabIndex = 17;
            this.chkQLRegDown.Text = "Count Down";
            this.toolTip1.SetToolTip(this.chkQLRegDown, "Check to count down instead of up");
            // 
            // chkQLRegion
            // 
            this.chkQLRegion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkQLRegion.Location = new System.Drawing.Point(496, 232);
            this.chkQLRegion.Name = "chkQLRegion";
            this.chkQLRegion.Size = new System.Drawing.Size(136, 16);
            this.chkQLRegion.TabIndex = 16;
            this.chkQLRegion.Text = "Fill Selection Area";
            this.toolTip1.SetToolTip(this.chkQLRegion, "Fill only the area of the timeline in the selection area");
            this.chkQLRegion.CheckedChanged += new System.EventHandler(this.chkQLRegion_CheckedChanged);
            // 
            // txtCInc
            // 
            this.txtCInc.Location = new System.Drawing.Point(728, 200);
            this.txtCInc.Name = "txtCInc";
            this.txtCInc.Size = new System.Drawing.Size(88, 20);
            this.txtCInc.TabIndex = 15;
            this.txtCInc.Text = "";
            this.toolTip1.SetToolTip(this.txtCInc, "Increment/Decrement time to be used for the changing the time (is ruler format de" +
        "pendent)");
            // 
            // txtCEnd
            // 
            this.txtCEnd.Location = new System.Drawing.Point(552, 200);
            this.txtCEnd.Name = "txtCEnd";
            this.txtCEnd.Size = new System.Drawing.Size(88, 20);
            this.txtCEnd.TabIndex = 14;
            this.txtCEnd.Text = "";
            this.toolTip1.SetToolTip(this.txtCEnd, "Ending time to use for the count (is ruler format dependent)");
            // 
            // txtCStart
            // 
            this.txtCStart.Location = new System.Drawing.Point(392, 200);
            this.txtCStart.Name = "txtCStart";
            this.txtCStart.Size = new System.Drawing.Size(88, 20);
            this.txtCStart.TabIndex = 13;
            this.txtCStart.Text = "";
            this.toolTip1.SetToolTip(this.txtCStart, "Beginning time to use for the count (is ruler format dependent)");
            // 
            // chkCount
            // 
            this.chkCount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkCount.Location = new System.Drawing.Point(176, 208);
            this.chkCount.Name = "chkCount";
            this.chkCount.Size = new System.Drawing.Size(144, 16);
            this.chkCount.TabIndex = 12;
            this.chkCount.Text = "Count Up/Down";
            this.toolTip1.SetToolTip(this.chkCount, "Make labels that count up or down.");
            this.chkCount.CheckedChanged += new System.EventHandler(this.chkCount_CheckedChanged);
            // 
            // tbY
            // 
            this.tbY.AutoSize = false;
            this.tbY.Location = new System.Drawing.Point(240, 16);
            this.tbY.Maximum = 480;
            this.tbY.Name = "tbY";
            this.tbY.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tbY.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tbY.Size = new System.Drawing.Size(32, 104);
            this.tbY.TabIndex = 2;
            this.tbY.TickFrequency = 40;
            this.toolTip1.SetToolTip(this.tbY, "Position of the upper left corner of the logo in relation to the full screen. (0" +
        ",0) is the upper left corner of the screen and (720,480) is the lower right corn" +
        "er of the screen (NTSC). Distance down from the top.");
            this.tbY.Scroll += new System.EventHandler(this.tbY_Scroll);
            // 
            // tbX
            // 
            this.tbX.AutoSize = false;
            this.tbX.Location = new System.Drawing.Point(264, 112);
            this.tbX.Maximum = 720;
            this.tbX.Name = "tbX";
            this.tbX.Size = new System.Drawing.Size(184, 32);
            this.tbX.TabIndex = 3;
            this.tbX.TickFrequency = 50;
            this.toolTip1.SetToolTip(this.tbX, "Position of the upper left corner of the logo in relation to the full screen. (0" +
        ",0) is the upper left corner of the screen and (720,480) is the lower right corn" +
        "er of the screen (NTSC). Distance over from the left.");
            this.tbX.Scroll += new System.EventHandler(this.tbX_Scroll);
            // 
            // chkChromaKey
            // 
            this.chkChromaKey.Location = new System.Drawing.Point(672, 48);
            this.chkChromaKey.Name = "chkChromaKey";
            this.chkChromaKey.Size = new System.Drawing.Size(152, 16);
            this.chkChromaKey.TabIndex = 8;
            this.chkChromaKey.Text = "Transparent Background";
            this.toolTip1.SetToolTip(this.chkChromaKey, "Check this box if you wish to have a transparent background (i.e. NO background)");
            this.chkChromaKey.CheckedChanged += new System.EventHandler(this.chkChromaKey_CheckedChanged);
            // 
            // btnBGColor
            // 
            this.btnBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBGColor.Location = new System.Drawing.Point(672, 16);
            this.btnBGColor.Name = "btnBGColor";
            this.btnBGColor.Size = new System.Drawing.Size(104, 24);
            this.btnBGColor.TabIndex = 7;
            this.btnBGColor.Text = "Background Color";
            this.toolTip1.SetToolTip(this.btnBGColor, "Choose the color to use as a background behind the font.");
            this.btnBGColor.Click += new System.EventHandler(this.btnBGColor_Click);
            // 
            // rtbQL
            // 
            this.rtbQL.Location = new System.Drawing.Point(552, 80);
            this.rtbQL.Name = "rtbQL";
            this.rtbQL.ReadOnly = true;
            this.rtbQL.Size = new System.Drawing.Size(264, 80);
            this.rtbQL.TabIndex = 9;
            this.rtbQL.Text = "Sample";
            this.toolTip1.SetToolTip(this.rtbQL, "Preview of the chosen font, style, and colors.");
            // 
            // btnFontColor
            // 
            this.btnFontColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFontColor.Location = new System.Drawing.Point(552, 48);
            this.btnFontColor.Name = "btnFontColor";
            this.btnFontColor.Size = new System.Drawing.Size(104, 24);
            this.btnFontColor.TabIndex = 6;
            this.btnFontColor.Text = "Font Color";
            this.toolTip1.SetToolTip(this.btnFontColor, "Choose the color to be used for the label text.");
            this.btnFontColor.Click += new System.EventHandler(this.btnFontColor_Click);
            // 
            // btnFont
            // 
            this.btnFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFont.Location = new System.Drawing.Point(552, 16);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(104, 24);
            this.btnFont.TabIndex = 5;
            this.btnFont.Text = "Font Style";
            this.toolTip1.SetToolTip(this.btnFont, "Choose the font and style of font to be used on the labels");
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkComment);
            this.groupBox5.Controls.Add(this.chkQLRegDown);
            this.groupBox5.Controls.Add(this.chkQLRegion);
            this.groupBox5.Controls.Add(this.txtCInc);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.txtCEnd);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.txtCStart);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.chkCount);
            this.groupBox5.Controls.Add(this.gbVBox);
            this.groupBox5.Controls.Add(this.tbY);
            this.groupBox5.Controls.Add(this.tbX);
            this.groupBox5.Controls.Add(this.txtVPos);
            this.groupBox5.Controls.Add(this.chkChromaKey);
            this.groupBox5.Controls.Add(this.btnBGColor);
            this.groupBox5.Controls.Add(this.rtbQL);
            this.groupBox5.Controls.Add(this.btnFontColor);
            this.groupBox5.Controls.Add(this.btnFont);
            this.groupBox5.Controls.Add(this.btnACBrowse);
            this.groupBox5.Controls.Add(this.txtQLDir);
            this.groupBox5.Controls.Add(this.label39);
            this.groupBox5.Controls.Add(this.txtYPos);
            this.groupBox5.Controls.Add(this.txtXPos);
            this.groupBox5.Controls.Add(this.chkAutoRegion);
            this.groupBox5.Controls.Add(this.chkDoRegions);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.picQL);
            this.groupBox5.Controls.Add(this.btnQuickLabel);
            this.groupBox5.Location = new System.Drawing.Point(4, 0);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(832, 320);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(656, 208);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 36;
            this.label4.Text = "Change By";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(496, 208);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 34;
            this.label3.Text = "End Time";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(328, 208);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 32;
            this.label2.Text = "Start Time";
            // 
            // gbVBox
            // 
            this.gbVBox.Enabled = false;
            this.gbVBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.gbVBox.Location = new System.Drawing.Point(328, 48);
            this.gbVBox.Name = "gbVBox";
            this.gbVBox.Size = new System.Drawing.Size(40, 16);
            this.gbVBox.TabIndex = 30;
            this.gbVBox.Text = "Sample";
            this.gbVBox.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtVPos
            // 
            this.txtVPos.Enabled = false;
            this.txtVPos.Location = new System.Drawing.Point(272, 24);
            this.txtVPos.Multiline = true;
            this.txtVPos.Name = "txtVPos";
            this.txtVPos.Size = new System.Drawing.Size(168, 88);
            this.txtVPos.TabIndex = 26;
            this.txtVPos.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(176, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "Position:";
            // 
            // picQL
            // 
            this.picQL.Location = new System.Drawing.Point(144, 24);
            this.picQL.Name = "picQL";
            this.picQL.Size = new System.Drawing.Size(16, 16);
            this.picQL.TabIndex = 9;
            this.picQL.TabStop = false;
            // 
            // chkComment
            // 
            this.chkComment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkComment.Location = new System.Drawing.Point(328, 176);
            this.chkComment.Name = "chkComment";
            this.chkComment.Size = new System.Drawing.Size(240, 16);
            this.chkComment.TabIndex = 37;
            this.chkComment.Text = "Name Regions with Comment instead of Name";
            this.toolTip1.SetToolTip(this.chkComment, "Use the take Comment as the region label instead of the Take Name.");
            // 
            // QLForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(840, 548);
            this.Controls.Add(this.groupBox5);
            this.DockPadding.Bottom = 3;
            this.DockPadding.Top = 3;
            this.Name = "QLForm";
            this.Text = "Quick Label";
            ((System.ComponentModel.ISupportInitialize)(this.tbY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbX)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void Excalibur_ShowTooltipsChanged(object sender, EventArgs e)
        {
            // Lets the parent switch this form's tooltips on or off while it is open.
            if (excalibur != null) toolTip1.Active = excalibur.ShowTooltips;
        }

        private void btnQuickLabel_Click(object sender, System.EventArgs e)
        {
            // Also called directly from OnStart for the "QL" entry argument, before the form is
            // shown.
            Timeline.Timeline Tl = new Timeline.Timeline(VegasInfo.Vegas);

            QL QlObj = new QL(VegasInfo.Vegas);

            if (chkAutoRegion.Checked == true && chkDoRegions.Checked == true)
            {
                // Runs only when both region boxes are checked, and finishes before QckL is
                // called.
                Tl.MarkerWizard(true, false, "00:00:00:00", false, true, true, false, false, false, false, "1", chkComment.Checked);
            }

            // These parse with the current culture; empty or non-numeric text takes the position
            // the trackbars show.
            float xIn, yIn;
            if (!float.TryParse(this.txtXPos.Text, out xIn)) xIn = tbX.Value;
            // The fallback converts the flipped trackbar value back to a distance from the top.
            if (!float.TryParse(this.txtYPos.Text, out yIn)) yIn = VegasInfo.Vegas.Project.Video.Height - tbY.Value;

            QlObj.QckL(xIn,
                       yIn,
                       this.chkDoRegions.Checked,
                       this.txtQLDir.Text,
                       this.QLFont.Font,
                       this.QLColor.Color,
                       this.QLBGColor.Color,
                       this.chkChromaKey.Checked,
                       this.chkCount.Checked,
                       this.txtCStart.Text,
                       this.txtCEnd.Text,
                       this.txtCInc.Text,
                       this.chkQLRegion.Checked,
                       this.chkQLRegDown.Checked);
            // Closing here leads into OnClosing, which saves settings and then closes the parent
            // because of this flag.
            CloseParent = true;
            this.Close();
        }

        private void btnACBrowse_Click(object sender, System.EventArgs e)
        {
            Common cm = new Common(VegasInfo.Vegas);
            // txtQLDir is disabled, so this browse result is the only way its text changes; the
            // current text is passed in as the starting value.
            txtQLDir.Text = cm.GetSaveDir(txtQLDir.Text);
        }
   
        //Doing fonts
        private void btnFont_Click(object sender, System.EventArgs e)
        {
            QLFont.ShowEffects = true;
            // The dialog result is not checked; on cancel Font keeps its previous value, and the
            // preview simply reapplies it.
            QLFont.ShowDialog();
            rtbQL.SelectAll();
            rtbQL.SelectionFont = QLFont.Font;
        }

        private void btnFontColor_Click(object sender, System.EventArgs e)
        {
            QLColor.AnyColor = true;
            // As with the font, a cancelled dialog leaves Color unchanged and the preview keeps
            // the same color.
            QLColor.ShowDialog();
            rtbQL.SelectAll();
            rtbQL.SelectionColor = QLColor.Color;
        }

        private void chkChromaKey_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking or unchecking the box turns the preview white; QLBGColor itself is left
            // unchanged.
            rtbQL.BackColor = Color.FromArgb(255, 255, 255);
        }

        private void btnBGColor_Click(object sender, System.EventArgs e)
        {
            // Unchecking may raise chkChromaKey_CheckedChanged and whiten the preview, which the
            // chosen color then overwrites.
            this.chkChromaKey.Checked = false;
            QLBGColor.AnyColor = true;
            QLBGColor.ShowDialog();
            rtbQL.BackColor = this.QLBGColor.Color;
        }

        // Movement

        private void tbY_Scroll(object sender, System.EventArgs e)
        {
            // Converts the flipped trackbar value to Y; with height 480 and Value 380, Y is 100,
            // modPos is 100*100/480 = 20 in integer math, and the sample's Top becomes 24 +
            // 88*20/100 = 41.
            int yPosInt = VegasInfo.Vegas.Project.Video.Height - tbY.Value;
            // Writing the text raises txtYPos_TextChanged, which sets the same trackbar value back
            // and calls this method again.
            txtYPos.Text = yPosInt.ToString();
            int modPos = yPosInt * 100 / VegasInfo.Vegas.Project.Video.Height;
            gbVBox.Top = (txtVPos.Top + (txtVPos.Height * modPos / 100));
        }

        private void tbX_Scroll(object sender, System.EventArgs e)
        {
            txtXPos.Text = tbX.Value.ToString();
            int xPosInt = tbX.Value;
            // With width 720 and Value 360, modPos is 50 and the sample's Left becomes 272 +
            // 168*50/100 = 356.
            int modPos = xPosInt * 100 / VegasInfo.Vegas.Project.Video.Width;
            gbVBox.Left = (txtVPos.Left + (txtVPos.Width * modPos / 100));
        }

        private void txtYPos_TextChanged(object sender, System.EventArgs e)
        {
            int yText;
            // Text that is not an integer, including empty text while typing, leaves the trackbar
            // and preview unchanged.
            if (!int.TryParse(txtYPos.Text, out yText)) return;
            int yPos = VegasInfo.Vegas.Project.Video.Height - yText;
            // Clamping keeps typed values outside 0 to the project height from being assigned to
            // Value.
            if (yPos < tbY.Minimum) yPos = tbY.Minimum;
            if (yPos > tbY.Maximum) yPos = tbY.Maximum;
            tbY.Value = yPos;
            this.tbY_Scroll(this, System.EventArgs.Empty);
        }

        private void txtXPos_TextChanged(object sender, System.EventArgs e)
        {
            int xPos;
            if (!int.TryParse(txtXPos.Text, out xPos)) return;
            // Values outside 0 to the project width are clamped before they reach the trackbar.
            if (xPos < tbX.Minimum) xPos = tbX.Minimum;
            if (xPos > tbX.Maximum) xPos = tbX.Maximum;
            tbX.Value = xPos;
            this.tbX_Scroll(this, System.EventArgs.Empty);
        }

        private void chkDoRegions_CheckedChanged(object sender, System.EventArgs e)
        {
            // Region labels and counting exclude each other. Clearing the other box raises its
            // handler, but that handler acts only when its box is checked, so the pair cannot
            // loop.
            if (chkDoRegions.Checked)
                chkCount.Checked = false;
        }

        private void chkCount_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCount.Checked)
                chkDoRegions.Checked = false;
        }

        private void chkQLRegion_CheckedChanged(object sender, System.EventArgs e)
        {
            // Filling the selection area makes the end time unused and enables the count-down
            // option, matching the setup in OnStart.
            if (chkQLRegion.Checked)
            {
                chkQLRegDown.Enabled = true;
                txtCEnd.Enabled = false;
            }
            else
            {
                chkQLRegDown.Enabled = false;
                txtCEnd.Enabled = true;
            }
        }

    }
}
