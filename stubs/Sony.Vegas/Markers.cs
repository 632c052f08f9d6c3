// Stand-in for the Vegas 5 scripting API (Sony.Vegas): markers, regions, command markers and CD tracks.
using System;

namespace Sony.Vegas
{
    public enum MarkerCommandType { URL, Text, Caption, Title }

    /// <summary>A labelled point on the timeline; base of regions and command markers.</summary>
    public class Marker
    {
        private Timecode position;
        internal Markers Owner;

        public Marker(Timecode position) : this(position, "") { }

        public Marker(Timecode position, string label)
        {
            this.position = position;
            Label = label ?? "";
        }

        /// <summary>Setting the position keeps the owning list in position order.</summary>
        public Timecode Position
        {
            get { return position; }
            set { position = value; if (Owner != null) Owner.Sort(); }
        }

        public string Label { get; set; }
        public override string ToString() { return Label + " @ " + position; }
    }

    /// <summary>A marker with a length.</summary>
    public class Region : Marker
    {
        public Region(Timecode position, Timecode length, string label) : base(position, label) { Length = length; }
        public Timecode Length { get; set; }
    }

    /// <summary>A CD track region (Project.CDTracks).</summary>
    public class CDRegion : Region
    {
        public CDRegion(Timecode position, Timecode length, string label) : base(position, length, label) { }
    }

    /// <summary>A marker that carries a command for the player (e.g. a text caption).</summary>
    public class CommandMarker : Marker
    {
        public CommandMarker(Timecode position, MarkerCommandType type, string parameter) : base(position)
        {
            CommandType = type;
            CommandParameter = parameter ?? "";
        }

        public MarkerCommandType CommandType { get; set; }
        public string CommandParameter { get; set; }
    }

    /// <summary>Markers (or regions, command markers, CD tracks) in position order.</summary>
    public class Markers : StandInList<Marker>
    {
        /// <summary>Inserts after any marker at the same or an earlier position.</summary>
        public override void Add(Marker marker)
        {
            if (marker == null) throw new ArgumentNullException("marker");
            if (marker.Owner != null) marker.Owner.Remove(marker);
            double ms = marker.Position.ToMilliseconds();
            int i = 0;
            while (i < Items.Count && Items[i].Position.ToMilliseconds() <= ms) i++;
            Items.Insert(i, marker);
            marker.Owner = this;
        }

        public override void Remove(Marker marker)
        {
            if (Items.Remove(marker)) marker.Owner = null;
        }

        public override void Clear()
        {
            foreach (Marker m in Items) m.Owner = null;
            Items.Clear();
        }

        internal void Sort()
        {
            Marker[] all = Items.ToArray();
            Clear();
            foreach (Marker m in all) Add(m);
        }
    }
}
