// Stand-in for the Vegas 5 scripting API (Sony.Vegas): media, streams, the media pool and bins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Sony.Vegas
{
    /// <summary>
    /// A media file (or generated media) and its streams, read from what the file is: a still image is one
    /// video stream of its size, a WAV one audio stream of the length in its header, a file that
    /// Vegas.Render wrote the streams and length it was rendered with, any other file a video stream of
    /// the project's size and an audio stream. New media joins the current project's media pool.
    /// </summary>
    public class Media
    {
        /// <summary>First line of the files that Vegas.Render writes.</summary>
        internal const string RenderHeader = "Sony.Vegas stand-in render";
        /// <summary>Length given to stills, generated media and files whose length cannot be read (Vegas's default still length).</summary>
        internal static readonly Timecode DefaultLength = Timecode.FromSeconds(5);

        private bool valid;
        private Project project;

        public Media(string path)
        {
            Init(path);
            Register();
        }

        public Media(PlugInNode generator, string presetName)
        {
            Streams = new MediaStreams();
            Comment = "";
            Generator = generator;
            GeneratorPreset = presetName;
            if (generator == null) return;
            FilePath = generator.Name + (presetName == null ? "" : " (" + presetName + ")");
            valid = presetName == null || generator.Presets.GetPresetByName(presetName) != null;
            if (!valid) return;
            Project p = Project.Active;
            Streams.Add(new VideoStream(this, DefaultLength, p == null ? 720 : p.Video.Width, p == null ? 480 : p.Video.Height));
            Register();
        }

        protected Media() { }

        public string FilePath { get; private set; }
        public string Comment { get; set; }
        public MediaStreams Streams { get; private set; }
        public PlugInNode Generator { get; private set; }
        public string GeneratorPreset { get; private set; }

        /// <summary>The longest stream (0 when none).</summary>
        public virtual Timecode Length
        {
            get
            {
                Timecode len = new Timecode();
                foreach (MediaStream s in Streams) if (s.Length > len) len = s.Length;
                return len;
            }
        }

        /// <summary>Takes of events in the project that play this media.</summary>
        public int UseCount
        {
            get
            {
                int n = 0;
                if (project == null) return 0;
                foreach (Track t in project.Tracks)
                    foreach (TrackEvent e in t.Events)
                        foreach (Take k in e.Takes)
                            if (k.Media != null && k.Media.Key == Key) n++;
                return n;
            }
        }

        public bool HasVideo() { return Streams.GetItemByMediaType(MediaType.Video, 0) != null; }
        public bool HasAudio() { return Streams.GetItemByMediaType(MediaType.Audio, 0) != null; }
        public bool IsValid() { return valid; }
        public override string ToString() { return FilePath; }

        /// <summary>What tells pool entries apart (the path, for files).</summary>
        internal virtual string Key { get { return (FilePath ?? "").ToLowerInvariant(); } }

        protected void Init(string path)
        {
            FilePath = path;
            Comment = "";
            Streams = new MediaStreams();
            valid = path != null && File.Exists(path);
            if (!valid) return;
            Project p = Project.Active;
            int w = p == null ? 720 : p.Video.Width, h = p == null ? 480 : p.Video.Height;
            double par = p == null ? 0.9091 : p.Video.PixelAspectRatio;
            string ext = Path.GetExtension(path).ToLowerInvariant();
            string[] head = ReadRenderHeader(path);
            if (head != null)
            {
                Timecode len = Timecode.FromNanos(long.Parse(Value(head, "Length") ?? "0", CultureInfo.InvariantCulture));
                string video = Value(head, "Video");
                if (video != null)
                {
                    string[] wh = video.Split('x');
                    Streams.Add(new VideoStream(this, len, int.Parse(wh[0]), int.Parse(wh[1])) { PixelAspectRatio = par });
                }
                if (Value(head, "Audio") != null) Streams.Add(new AudioStream(this, len));
            }
            else if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".bmp" || ext == ".gif")
            {
                using (Image img = Image.FromFile(path))
                    Streams.Add(new VideoStream(this, DefaultLength, img.Width, img.Height));
            }
            else if (ext == ".wav")
                Streams.Add(new AudioStream(this, WavLength(path)));
            else
            {
                Streams.Add(new VideoStream(this, DefaultLength, w, h) { PixelAspectRatio = par });
                Streams.Add(new AudioStream(this, DefaultLength));
            }
        }

        protected void Register()
        {
            project = Project.Active;
            if (project != null) project.MediaPool.Add(this);
        }

        private static string[] ReadRenderHeader(string path)
        {
            using (StreamReader r = new StreamReader(path))
            {
                if (r.ReadLine() != RenderHeader) return null;
                List<string> lines = new List<string>();
                string line;
                while ((line = r.ReadLine()) != null) lines.Add(line);
                return lines.ToArray();
            }
        }

        private static string Value(string[] lines, string name)
        {
            foreach (string l in lines) if (l.StartsWith(name + "=")) return l.Substring(name.Length + 1);
            return null;
        }

        /// <summary>Data size over bytes per second, from the RIFF "fmt " and "data" chunks.</summary>
        private static Timecode WavLength(string path)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                long byteRate = 0, data = 0;
                r.BaseStream.Position = 12;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = new string(r.ReadChars(4));
                    long size = r.ReadUInt32();
                    long next = r.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ") { r.ReadBytes(8); byteRate = r.ReadUInt32(); }
                    else if (id == "data") data = size;
                    r.BaseStream.Position = next;
                }
                return byteRate == 0 ? new Timecode() : Timecode.FromSeconds((double)data / byteRate);
            }
        }
    }

    /// <summary>A named part (start, length) of a media file.</summary>
    public class Subclip : Media
    {
        public Subclip(string path, Timecode start, Timecode length, bool reverse, string name)
        {
            Init(path);
            Start = Timecode.Copy(start) ?? new Timecode();
            Reverse = reverse;
            Name = name;
            foreach (MediaStream s in Streams) s.Length = length;
            Register();
        }

        public Timecode Start { get; private set; }
        public bool Reverse { get; private set; }
        public string Name { get; private set; }
        internal override string Key { get { return base.Key + "|" + Name + "|" + Start.Nanos + "|" + Length.Nanos + "|" + Reverse; } }
    }

    public class MediaStreams : IEnumerable
    {
        private readonly List<MediaStream> list = new List<MediaStream>();
        public int Count { get { return list.Count; } }
        public MediaStream this[int index] { get { return list[index]; } }
        public void Add(MediaStream stream) { list.Add(stream); }

        /// <summary>The index-th stream of that type, or null.</summary>
        public MediaStream GetItemByMediaType(MediaType type, int index)
        {
            foreach (MediaStream s in list) if (s.MediaType == type && index-- == 0) return s;
            return null;
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public abstract class MediaStream
    {
        private Timecode length;
        protected MediaStream(Media media, Timecode length) { Media = media; Length = length; }
        public Media Media { get; private set; }
        public abstract MediaType MediaType { get; }
        public Timecode Length { get { return Timecode.Copy(length); } set { length = Timecode.Copy(value); } }
    }

    public class VideoStream : MediaStream
    {
        public VideoStream(Media media, Timecode length, int width, int height) : base(media, length)
        {
            Width = width;
            Height = height;
            PixelAspectRatio = 1.0;
            AlphaChannel = VideoAlphaType.Undefined;
            FieldOrder = VideoFieldOrder.Unspecified;
        }

        public override MediaType MediaType { get { return MediaType.Video; } }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public double PixelAspectRatio { get; set; }
        public VideoAlphaType AlphaChannel { get; set; }
        public VideoFieldOrder FieldOrder { get; set; }
    }

    public class AudioStream : MediaStream
    {
        public AudioStream(Media media, Timecode length) : base(media, length) { }
        public override MediaType MediaType { get { return MediaType.Audio; } }
    }

    /// <summary>All media of the project, one entry per file (per subclip), and its bins.</summary>
    public class MediaPool : IEnumerable
    {
        private readonly List<Media> list = new List<Media>();

        public MediaPool() { RootMediaBin = new MediaBin("Media Pool"); }

        public MediaBin RootMediaBin { get; private set; }
        public int Count { get { return list.Count; } }

        /// <summary>Adds the media unless the pool already holds that file (or subclip).</summary>
        public void Add(Media media)
        {
            foreach (Media m in list) if (m.Key == media.Key) return;
            list.Add(media);
        }

        /// <summary>The pool's entry for that path (case-insensitive), or null.</summary>
        public Media Find(string path)
        {
            foreach (Media m in list) if (string.Equals(m.FilePath, path, StringComparison.OrdinalIgnoreCase)) return m;
            return null;
        }

        /// <summary>Removes the entries for that path from the pool and its bins.</summary>
        public void Remove(string path)
        {
            list.RemoveAll(m => string.Equals(m.FilePath, path, StringComparison.OrdinalIgnoreCase));
            RootMediaBin.RemoveMedia(path);
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>A bin of the media pool: media and sub-bins. Enumerating it gives its sub-bins.</summary>
    public class MediaBin : IEnumerable
    {
        public MediaBin(string name) { Name = name; Bins = new List<MediaBin>(); Items = new List<Media>(); }

        public string Name { get; set; }
        public List<MediaBin> Bins { get; private set; }
        public List<Media> Items { get; private set; }

        public void Add(Media media) { if (!Items.Contains(media)) Items.Add(media); }
        public void Add(MediaBin bin) { if (!Bins.Contains(bin)) Bins.Add(bin); }
        public void Remove(MediaBin bin) { Bins.Remove(bin); }

        internal void RemoveMedia(string path)
        {
            Items.RemoveAll(m => string.Equals(m.FilePath, path, StringComparison.OrdinalIgnoreCase));
            foreach (MediaBin b in Bins) b.RemoveMedia(path);
        }

        public IEnumerator GetEnumerator() { return Bins.ToArray().GetEnumerator(); }
    }
}
