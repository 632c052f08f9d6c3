/*
 * Holds the Velocity tool's option values as public fields with string and boolean defaults, and
 * passes the manager and the name "Velocity" to the base settings class.
 */
namespace Excalibur.Velocity {
	internal class ConfigInfo : QuanoDor.Controls.EntryPoint.SettingsBase {
		
		public bool chkFreeze = false;
		public bool chkVMark = false;
		public bool chkVRev = false;
		public string VSpeedBox = "300";
		public bool chkVCursor = false;
		public string DurLenBox = "00:00:10:00";
		public bool chkPDur = false;
		public string numPBpbRate = ".50";
		public string numUnderSample = "1.00";
		
		internal ConfigInfo(QuanoDor.Controls.EntryPoint.SettingsManager manager) : base(manager, "Velocity") {
		
		}
	}
}
