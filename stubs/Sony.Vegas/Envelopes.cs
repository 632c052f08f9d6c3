// Stand-in for the Vegas 5 scripting API (Sony.Vegas): envelopes of tracks, busses and events.
using System;

namespace Sony.Vegas
{
    /// <summary>Kinds of envelope. Plug-in parameter envelopes use other values (e.g. 301).</summary>
    public enum EnvelopeType
    {
        Volume = 1, Pan = 2, Mute = 3, Composite = 4, FadeToColor = 5, Velocity = 6, Fade = 7,
    }

    /// <summary>One point of an envelope: X is the time (relative to the event for event envelopes).</summary>
    public class EnvelopePoint
    {
        private Timecode x;
        internal EnvelopePoints Owner;

        public EnvelopePoint(Timecode x, double y) { this.x = x; Y = y; }

        /// <summary>Setting X keeps the owning list in time order.</summary>
        public Timecode X
        {
            get { return x; }
            set { x = value; if (Owner != null) Owner.Sort(); }
        }

        public double Y { get; set; }

        public EnvelopePoint Clone() { return new EnvelopePoint(new Timecode(x.ToMilliseconds()), Y); }
    }

    /// <summary>The points of an envelope, kept in time order.</summary>
    public class EnvelopePoints : StandInList<EnvelopePoint>
    {
        /// <summary>Inserts by time; a point at the time of an existing one replaces it.</summary>
        public override void Add(EnvelopePoint point)
        {
            if (point == null) throw new ArgumentNullException("point");
            EnvelopePoint same = GetPointAtX(point.X);
            if (same != null) Remove(same);
            int i = 0;
            while (i < Items.Count && Items[i].X.ToMilliseconds() <= point.X.ToMilliseconds()) i++;
            Items.Insert(i, point);
            point.Owner = this;
        }

        public override void Remove(EnvelopePoint point)
        {
            if (Items.Remove(point)) point.Owner = null;
        }

        public override void Clear()
        {
            foreach (EnvelopePoint p in Items) p.Owner = null;
            Items.Clear();
        }

        /// <summary>The point at exactly that time (to a hundredth of a millisecond), or null.</summary>
        public EnvelopePoint GetPointAtX(Timecode x)
        {
            double ms = x.ToMilliseconds();
            foreach (EnvelopePoint p in Items) if (Math.Abs(p.X.ToMilliseconds() - ms) < 0.01) return p;
            return null;
        }

        internal void Sort()
        {
            EnvelopePoint[] all = Items.ToArray();
            Items.Clear();
            foreach (EnvelopePoint p in all) { p.Owner = null; Add(p); }
        }
    }

    /// <summary>An envelope: a value over time given by points, straight lines between them.</summary>
    public class Envelope
    {
        public Envelope(EnvelopeType type)
        {
            Type = type;
            Name = Enum.IsDefined(typeof(EnvelopeType), type) ? type.ToString() : "Envelope " + (int)type;
            Points = new EnvelopePoints();
        }

        public EnvelopeType Type { get; private set; }
        public string Name { get; set; }
        public EnvelopePoints Points { get; private set; }

        /// <summary>The level of a fresh envelope of this type (unity gain, centre pan, full speed).</summary>
        public double DefaultValue
        {
            get
            {
                switch (Type)
                {
                    case EnvelopeType.Volume: case EnvelopeType.Composite: case EnvelopeType.Velocity: case EnvelopeType.Fade: return 1.0;
                    default: return 0.0;
                }
            }
        }

        /// <summary>The value at a time: linear between points, held before the first and after the last.</summary>
        public double ValueAt(Timecode position)
        {
            int n = Points.Count;
            if (n == 0) return DefaultValue;
            double ms = position.ToMilliseconds();
            EnvelopePoint first = Points[0], last = Points[n - 1];
            if (ms <= first.X.ToMilliseconds()) return first.Y;
            if (ms >= last.X.ToMilliseconds()) return last.Y;
            for (int i = 1; i < n; i++)
            {
                EnvelopePoint a = Points[i - 1], b = Points[i];
                double xa = a.X.ToMilliseconds(), xb = b.X.ToMilliseconds();
                if (ms <= xb) return xb == xa ? b.Y : a.Y + (b.Y - a.Y) * (ms - xa) / (xb - xa);
            }
            return last.Y;
        }

        /// <summary>A separate envelope with the same type, name and copies of the points.</summary>
        public Envelope Clone()
        {
            Envelope copy = new Envelope(Type) { Name = Name };
            foreach (EnvelopePoint p in Points) copy.Points.Add(p.Clone());
            return copy;
        }
    }

    /// <summary>The envelopes of a track, bus or video event.</summary>
    public class Envelopes : StandInList<Envelope>
    {
        /// <summary>Adds the envelope; an envelope without points gets one at 0 with its default value, as in Vegas.</summary>
        public override void Add(Envelope envelope)
        {
            base.Add(envelope);
            if (envelope.Points.Count == 0) envelope.Points.Add(new EnvelopePoint(new Timecode(0.0), envelope.DefaultValue));
        }

        public bool HasEnvelope(EnvelopeType type) { return FindByType(type) != null; }

        /// <summary>The first envelope of that type, or null.</summary>
        public Envelope FindByType(EnvelopeType type)
        {
            foreach (Envelope e in Items) if (e.Type == type) return e;
            return null;
        }

        /// <summary>A new list holding clones of these envelopes.</summary>
        public Envelopes Clone()
        {
            Envelopes copy = new Envelopes();
            foreach (Envelope e in Items) copy.Add(e.Clone());
            return copy;
        }
    }
}
