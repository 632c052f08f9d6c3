// Stand-in for the Vegas 5 scripting API (Sony.Vegas): Timecode.
using System;
using System.Globalization;

namespace Sony.Vegas
{
    /// <summary>
    /// A time on the timeline held in nanos (100 ns units, as in the host). Frames are counted at
    /// <see cref="FrameRate"/>, the project's rate; text is SMPTE non-drop "hh:mm:ss:ff".
    /// </summary>
    public class Timecode
    {
        /// <summary>The current project's frame rate; the project sets it (default NTSC 29.97).</summary>
        public static double FrameRate = 30000.0 / 1001.0;

        private long nanos;

        public Timecode() { }
        public Timecode(double milliseconds) { nanos = (long)Math.Round(milliseconds * 10000.0); }
        public Timecode(string text) { nanos = Parse(text); }

        public long Nanos { get { return nanos; } }

        /// <summary>The number of whole frames (rounded to the nearest frame); setting it snaps the time to that frame.</summary>
        public long FrameCount
        {
            get { return (long)Math.Round(nanos / FrameNanos); }
            set { nanos = (long)Math.Round(value * FrameNanos); }
        }

        private static double FrameNanos { get { return 1e7 / FrameRate; } }
        private static int NominalRate { get { return Math.Max(1, (int)Math.Round(FrameRate)); } }

        public double ToMilliseconds() { return nanos / 10000.0; }

        public static Timecode FromNanos(long nanos) { return new Timecode { nanos = nanos }; }
        public static Timecode FromSeconds(double seconds) { return new Timecode(seconds * 1000.0); }
        public static Timecode FromFrames(long frames) { return new Timecode { FrameCount = frames }; }
        public static Timecode FromString(string text) { return new Timecode(text); }

        /// <summary>"hh:mm:ss:ff" (';' also accepted, fewer fields count from the right; "-" for negative).</summary>
        private static long Parse(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            string t = text.Trim();
            bool neg = t.StartsWith("-");
            if (neg) t = t.Substring(1);
            string[] parts = t.Split(':', ';');
            if (parts.Length > 4 || t.Length == 0) throw new FormatException("Invalid timecode: " + text);
            long[] f = new long[4];
            for (int i = 0; i < parts.Length; i++)
                f[4 - parts.Length + i] = long.Parse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture);
            long frames = ((f[0] * 60 + f[1]) * 60 + f[2]) * NominalRate + f[3];
            long n = (long)Math.Round(frames * FrameNanos);
            return neg ? -n : n;
        }

        /// <summary>
        /// The text in a ruler format: Timecode "hh:mm:ss:ff", TimecodeWithFrames "hh:mm:ss.ff",
        /// Frames "n", Seconds "s.sss", SecondsWithFrames "s:ff", TimeAndTicks "hh:mm:ss.ttttttt" (100 ns ticks).
        /// </summary>
        public string ToString(RulerFormat format)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            long secs = Math.Abs(FrameCount) / NominalRate, ff = Math.Abs(FrameCount) % NominalRate;
            switch (format)
            {
                case RulerFormat.TimecodeWithFrames: { string t = ToString(); return t.Substring(0, t.Length - 3) + "." + t.Substring(t.Length - 2); }
                case RulerFormat.Frames: return FrameCount.ToString(c);
                case RulerFormat.Seconds: return (nanos / 1e7).ToString("0.000", c);
                case RulerFormat.SecondsWithFrames: return string.Format(c, "{0}{1}:{2:00}", nanos < 0 ? "-" : "", secs, ff);
                case RulerFormat.TimeAndTicks:
                    long n = Math.Abs(nanos), s = n / 10000000;
                    return string.Format(c, "{0}{1:00}:{2:00}:{3:00}.{4:0000000}", nanos < 0 ? "-" : "", s / 3600, s / 60 % 60, s % 60, n % 10000000);
                default: return ToString();
            }
        }

        /// <summary>Reads text written in a ruler format (see ToString(RulerFormat)).</summary>
        public static Timecode FromString(string text, RulerFormat format)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string t = text.Trim();
            switch (format)
            {
                case RulerFormat.TimecodeWithFrames: { int dot = t.LastIndexOf('.'); return new Timecode(dot < 0 ? t : t.Substring(0, dot) + ":" + t.Substring(dot + 1)); }
                case RulerFormat.Frames: return FromFrames(long.Parse(t, NumberStyles.AllowLeadingSign, c));
                case RulerFormat.Seconds: return FromNanos((long)Math.Round(double.Parse(t, NumberStyles.Float, c) * 1e7));
                case RulerFormat.SecondsWithFrames:
                    {
                        string[] p = t.Split(':');
                        if (p.Length != 2) throw new FormatException("Invalid seconds and frames: " + text);
                        return FromFrames(long.Parse(p[0], NumberStyles.None, c) * NominalRate + long.Parse(p[1], NumberStyles.None, c));
                    }
                case RulerFormat.TimeAndTicks:
                    {
                        int dot = t.LastIndexOf('.');
                        long ticks = dot < 0 ? 0 : long.Parse(t.Substring(dot + 1).PadRight(7, '0').Substring(0, 7), NumberStyles.None, c);
                        string[] p = (dot < 0 ? t : t.Substring(0, dot)).Split(':');
                        long secs = 0;
                        foreach (string part in p) secs = secs * 60 + long.Parse(part, NumberStyles.None, c);
                        return FromNanos(secs * 10000000 + ticks);
                    }
                default: return new Timecode(t);
            }
        }

        public override string ToString()
        {
            long frames = Math.Abs(FrameCount);
            int r = NominalRate;
            long secs = frames / r;
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00}:{2:00}:{3:00}:{4:00}",
                nanos < 0 && frames != 0 ? "-" : "", secs / 3600, secs / 60 % 60, secs % 60, frames % r);
        }

        public static Timecode operator +(Timecode a, Timecode b) { return FromNanos(a.nanos + b.nanos); }
        public static Timecode operator -(Timecode a, Timecode b) { return FromNanos(a.nanos - b.nanos); }
        public static bool operator <(Timecode a, Timecode b) { return a.nanos < b.nanos; }
        public static bool operator >(Timecode a, Timecode b) { return a.nanos > b.nanos; }
        public static bool operator <=(Timecode a, Timecode b) { return a.nanos <= b.nanos; }
        public static bool operator >=(Timecode a, Timecode b) { return a.nanos >= b.nanos; }
        public static bool operator ==(Timecode a, Timecode b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
            return a.nanos == b.nanos;
        }
        public static bool operator !=(Timecode a, Timecode b) { return !(a == b); }
        public override bool Equals(object obj) { Timecode t = obj as Timecode; return !ReferenceEquals(t, null) && t.nanos == nanos; }
        public override int GetHashCode() { return nanos.GetHashCode(); }

        /// <summary>A separate Timecode of the same value (null stays null).</summary>
        internal static Timecode Copy(Timecode t) { return ReferenceEquals(t, null) ? null : FromNanos(t.nanos); }
    }
}
