/*
 * Holds a group of option values, each a public field carrying its default, and passes the given
 * SettingsManager with the section name "Timeline" to the SettingsBase constructor. Several values
 * that look like numbers or four-part colon-separated times are stored as strings rather than
 * numeric types.
 */
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.Timeline
{
    internal class ConfigInfo : SettingsBase
    {
        public bool chkABC = false;
        public bool chkSEL = false;
        public bool chkAAC = true;
        public bool chkSTR = true;
        public bool chkIUC = true;
        public bool chkSPC = false;

        public bool chkEGCKeepOrg = true;
        public bool chkEGCDelMarks = true;
        public bool chkEGCMC = false;
        public bool chkEGCDeGap = true;
        public bool chkEGCCursor = false;
        /// <summary>
        /// Kept as text in the same four-field colon-separated form used by the other time-like
        /// strings in this class.
        /// </summary>
        public string txtEGCGapLen = "00:00:00:00";
        public bool chkEGCSubClip = true;
        public bool chkEGCPBRate = false;
        /// <summary>
        /// Stored as a string, not a number, written without a leading zero.
        /// </summary>
        public string numPBRate = ".50";

        public bool chkdmABC = false;
        public bool chkdmSel = false;
        public bool chkdmAAC = true;
        public bool chkdmMrk = true;
        public bool chkdmCMrk = false;
        public bool chkdmReg = false;
        public bool chkdmCD = false;

        public bool chkMarkEvents = false;
        public bool chkMarkRenum = false;
        public bool chkMarkCursor = false;
        public string MarkerIntBox = "00:00:05:00";
        public bool chkRegions = false;
        public bool chkCD = false;
        public bool chkTake = false;
        public bool chkSplit = false;

        public bool chkSelArea = false;
        public bool chkMFill = false;
        public string txtMFill = "10";
        public bool chkComment = false;
        public bool chkDG = false;

        public bool chkDoDissolve = true;
        public bool chkMO = false;
        public string GWDefaultDissolveBox = "00:00:01:00";

        public bool chkGapSel = false;

        public bool chkIgnoreCommand = false;

        /// <summary>
        /// The only int field; every other option is a bool or a string.
        /// </summary>
        public int cmbFPEnv = 0;
        public bool chkVolume = true;
        public bool chkVelocity = true;
        public bool chkComposite = false;
        public string txtFPDist = "00:00:01:00";

        public bool chkTrk = false;
        public bool chkSelTrack = true;
        /// <summary>
        /// Both screen coordinates are strings holding decimal digits.
        /// </summary>
        public string xPos = "50";
        public string yPos = "350";

        public bool chkAutoRegion = true;
        public bool chkDoRegions = true;
        /// <summary>
        /// The escaped backslash makes the stored default c:\ with a single backslash.
        /// </summary>
        public string txtQLDir = "c:\\";
        /// <summary>
        /// Internal, so instances are created only within this assembly.
        /// </summary>
        internal ConfigInfo(SettingsManager manager)
            : base(manager, "Timeline")
        {
        }
    }
}
