using Sony.Vegas;

namespace QuanoDor.VUExcal {
	/// <summary>A Timecode seen in nanos (Vegas units of 100 ns), compared by value.</summary>
	public class VegasTimecode {
		private readonly long nanos;

		public VegasTimecode(Timecode timecode) {
			nanos = timecode.Nanos;
		}

		public long Nanos { get { return nanos; } }

		public static Timecode FromSeconds(double seconds) {
			return new Timecode(seconds * 1000.0);
		}

		public static Timecode FromMilliseconds(double milliseconds) {
			return new Timecode(milliseconds);
		}

		/// <summary>Rounds the timecode in place to the nearest frame of the project.</summary>
		public static void Quantize(Timecode timecode) {
			// FrameCount is the nearest frame; setting it snaps the time to that frame.
			timecode.FrameCount = timecode.FrameCount;
		}

		public static bool operator ==(VegasTimecode a, VegasTimecode b) {
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(VegasTimecode a, VegasTimecode b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			VegasTimecode other = obj as VegasTimecode;
			return !ReferenceEquals(other, null) && other.nanos == nanos;
		}

		public override int GetHashCode() {
			return nanos.GetHashCode();
		}
	}
}
