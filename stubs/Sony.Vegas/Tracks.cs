// Stand-in for the Vegas 5 scripting API (Sony.Vegas): tracks, events, takes, fades and event groups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Sony.Vegas
{
    /// <summary>The tracks of a project, top to bottom.</summary>
    public class Tracks : ICollection
    {
        private readonly List<Track> list = new List<Track>();
        private readonly Project project;

        internal Tracks(Project project) { this.project = project; }

        public int Count { get { return list.Count; } }
        public Track this[int index] { get { return list[index]; } }
        public int IndexOf(Track track) { return list.IndexOf(track); }

        /// <summary>Inserts the track at the index it was made with (appended when out of range).</summary>
        public void Add(Track track)
        {
            if (track == null) throw new ArgumentNullException("track");
            if (track.Project != null) track.Project.Tracks.Remove(track);
            int i = track.RequestedIndex;
            list.Insert(i < 0 || i > list.Count ? list.Count : i, track);
            track.Project = project;
        }

        public void Remove(Track track)
        {
            if (list.Remove(track)) { track.RequestedIndex = -1; track.Project = null; }
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
    }

    /// <summary>A video or audio track.</summary>
    public abstract class Track
    {
        internal int RequestedIndex;

        protected Track(int index, string name)
        {
            RequestedIndex = index;
            Name = name;
            Events = new TrackEvents(this);
            Effects = new Effects();
            Envelopes = new Envelopes();
        }

        public Project Project { get; internal set; }
        /// <summary>Position in the project's track list (the index given when not in a project).</summary>
        public int Index { get { return Project == null ? RequestedIndex : Project.Tracks.IndexOf(this); } }
        public string Name { get; set; }
        public bool Selected { get; set; }
        public abstract MediaType MediaType { get; }
        public TrackEvents Events { get; private set; }
        public Effects Effects { get; private set; }
        public Envelopes Envelopes { get; private set; }

        /// <summary>The end of the last-ending event.</summary>
        public Timecode Length
        {
            get
            {
                Timecode end = new Timecode();
                foreach (TrackEvent e in Events) { Timecode t = e.Start + e.Length; if (t > end) end = t; }
                return end;
            }
        }

        public bool IsVideo() { return MediaType == MediaType.Video; }
        public bool IsAudio() { return MediaType == MediaType.Audio; }
        public override string ToString() { return Name; }
    }

    public class VideoTrack : Track
    {
        public VideoTrack(int index, string name) : base(index, name) { }
        public override MediaType MediaType { get { return MediaType.Video; } }
    }

    public class AudioTrack : Track
    {
        public AudioTrack(int index, string name) : base(index, name) { }
        public override MediaType MediaType { get { return MediaType.Audio; } }
    }

    /// <summary>The busses of a project (the master bus and any others).</summary>
    public class BusTracks : IEnumerable
    {
        private readonly List<BusTrack> list = new List<BusTrack>();
        public int Count { get { return list.Count; } }
        public BusTrack this[int index] { get { return list[index]; } }
        public void Add(BusTrack bus) { list.Add(bus); }
        public void Remove(BusTrack bus) { list.Remove(bus); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class BusTrack
    {
        public BusTrack(string description) { Description = description; Envelopes = new Envelopes(); }
        public string Description { get; set; }
        public Envelopes Envelopes { get; private set; }
    }

    /// <summary>The events of a track, kept in start order (equal starts in the order added).</summary>
    public class TrackEvents : ICollection
    {
        private readonly List<TrackEvent> list = new List<TrackEvent>();

        internal TrackEvents(Track track) { Track = track; }

        public Track Track { get; private set; }
        public int Count { get { return list.Count; } }
        public TrackEvent this[int index] { get { return list[index]; } }
        public int IndexOf(TrackEvent trackEvent) { return list.IndexOf(trackEvent); }

        public void Add(TrackEvent trackEvent)
        {
            if (trackEvent == null) throw new ArgumentNullException("trackEvent");
            if (trackEvent.Track != null) trackEvent.Track.Events.Remove(trackEvent);
            Insert(trackEvent);
            trackEvent.Track = Track;
        }

        public void Remove(TrackEvent trackEvent)
        {
            if (list.Remove(trackEvent)) trackEvent.Track = null;
        }

        public void Clear()
        {
            foreach (TrackEvent e in list) e.Track = null;
            list.Clear();
        }

        internal void Resort(TrackEvent trackEvent)
        {
            if (list.Remove(trackEvent)) Insert(trackEvent);
        }

        private void Insert(TrackEvent e)
        {
            int i = list.Count;
            while (i > 0 && list[i - 1].Start > e.Start) i--;
            list.Insert(i, e);
        }

        /// <summary>Enumerates a snapshot, so a loop may add, remove or move events.</summary>
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
    }

    /// <summary>An event on a track: a span of the timeline playing its active take.</summary>
    public abstract class TrackEvent
    {
        private Timecode start, length;

        protected TrackEvent(Timecode start, Timecode length)
        {
            this.start = Timecode.Copy(start) ?? new Timecode();
            this.length = Timecode.Copy(length) ?? new Timecode();
            Takes = new Takes(this);
            FadeIn = new Fade();
            FadeOut = new Fade();
            PlaybackRate = 1;
            Loop = true;
            Name = "";
        }

        public Track Track { get; internal set; }
        /// <summary>Position on its track (-1 when on none); Track.Events[Index - 1] is the previous event.</summary>
        public int Index { get { return Track == null ? -1 : Track.Events.IndexOf(this); } }

        /// <summary>Setting it moves the event to its place in start order.</summary>
        public Timecode Start
        {
            get { return Timecode.Copy(start); }
            set { start = Timecode.Copy(value); if (Track != null) Track.Events.Resort(this); }
        }

        public Timecode Length { get { return Timecode.Copy(length); } set { length = Timecode.Copy(value); } }
        public abstract MediaType MediaType { get; }
        public string Name { get; set; }
        public bool Selected { get; set; }
        public bool Mute { get; set; }
        public bool Locked { get; set; }
        public bool Loop { get; set; }
        /// <summary>Media speed; take offsets are in timeline time at this rate.</summary>
        public double PlaybackRate { get; set; }
        public Takes Takes { get; private set; }
        public Take ActiveTake { get; set; }
        public Fade FadeIn { get; private set; }
        public Fade FadeOut { get; private set; }

        public bool IsVideo() { return MediaType == MediaType.Video; }
        public bool IsAudio() { return MediaType == MediaType.Audio; }

        /// <summary>Sets start and length; with adjustTakes the take offsets move with the start so the media stays in place.</summary>
        public void AdjustStartLength(Timecode start, Timecode length, bool adjustTakes)
        {
            if (adjustTakes)
            {
                Timecode delta = start - this.start;
                foreach (Take t in Takes) t.Offset = t.Offset + delta;
            }
            Length = length;
            Start = start;
        }

        /// <summary>Sets the rate; with adjustTakes the offsets are rescaled so the same media frame stays at the start.</summary>
        public void AdjustPlaybackRate(double rate, bool adjustTakes)
        {
            if (adjustTakes)
                foreach (Take t in Takes) t.Offset = Timecode.FromNanos((long)Math.Round(t.Offset.Nanos * PlaybackRate / rate));
            PlaybackRate = rate;
        }

        /// <summary>
        /// Cuts the event offset after its start. This event keeps the left part (and its fade in); the
        /// returned right part (added to the same track) gets the fade out, takes moved by the offset
        /// and the effects, envelopes and keyframes from the cut on. Null when the offset is not inside.
        /// </summary>
        public TrackEvent Split(Timecode offset)
        {
            if (ReferenceEquals(offset, null) || offset.Nanos <= 0 || offset >= length) return null;
            TrackEvent right = Clone();
            right.start = start + offset;
            right.length = length - offset;
            foreach (Take t in right.Takes) t.Offset = t.Offset + offset;
            right.FadeIn = new Fade();
            FadeOut = new Fade();
            right.CutBefore(offset);
            length = Timecode.Copy(offset);
            if (Track != null) Track.Events.Add(right);
            return right;
        }

        /// <summary>A copy of this event (takes, fades, effects, envelopes, keyframes) at start on the destination track.</summary>
        public TrackEvent Copy(Track destination, Timecode start)
        {
            TrackEvent copy = Clone();
            copy.start = Timecode.Copy(start);
            destination.Events.Add(copy);
            return copy;
        }

        /// <summary>A separate event with the same state, on no track.</summary>
        protected virtual TrackEvent Clone()
        {
            TrackEvent e = (TrackEvent)MemberwiseClone();
            e.Track = null;
            e.start = Timecode.Copy(start);
            e.length = Timecode.Copy(length);
            e.FadeIn = FadeIn.Clone();
            e.FadeOut = FadeOut.Clone();
            e.Takes = new Takes(e);
            foreach (Take t in Takes)
            {
                Take c = new Take(t.MediaStream, false, t.Name) { Offset = t.Offset };
                e.Takes.Add(c, false);
                if (t == ActiveTake) e.ActiveTake = c;
            }
            return e;
        }

        /// <summary>Drops what lies before offset and moves the rest to start at 0 (the right part of a split).</summary>
        protected virtual void CutBefore(Timecode offset) { }

        internal static void CutEnvelopes(Envelopes envelopes, Timecode offset)
        {
            foreach (Envelope env in envelopes)
            {
                env.Points.Add(new EnvelopePoint(Timecode.Copy(offset), env.ValueAt(offset)));
                foreach (EnvelopePoint p in env.Points)
                    if (p.X < offset) env.Points.Remove(p); else p.X = p.X - offset;
            }
        }
    }

    public class VideoEvent : TrackEvent
    {
        public VideoEvent(Timecode start, Timecode length) : base(start, length)
        {
            Effects = new Effects();
            Envelopes = new Envelopes();
            Project p = Project.Active;
            VideoMotion = p == null ? new VideoMotion() : new VideoMotion(p.Video.Width, p.Video.Height);
            MaintainAspectRatio = true;
            ResampleMode = VideoResampleMode.Smart;
            UnderSampleRate = 1;
        }

        public override MediaType MediaType { get { return MediaType.Video; } }
        public Effects Effects { get; private set; }
        public Envelopes Envelopes { get; private set; }
        public VideoMotion VideoMotion { get; private set; }
        public bool MaintainAspectRatio { get; set; }
        public bool ReduceInterlace { get; set; }
        public VideoResampleMode ResampleMode { get; set; }
        public double UnderSampleRate { get; set; }

        protected override TrackEvent Clone()
        {
            VideoEvent e = (VideoEvent)base.Clone();
            e.Effects = Effects.Clone();
            e.Envelopes = Envelopes.Clone();
            e.VideoMotion = VideoMotion.Clone();
            return e;
        }

        protected override void CutBefore(Timecode offset)
        {
            CutEnvelopes(Envelopes, offset);
            VideoMotionKeyframes keys = VideoMotion.Keyframes;
            keys.Add(new VideoMotionKeyframe(Timecode.Copy(offset)));
            foreach (VideoMotionKeyframe k in keys)
                if (k.Position < offset) keys.Remove(k); else k.Position = k.Position - offset;
        }
    }

    public class AudioEvent : TrackEvent
    {
        public AudioEvent(Timecode start, Timecode length) : base(start, length) { }
        public override MediaType MediaType { get { return MediaType.Audio; } }
        public bool InvertPhase { get; set; }
        public bool Normalize { get; set; }
    }

    /// <summary>A fade at one end of an event, optionally with a transition.</summary>
    public class Fade
    {
        public Fade() { Length = new Timecode(); Gain = 1; Curve = CurveType.Smooth; }
        public Timecode Length { get; set; }
        public CurveType Curve { get; set; }
        public float Gain { get; set; }
        public Effect Transition { get; set; }
        public void RemoveTransition() { Transition = null; }
        internal Fade Clone()
        {
            return new Fade { Length = Timecode.Copy(Length), Curve = Curve, Gain = Gain, Transition = Transition == null ? null : Transition.Clone() };
        }
    }

    /// <summary>The takes of an event; the first take added (or one added as active) becomes the active take.</summary>
    public class Takes : IEnumerable
    {
        private readonly List<Take> list = new List<Take>();
        private readonly TrackEvent owner;

        internal Takes(TrackEvent owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public Take this[int index] { get { return list[index]; } }

        /// <summary>A video event's pan/crop is fitted to the first take's frame.</summary>
        public void Add(Take take) { Add(take, true); }

        internal void Add(Take take, bool fitMotion)
        {
            if (take == null) throw new ArgumentNullException("take");
            list.Add(take);
            take.Event = owner;
            VideoEvent v = owner as VideoEvent;
            VideoStream s = take.MediaStream as VideoStream;
            if (fitMotion && list.Count == 1 && v != null && s != null && v.VideoMotion.Keyframes.Count == 1)
                v.VideoMotion.Reset(s.Width, s.Height);
            if (take.BecomeActive || owner.ActiveTake == null) owner.ActiveTake = take;
        }

        public void Remove(Take take)
        {
            if (!list.Remove(take)) return;
            take.Event = null;
            if (owner.ActiveTake == take) owner.ActiveTake = list.Count > 0 ? list[0] : null;
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>One media stream played by an event, from Offset (timeline time at the event's rate) into the media.</summary>
    public class Take
    {
        private Timecode offset = new Timecode();
        internal readonly bool BecomeActive;

        public Take(MediaStream stream) : this(stream, true, null) { }

        public Take(MediaStream stream, bool becomeActive, string name)
        {
            MediaStream = stream;
            BecomeActive = becomeActive;
            Media m = Media;
            Name = name ?? (m == null ? "" : m is Subclip ? ((Subclip)m).Name : Path.GetFileName(m.FilePath));
        }

        public MediaStream MediaStream { get; private set; }
        public TrackEvent Event { get; internal set; }
        public Media Media { get { return MediaStream == null ? null : MediaStream.Media; } }
        public string MediaPath { get { return Media == null ? null : Media.FilePath; } }
        public string Name { get; set; }
        public Timecode Offset { get { return Timecode.Copy(offset); } set { offset = Timecode.Copy(value) ?? new Timecode(); } }
        /// <summary>The span it plays: its event's length (the stream's length when on no event).</summary>
        public Timecode Length { get { return Event != null ? Event.Length : MediaStream.Length; } }

        /// <summary>The stream's number among the media's streams of its type.</summary>
        public int StreamIndex
        {
            get
            {
                int i = 0;
                foreach (MediaStream s in Media.Streams)
                {
                    if (s == MediaStream) return i;
                    if (s.MediaType == MediaStream.MediaType) i++;
                }
                return -1;
            }
        }

        public bool IsValid() { return Media != null && Media.IsValid(); }
    }

    /// <summary>The event groups of a project.</summary>
    public class TrackEventGroups : IEnumerable
    {
        private readonly List<TrackEventGroup> list = new List<TrackEventGroup>();
        public int Count { get { return list.Count; } }
        public TrackEventGroup this[int index] { get { return list[index]; } }
        public void Add(TrackEventGroup group) { if (!list.Contains(group)) list.Add(group); }
        public void Remove(TrackEventGroup group) { list.Remove(group); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>Events that move together.</summary>
    public class TrackEventGroup : IEnumerable
    {
        private readonly List<TrackEvent> list = new List<TrackEvent>();
        public int Count { get { return list.Count; } }
        public TrackEvent this[int index] { get { return list[index]; } }
        public void Add(TrackEvent trackEvent) { if (!list.Contains(trackEvent)) list.Add(trackEvent); }
        public void Remove(TrackEvent trackEvent) { list.Remove(trackEvent); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }
}
