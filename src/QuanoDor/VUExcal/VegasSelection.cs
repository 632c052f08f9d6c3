using Sony.Vegas;

namespace QuanoDor.VUExcal {
	/// <summary>A named span of the timeline; ToString() names it and is how a saved choice is found again.</summary>
	public class VegasSelection {
		private readonly string name;
		private readonly Timecode start;
		private readonly Timecode length;

		public VegasSelection(Timecode start, Timecode length) : this("Selection", start, length) {
		}

		public VegasSelection(string name, Timecode start, Timecode length) {
			this.name = name;
			this.start = start;
			this.length = length;
		}

		public Timecode Start { get { return start; } }

		public Timecode Length { get { return length; } }

		public Timecode End { get { return start + length; } }

		/// <summary>"Project", or the name with its times, e.g. "Region: Intro (00:00:01:00 - 00:00:05:00)".</summary>
		public override string ToString() {
			return name == "Project" ? name : name + " (" + start + " - " + End + ")";
		}
	}
}
