/*
 * Holds the stored choices for the event properties form as public fields with starting values:
 * video event flags, rates and list choices first, then audio event flags. The constructor passes
 * its manager and the section name "Properties" to the base settings class.
 */
namespace Excalibur.Properties
{
    class ConfigInfo : QuanoDor.Controls.EntryPoint.SettingsBase
    {
        public bool VMute = false;
        public bool VLock = false;
        public bool VLoop = true;
        public bool VAspect = true;
        public bool VInterlace = true;
        /// <summary>
        /// Rates are kept as text, each starting at "1.00", rather than as numbers.
        /// </summary>
        public string VPBRate = "1.00";
        public string VUnderSample = "1.00";
        public int VAlphaType = 0;
        public bool VPB = false;
        public bool VUS = false;
        public bool VAlpha = false;
        public int VResample = 0;
        public int VFieldOrder = 0;
        public bool VR = false;
        public bool VF = false;
        public int VPixelAspect = 0;
        public bool VPA = false;

        /// <summary>
        /// Audio choices start with loop on and every other flag off.
        /// </summary>
        public bool AMute = false;
        public bool ALock = false;
        public bool ALoop = true;
        public bool AInvert = false;
        public bool ANormal = false;

        internal ConfigInfo(QuanoDor.Controls.EntryPoint.SettingsManager manager) : base(manager, "Properties") { }

    }
}
