/*
 * Holds the MultiCam settings as public fields with default values, built on SettingsBase and
 * bound to a SettingsManager under the name "MultiCam".
 */
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.MultiCam
{
    class ConfigInfo : SettingsBase
    {
        /// <summary>
        /// t1box to t4box have no initializer, so they start as null, unlike the other string
        /// fields, which start as "" or a set text.
        /// </summary>
        public string t1box;
        public string t2box;
        public string t3box;
        public string t4box;
        public bool chkAutoPIP = true;
        public int PIPBox = 0;
        public bool chkSAutoSel = true;
        public bool chkSyncISA = false;
        public bool chkAddOverlay = true;
        public string cmbTColor = "";
        public bool chkVolEnv = true;
        public bool chkMM = false;
        public bool chkCamName = false;
        public bool chkSRenderPIP = false;
        public string cmbSRenderType = "";
        /// <summary>
        /// The default is kept as text, not parsed here.
        /// </summary>
        public string DefaultDissolveBox = "00:00:00:16";
        public bool chkMCSelArea = false;
        public bool chkStartPos = false;
        public bool chkAltCams = false;
        public bool chkRemMark = false;
        public bool chkRemPIP = true;
        public bool chkMTTakes = true;
        public bool chkConsec = false;
        public bool chkLMark = false;
        public bool chkClearMaster = true;
        public int cmbDissPos = 0;
        public bool chkRemTracks = false;
        /// <summary>
        /// Kept as a string, not an int.
        /// </summary>
        public string txtTallyCam = "365";

        /// <summary>
        /// Internal, so only code in this assembly can create it.
        /// </summary>
        internal ConfigInfo(SettingsManager manager) : base(manager, "MultiCam")
        { }
    }
}
