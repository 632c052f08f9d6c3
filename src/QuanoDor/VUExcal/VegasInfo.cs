using System.Collections;
using Sony.Vegas;
using QuanoDor.Controls.EntryPoint;

namespace QuanoDor.VUExcal {
	/// <summary>The Vegas instance and script file that the running script was started with.</summary>
	public class VegasInfo {
		private static Vegas vegas;
		private static string scriptFile;
		private static ProjectInfo projectInfo;

		public VegasInfo(Vegas vegas, string scriptFile) {
			VegasInfo.vegas = vegas;
			VegasInfo.scriptFile = scriptFile;
			VegasInfo.projectInfo = new ProjectInfo(vegas);
		}

		public static Vegas Vegas { get { return vegas; } }

		public static string ScriptFile { get { return scriptFile; } }

		public static ProjectInfo ProjectInfo { get { return projectInfo; } }
	}

	/// <summary>The body of every script this project writes: <c>Main.Start(Vegas, ScriptFile);</c></summary>
	public static class Main {
		public static void Start(Vegas vegas, string scriptFile) {
			new VegasInfo(vegas, scriptFile);
			MainEntryPoint.Start(scriptFile + ".config");
		}
	}

	/// <summary>Queries on the current project of a Vegas instance.</summary>
	public class ProjectInfo {
		private readonly Vegas vegas;

		public ProjectInfo(Vegas vegas) {
			this.vegas = vegas;
		}

		/// <summary>The whole project, then the time selection when there is one, then each region.</summary>
		public VegasSelection[] Selections {
			get {
				ArrayList list = new ArrayList();
				list.Add(new VegasSelection("Project", new Timecode(0), vegas.Project.Length));
				if (vegas.SelectionLength > new Timecode(0)) {
					list.Add(new VegasSelection("Time selection", vegas.SelectionStart, vegas.SelectionLength));
				}
				foreach (Region region in vegas.Project.Regions) {
					list.Add(new VegasSelection("Region: " + region.Label, region.Position, region.Length));
				}
				return (VegasSelection[])list.ToArray(typeof(VegasSelection));
			}
		}

		/// <summary>A new list of the events of the track that lie within start .. start + length.</summary>
		public ArrayList FindEvents(Track track, Timecode start, Timecode length, bool selectedOnly) {
			Timecode end = start + length;
			ArrayList found = new ArrayList();
			foreach (TrackEvent trackEvent in track.Events) {
				if (trackEvent.Start >= start && trackEvent.Start + trackEvent.Length <= end
						&& (!selectedOnly || trackEvent.Selected)) {
					found.Add(trackEvent);
				}
			}
			return found;
		}
	}
}
