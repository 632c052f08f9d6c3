/*
 * Holds the TimeBandit plugin's user settings as public fields with defaults, and passes the
 * SettingsManager and the section name "TimeBandit" to SettingsBase. It also supplies the fixed
 * choice lists for the timecode format and adjustment mode pickers. Each list is rebuilt as a new
 * array on every read.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using QuanoDor.Controls.EntryPoint;
using QuanoDor.Controls.Diags;

using Sony.Vegas;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
	/// <summary>
	/// The ConfigInfo class provides the means to save and retrieve 
	/// setting that the user has configured for the PlugIn.
	/// </summary>
	class ConfigInfo : SettingsBase {
		public bool SelectedOnly = false;

        public bool VideoOnly = true;

        public Point Location = Point.Empty;
		/// <summary>
		/// These two fields have no initializer, so they stay null until they are assigned or
		/// loaded.
		/// </summary>
		public string EndTimeSelection;
		public string StartingTimeSelection;
        public int AdjustmentModeSelection = 0;
        public bool QuantizeToFrames = true;

        internal ConfigInfo(SettingsManager settingsManager)
			: base(settingsManager, "TimeBandit") {
		}

        /// <summary>
        /// AdjustmentType wrappers and RulerFormat enum values are mixed in one object array, so
        /// code that reads an item must check which type it got. Items are returned in the order
        /// they are listed here.
        /// </summary>
        internal object[] TimecodeFormatList
        {
            get
            {
                ArrayList formatList = new ArrayList();
                formatList.AddRange(new object[] {
                    new AdjustmentType("Project Ruler", AdjustmentDisplayType.ProjectRuler),
                    RulerFormat.Timecode,
                    RulerFormat.TimecodeWithFrames,
                    new AdjustmentType("Milliseconds", AdjustmentDisplayType.Milliseconds),
                    new AdjustmentType("Percent", AdjustmentDisplayType.Percent),
                    new AdjustmentType("Rate", AdjustmentDisplayType.Rate),
                    RulerFormat.Frames,
                    RulerFormat.Seconds,
                    RulerFormat.SecondsWithFrames,
                    RulerFormat.TimeAndTicks
                });
                return formatList.ToArray();
            }
        }

        /// <summary>
        /// The five modes come back in this fixed order, and a new array is built on each read.
        /// </summary>
        internal object[] AdjustmentModeList
        {
            get
            {
                return new object[] {
                    new AdjustmentDisplayMode("Playback Rate Preferred", AdjustmentMode.PlaybackRateFirst),
                    new AdjustmentDisplayMode("Velocity Envelope Preferred", AdjustmentMode.VelocityFirst),
                    new AdjustmentDisplayMode("Playback Rate Only", AdjustmentMode.PlaybackRateOnly),
                    new AdjustmentDisplayMode("Velocity Envelope Only", AdjustmentMode.VelocityOnly),
                    new AdjustmentDisplayMode("Slicing Preferred", AdjustmentMode.Slicing)
                };
            }
        }
    }
}
