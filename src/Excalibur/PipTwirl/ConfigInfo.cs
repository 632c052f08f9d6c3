/*
 * Holds the PipTwirl settings as public fields with their default values, and registers them with
 * a settings manager under the name "PipTwirl".
 */
using System.Windows.Forms;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.PipTwirl
{
    internal class ConfigInfo : SettingsBase
    {
        /// <summary>
        /// Numeric defaults such as "3" are stored as strings, not numbers, so any code that reads
        /// them as numbers must parse them first.
        /// </summary>
        public string numvwWidth = "3";
        public string numvwHeight = "3";
        public bool chkvwGoDown = false;
        public int cmbvwBorderList = 0;
        public bool chkISA = true;
        public bool chkTrackPos = false;
        public string numrpSize = "50";
        public string numrpESize = "50";
        public string txtrpBorder = "5";
        public string txtrpBAngle = "-15";
        public string txtrpEAngle = "15";
        public bool chkrpBW = true;
        public bool chkrpBlur = true;
        public string numPipSize = "25";
        public int cmbPIPLoc = 7;
        public int cmbPIPBorder = 0;
        public bool chkSelArea = false;
        public string txtSelTime = "00:00:00:15";
        public string txtsvShift = "4";
        public string numsvOpacMid = "50";
        public string numsvOpacTop = "30";
        public int cmbWS = 0;
        public string numntBegSize = "10";
        public string numntEndSize = "100";
        public string txtntNumSpins = "5";
        public string numNoSpin = "30";
        public string txtSpAngle = "45";

        /// <summary>
        /// C# runs field initializers before the base constructor, so every default above is
        /// already set when SettingsBase receives the manager and name.
        /// </summary>
        internal ConfigInfo(SettingsManager manager)
            : base(manager, "PipTwirl")
        { }
    }
}
