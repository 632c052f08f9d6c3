// ProjectFile: the stand-in's own project file format (not Vegas's .veg), read and written by the
// stand-in Vegas.exe (--project / --save) and by Vegas.SaveProject.
//
// Plain XML, one element per object, state in attributes. Numbers are culture-invariant; every time
// (and envelope/keyframe position) is in milliseconds. A missing attribute takes its default (shown
// in [ ]); defaults are left out when saving. Event envelope points and keyframes are relative to the
// event start, as in the API.
//
// <Project Cursor SelectionStart SelectionLength RulerStart>                             [0]
//   <Video Width[720] Height[480] FrameRate[29.97] PixelAspect[0.9091] FieldOrder[LowerFieldFirst]/>
//   <Track Type="Video|Audio"[Video] Name[""] Selected[false]>        tracks, top to bottom
//     <Envelope Type="Volume|Velocity|...|number"><Point X Y/>...</Envelope>
//     <Effect PlugIn="Sony Sepia" Preset[none]/>
//     <Event Start Length Name Selected Mute Locked Loop[true] PlaybackRate[1] FadeIn FadeOut>
//       <Take Media="clip.avi" Subclip[none] Stream[0] Offset[0] Name[file name] Active[first take]/>
//       <Transition At="In|Out" PlugIn="Sony Dissolve" Preset[none]/>  transition of the fade in/out
//       <Envelope .../>  <Effect .../>                                 (video events)
//       <Keyframe Position Bounds="tlx,tly,trx,try,brx,bry,blx,bly" Rotation[0] Smoothness[0]/>
//     </Event>                                                         [no Keyframe: full frame]
//   </Track>
//   <Marker Position Label/>  <Region Position Length Label/>  <CDTrack Position Length Label/>
//   <CommandMarker Position Type[Text] Parameter Label/>              (Label is the comment)
//   <Media Path Comment/> | <Media Path Subclip="name" Start Length Reverse/> |
//   <Media Generator="Sony Solid Color" Preset/>                       media pool entries
//   <Bin Name><Item Media Subclip/><Bin .../></Bin>                    root bin of the pool
// </Project>
//
// Media paths are saved relative to the project file's folder when inside it; relative paths (`/` or
// `\`) are resolved against that folder. A take names its media by that path (a generator by
// "Name (Preset)"), and a Bin item the same way. Media that is missing keeps its path (offline).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Sony.Vegas
{
    /// <summary>Reads and writes the stand-in's project file (see the format above).</summary>
    public static class ProjectFile
    {
        /// <summary>
        /// Load and Save convert between a Vegas object and the XML layout described above. Load
        /// gives vegas a new Project and reads the Video settings first; a non-integer frame rate
        /// close to an NTSC rate is snapped to the exact fraction, so 29.97 becomes 30 * 1000 /
        /// 1001. Every Media element is read before any other child, which fills the Reader's map
        /// keyed by the saved path plus "|" and the subclip name. That way a Take or Bin Item can
        /// find its media, wherever it appears in the file. Save walks the project through a
        /// Writer, and Set leaves out every attribute equal to its default.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Opens the file as a new project of vegas; its full path becomes Project.FilePath.</summary>
        public static void Load(Vegas vegas, string path)
        {
            path = Path.GetFullPath(path);
            var doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            var p = new Project();
            vegas.Project = p;
            p.FilePath = path;
            var r = new Reader { Dir = Path.GetDirectoryName(path), Project = p };
            XmlElement v = Child(root, "Video");
            if (v != null) {
                p.Video.Width = (int)Num(v, "Width", 720);
                p.Video.Height = (int)Num(v, "Height", 480);
                p.Video.PixelAspectRatio = Num(v, "PixelAspect", 0.9091);
                p.Video.FieldOrder = Enm(v, "FieldOrder", VideoFieldOrder.LowerFieldFirst);
                double fr = Num(v, "FrameRate", 29.97), ntsc = Math.Round(fr * 1.001);
                p.Video.FrameRate = fr != Math.Round(fr) && Math.Abs(fr * 1.001 - ntsc) < 0.002 ? ntsc * 1000 / 1001 : fr;
            }
            vegas.Cursor = Time(root, "Cursor");
            vegas.SelectionStart = Time(root, "SelectionStart");
            vegas.SelectionLength = Time(root, "SelectionLength");
            p.Ruler.StartTime = Time(root, "RulerStart");
            foreach (XmlElement m in root.SelectNodes("Media")) r.PoolEntry(m);
            foreach (XmlElement e in root.ChildNodes.OfType()) {
                switch (e.Name) {
                    case "Track": r.Track(e); break;
                    case "Marker": p.Markers.Add(new Marker(Time(e, "Position"), Str(e, "Label", ""))); break;
                    case "Region": p.Regions.Add(new Region(Time(e, "Position"), Time(e, "Length"), Str(e, "Label", ""))); break;
                    case "CDTrack": p.CDTracks.Add(new CDRegion(Time(e, "Position"), Time(e, "Length"), Str(e, "Label", ""))); break;
                    case "CommandMarker":
                        p.CommandMarkers.Add(new CommandMarker(Time(e, "Position"), Enm(e, "Type", MarkerCommandType.Text),
                            Str(e, "Parameter", "")) { Label = Str(e, "Label", "") });
                        break;
                    case "Bin": r.Bin(e, p.MediaPool.RootMediaBin); break;
                }
            }
        }

        /// <summary>Writes vegas's project (and cursor, selection) to the file.</summary>
        public static void Save(Vegas vegas, string path)
        {
            path = Path.GetFullPath(path);
            Project p = vegas.Project;
            var w = new Writer { Dir = Path.GetDirectoryName(path), Doc = new XmlDocument() };
            XmlElement root = w.Add(w.Doc, "Project");
            Set(root, "Cursor", vegas.Cursor, 0.0);
            Set(root, "SelectionStart", vegas.SelectionStart, 0.0);
            Set(root, "SelectionLength", vegas.SelectionLength, 0.0);
            Set(root, "RulerStart", p.Ruler.StartTime, 0.0);
            XmlElement v = w.Add(root, "Video");
            Set(v, "Width", p.Video.Width);
            Set(v, "Height", p.Video.Height);
            Set(v, "FrameRate", Math.Round(p.Video.FrameRate, 3));
            Set(v, "PixelAspect", p.Video.PixelAspectRatio);
            Set(v, "FieldOrder", p.Video.FieldOrder);
            foreach (Track t in p.Tracks) w.Track(root, t);
            foreach (Marker m in p.Markers) w.Marker(root, "Marker", m);
            foreach (Marker m in p.Regions) w.Marker(root, "Region", m);
            foreach (Marker m in p.CommandMarkers) w.Marker(root, "CommandMarker", m);
            foreach (Marker m in p.CDTracks) w.Marker(root, "CDTrack", m);
            foreach (Media m in p.MediaPool) w.PoolEntry(root, m);
            MediaBin rb = p.MediaPool.RootMediaBin;
            if (rb.Items.Count > 0 || rb.Bins.Count > 0) w.Bin(root, rb);
            using (var xw = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, IndentChars = "  ", Encoding = new System.Text.UTF8Encoding(false) })) w.Doc.Save(xw);
        }

        class Reader
        {
            public string Dir;
            public Project Project;
            readonly Dictionary<string, Media> media = new Dictionary<string, Media>();

            public void PoolEntry(XmlElement e)
            {
                string gen = Str(e, "Generator", null), sub = Str(e, "Subclip", null);
                Media m;
                if (gen != null) {
                    PlugInNode n = PlugIns.Generators.GetChildByName(gen);
                    if (n == null) throw new FormatException("Unknown generator '" + gen + "'");
                    m = new Media(n, Str(e, "Preset", null));
                    media[m.FilePath + "|"] = m;
                    return;
                }
                string path = Full(Str(e, "Path", ""));
                m = sub != null ? new Subclip(path, Time(e, "Start"), Time(e, "Length"), Bool(e, "Reverse", false), sub) : new Media(path);
                m.Comment = Str(e, "Comment", "");
                media[Str(e, "Path", "") + "|" + sub] = m;
            }

            /// <summary>The pool entry a take or bin item names (a new media for a file not in the pool).</summary>
            Media Ref(XmlElement e)
            {
                string key = Str(e, "Media", "") + "|" + Str(e, "Subclip", null);
                Media m;
                if (!media.TryGetValue(key, out m)) media[key] = m = Project.MediaPool.Find(Full(Str(e, "Media", ""))) ?? new Media(Full(Str(e, "Media", "")));
                return m;
            }

            string Full(string p)
            {
                return p == "" ? p : Path.GetFullPath(Path.Combine(Dir, p.Replace('\\', Path.DirectorySeparatorChar)));
            }

            public void Track(XmlElement e)
            {
                bool audio = Str(e, "Type", "Video") == "Audio";
                Track t = audio ? (Track)new AudioTrack(Project.Tracks.Count, Str(e, "Name", "")) : new VideoTrack(Project.Tracks.Count, Str(e, "Name", ""));
                t.Selected = Bool(e, "Selected", false);
                Project.Tracks.Add(t);
                Effects(e, t.Effects);
                Envelopes(e, t.Envelopes);
                foreach (XmlElement x in e.SelectNodes("Event")) Event(x, t);
            }

            void Event(XmlElement e, Track t)
            {
                TrackEvent ev = t.IsAudio() ? (TrackEvent)new AudioEvent(Time(e, "Start"), Time(e, "Length")) : new VideoEvent(Time(e, "Start"), Time(e, "Length"));
                ev.Name = Str(e, "Name", "");
                ev.Selected = Bool(e, "Selected", false);
                ev.Mute = Bool(e, "Mute", false);
                ev.Locked = Bool(e, "Locked", false);
                ev.Loop = Bool(e, "Loop", true);
                ev.PlaybackRate = Num(e, "PlaybackRate", 1);
                ev.FadeIn.Length = Time(e, "FadeIn");
                ev.FadeOut.Length = Time(e, "FadeOut");
                t.Events.Add(ev);
                foreach (XmlElement x in e.SelectNodes("Take")) {
                    Media m = Ref(x);
                    int index = (int)Num(x, "Stream", 0);
                    MediaStream s = m.Streams.GetItemByMediaType(t.MediaType, index);
                    while (s == null) { // offline media: give it the stream the take plays, so its path is kept
                        m.Streams.Add(t.IsAudio() ? (MediaStream)new AudioStream(m, ev.Length) : new VideoStream(m, ev.Length, Project.Video.Width, Project.Video.Height));
                        s = m.Streams.GetItemByMediaType(t.MediaType, index);
                    }
                    var k = new Take(s, false, Str(x, "Name", null)) { Offset = Time(x, "Offset") };
                    ev.Takes.Add(k);
                    if (Bool(x, "Active", false)) ev.ActiveTake = k;
                }
                foreach (XmlElement x in e.SelectNodes("Transition"))
                    (Str(x, "At", "In") == "Out" ? ev.FadeOut : ev.FadeIn).Transition = Effect(x);
                VideoEvent ve = ev as VideoEvent;
                if (ve == null) return;
                Effects(e, ve.Effects);
                Envelopes(e, ve.Envelopes);
                XmlNodeList keys = e.SelectNodes("Keyframe");
                if (keys.Count > 0) ve.VideoMotion.Keyframes.Clear();
                foreach (XmlElement x in keys) {
                    string[] b = Str(x, "Bounds", "0,0,0,0,0,0,0,0").Split(',');
                    Func<int, VideoMotionVertex> vx = i => new VideoMotionVertex(float.Parse(b[i], Inv), float.Parse(b[i + 1], Inv));
                    ve.VideoMotion.Keyframes.Add(new VideoMotionKeyframe(Time(x, "Position")) {
                        Bounds = new VideoMotionBounds(vx(0), vx(2), vx(4), vx(6)),
                        Rotation = Num(x, "Rotation", 0), Smoothness = (float)Num(x, "Smoothness", 0) });
                }
            }

            static void Effects(XmlElement e, Effects effects)
            {
                foreach (XmlElement x in e.SelectNodes("Effect")) effects.Add(Effect(x));
            }

            static Effect Effect(XmlElement x)
            {
                PlugInNode n = PlugIns.Find(Str(x, "PlugIn", ""));
                if (n == null) throw new FormatException("Unknown plug-in '" + Str(x, "PlugIn", "") + "'");
                return new Effect(n) { Preset = Str(x, "Preset", null) };
            }

            static void Envelopes(XmlElement e, Envelopes envelopes)
            {
                foreach (XmlElement x in e.SelectNodes("Envelope")) {
                    var env = new Envelope(Enm(x, "Type", EnvelopeType.Volume));
                    foreach (XmlElement pt in x.SelectNodes("Point")) env.Points.Add(new EnvelopePoint(Time(pt, "X"), Num(pt, "Y", 0)));
                    envelopes.Add(env);
                }
            }

            public void Bin(XmlElement e, MediaBin bin)
            {
                bin.Name = Str(e, "Name", bin.Name);
                foreach (XmlElement x in e.ChildNodes.OfType()) {
                    if (x.Name == "Item") bin.Add(Ref(x));
                    else if (x.Name == "Bin") { var b = new MediaBin(""); bin.Add(b); Bin(x, b); }
                }
            }
        }

        class Writer
        {
            public string Dir;
            public XmlDocument Doc;

            public XmlElement Add(XmlNode parent, string name) { return (XmlElement)parent.AppendChild(Doc.CreateElement(name)); }

            string Rel(string p)
            {
                string d = Dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return p != null && p.StartsWith(d, StringComparison.OrdinalIgnoreCase) ? p.Substring(d.Length) : p;
            }

            void Ref(XmlElement e, Media m)
            {
                e.SetAttribute("Media", m.Generator != null ? m.FilePath : Rel(m.FilePath));
                if (m is Subclip) e.SetAttribute("Subclip", ((Subclip)m).Name);
            }

            public void PoolEntry(XmlElement parent, Media m)
            {
                XmlElement e = Add(parent, "Media");
                if (m.Generator != null) { e.SetAttribute("Generator", m.Generator.Name); Set(e, "Preset", m.GeneratorPreset, null); return; }
                e.SetAttribute("Path", Rel(m.FilePath));
                Subclip s = m as Subclip;
                if (s != null) { e.SetAttribute("Subclip", s.Name); Set(e, "Start", s.Start); Set(e, "Length", s.Length); Set(e, "Reverse", s.Reverse, false); }
                Set(e, "Comment", m.Comment, "");
            }

            public void Track(XmlElement parent, Track t)
            {
                XmlElement e = Add(parent, "Track");
                e.SetAttribute("Type", t.IsAudio() ? "Audio" : "Video");
                Set(e, "Name", t.Name, "");
                Set(e, "Selected", t.Selected, false);
                Envelopes(e, t.Envelopes);
                Effects(e, t.Effects);
                foreach (TrackEvent ev in t.Events) Event(e, ev);
            }

            void Event(XmlElement parent, TrackEvent ev)
            {
                XmlElement e = Add(parent, "Event");
                Set(e, "Start", ev.Start);
                Set(e, "Length", ev.Length);
                Set(e, "Name", ev.Name, "");
                Set(e, "Selected", ev.Selected, false);
                Set(e, "Mute", ev.Mute, false);
                Set(e, "Locked", ev.Locked, false);
                Set(e, "Loop", ev.Loop, true);
                Set(e, "PlaybackRate", ev.PlaybackRate, 1.0);
                Set(e, "FadeIn", ev.FadeIn.Length, 0.0);
                Set(e, "FadeOut", ev.FadeOut.Length, 0.0);
                foreach (Take k in ev.Takes) {
                    XmlElement x = Add(e, "Take");
                    if (k.Media != null) Ref(x, k.Media);
                    Set(x, "Stream", k.MediaStream == null ? 0 : k.StreamIndex, 0);
                    Set(x, "Offset", k.Offset, 0.0);
                    Set(x, "Name", k.Name, k.Media is Subclip ? ((Subclip)k.Media).Name : Path.GetFileName(k.MediaPath ?? ""));
                    Set(x, "Active", k == ev.ActiveTake, k == ev.Takes[0]);
                }
                foreach (Fade f in new[] { ev.FadeIn, ev.FadeOut })
                    if (f.Transition != null) Effect(e, "Transition", f.Transition).SetAttribute("At", f == ev.FadeIn ? "In" : "Out");
                VideoEvent ve = ev as VideoEvent;
                if (ve == null) return;
                Envelopes(e, ve.Envelopes);
                Effects(e, ve.Effects);
                VideoMotion vm = ve.VideoMotion;
                VideoMotionKeyframe k0 = vm.Keyframes.Count == 1 ? vm.Keyframes[0] : null;
                if (k0 != null && k0.Position.Nanos == 0 && k0.Rotation == 0 && k0.Smoothness == 0 && Corners(k0) == Corners(0, 0, vm.Width, 0, vm.Width, vm.Height, 0, vm.Height))
                    return; // the full-frame keyframe a new event has
                foreach (VideoMotionKeyframe k in vm.Keyframes) {
                    XmlElement x = Add(e, "Keyframe");
                    Set(x, "Position", k.Position);
                    x.SetAttribute("Bounds", Corners(k));
                    Set(x, "Rotation", k.Rotation, 0.0);
                    Set(x, "Smoothness", (double)k.Smoothness, 0.0);
                }
            }

            static string Corners(VideoMotionKeyframe k)
            {
                return Corners(k.TopLeft.X, k.TopLeft.Y, k.TopRight.X, k.TopRight.Y, k.BottomRight.X, k.BottomRight.Y, k.BottomLeft.X, k.BottomLeft.Y);
            }

            static string Corners(params float[] f) { return string.Join(",", Array.ConvertAll(f, x => x.ToString("R", Inv))); }

            void Effects(XmlElement parent, Effects effects)
            {
                foreach (Effect fx in effects) Effect(parent, "Effect", fx);
            }

            XmlElement Effect(XmlElement parent, string name, Effect fx)
            {
                XmlElement x = Add(parent, name);
                x.SetAttribute("PlugIn", fx.PlugIn.Name);
                Set(x, "Preset", fx.Preset, null);
                return x;
            }

            void Envelopes(XmlElement parent, Envelopes envelopes)
            {
                foreach (Envelope env in envelopes) {
                    XmlElement x = Add(parent, "Envelope");
                    Set(x, "Type", env.Type);
                    foreach (EnvelopePoint pt in env.Points) { XmlElement y = Add(x, "Point"); Set(y, "X", pt.X); Set(y, "Y", pt.Y); }
                }
            }

            public void Marker(XmlElement parent, string name, Marker m)
            {
                XmlElement e = Add(parent, name);
                Set(e, "Position", m.Position);
                Region r = m as Region;
                if (r != null) Set(e, "Length", r.Length);
                CommandMarker c = m as CommandMarker;
                if (c != null) { Set(e, "Type", c.CommandType, MarkerCommandType.Text); Set(e, "Parameter", c.CommandParameter, ""); }
                Set(e, "Label", m.Label, "");
            }

            public void Bin(XmlElement parent, MediaBin bin)
            {
                XmlElement e = Add(parent, "Bin");
                e.SetAttribute("Name", bin.Name);
                foreach (Media m in bin.Items) Ref(Add(e, "Item"), m);
                foreach (MediaBin b in bin.Bins) Bin(e, b);
            }
        }

        // Attribute helpers: Set leaves out a value equal to its default; the readers give the default when missing.
        static string Text(object v)
        {
            if (v is Timecode) v = ((Timecode)v).ToMilliseconds();
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is double) return ((double)v).ToString("R", Inv);
            return Convert.ToString(v, Inv);
        }

        static void Set(XmlElement e, string name, object value, object def = null)
        {
            if (value == null || (def != null && Text(value) == Text(def))) return;
            e.SetAttribute(name, Text(value));
        }

        static string Str(XmlElement e, string name, string def) { return e.HasAttribute(name) ? e.GetAttribute(name) : def; }
        static double Num(XmlElement e, string name, double def) { return e.HasAttribute(name) ? double.Parse(e.GetAttribute(name), Inv) : def; }
        static bool Bool(XmlElement e, string name, bool def) { return e.HasAttribute(name) ? XmlConvert.ToBoolean(e.GetAttribute(name).ToLowerInvariant()) : def; }
        static Timecode Time(XmlElement e, string name) { return new Timecode(Num(e, name, 0)); }
        static T Enm<T>(XmlElement e, string name, T def) { return e.HasAttribute(name) ? (T)Enum.Parse(typeof(T), e.GetAttribute(name), true) : def; }
        static XmlElement Child(XmlElement e, string name) { return e.SelectSingleNode(name) as XmlElement; }
        static IEnumerable<XmlElement> OfType(this XmlNodeList nodes) { foreach (XmlNode n in nodes) if (n is XmlElement) yield return (XmlElement)n; }
    }
}
