// Stand-in for the Vegas 5 scripting API (Sony.Vegas): the application object and its project.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace Sony.Vegas
{
    /// <summary>The running editor as a script sees it: one open project, the cursor and selection, plug-ins.</summary>
    public class Vegas
    {
        private Project project;

        /// <summary>A new empty project (720x480, 29.97 fps, pixel aspect 0.9091, lower field first).</summary>
        public Vegas()
        {
            Project = new Project();
            Cursor = new Timecode();
            SelectionStart = new Timecode();
            SelectionLength = new Timecode();
        }

        /// <summary>The open project; setting it makes it the current one (new media joins its pool, its frame rate counts).</summary>
        public Project Project
        {
            get { return project; }
            set { project = value; Project.Active = value; Timecode.FrameRate = value.Video.FrameRate; }
        }

        public Timecode Cursor { get; set; }
        public Timecode SelectionStart { get; set; }
        public Timecode SelectionLength { get; set; }
        /// <summary>The editor's version text ("Version 5.0 (build 1)"); settable, to run as another version.</summary>
        public string Version { get; set; } = "Version 5.0 (build 1)";
        public string TemporaryFilesPath { get { return Path.GetTempPath(); } }
        public PlugInNode VideoFX { get { return PlugIns.VideoFX; } }
        public PlugInNode Transitions { get { return PlugIns.Transitions; } }
        public PlugInNode Generators { get { return PlugIns.Generators; } }
        public Renderers Renderers { get { return PlugIns.Renderers; } }

        public void UpdateUI() { }

        /// <summary>Saves the project (the stand-in's own file format) under that name, which becomes its path.</summary>
        public void SaveProject(string fileName)
        {
            ProjectFile.Save(this, fileName);
            Project.FilePath = fileName;
        }

        /// <summary>
        /// Writes the rendered file: a text header that Media reads back (streams and length; audio
        /// only for an audio file type). The length is the args' length, or the project's.
        /// </summary>
        public RenderStatus Render(RenderArgs args)
        {
            if (args == null || string.IsNullOrEmpty(args.OutputFile)) return RenderStatus.Failed;
            Timecode len = args.Length ?? Project.Length;
            string ext = Path.GetExtension(args.OutputFile).ToLowerInvariant();
            bool audioOnly = ext == ".wav" || ext == ".mp3" || ext == ".wma" || ext == ".ogg";
            using (StreamWriter w = new StreamWriter(args.OutputFile))
            {
                w.WriteLine(Media.RenderHeader);
                w.WriteLine("Length=" + len.Nanos.ToString(CultureInfo.InvariantCulture));
                if (!audioOnly) w.WriteLine("Video=" + Project.Video.Width + "x" + Project.Video.Height);
                w.WriteLine("Audio=1");
                if (args.RenderTemplate != null) w.WriteLine("Template=" + args.RenderTemplate.Name);
            }
            return RenderStatus.Complete;
        }

        /// <summary>Writes a still of the project's frame size in that format.</summary>
        public RenderStatus SaveSnapshot(string fileName, ImageFileFormat format, Timecode position)
        {
            using (Bitmap b = new Bitmap(Project.Video.Width, Project.Video.Height))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                b.Save(fileName, format == ImageFileFormat.PNG ? ImageFormat.Png : ImageFormat.Jpeg);
            }
            return RenderStatus.Complete;
        }
    }

    /// <summary>A project: tracks, busses, markers, regions, the media pool and its settings.</summary>
    public class Project
    {
        /// <summary>The project that new media joins (the last one made or set on a Vegas).</summary>
        internal static Project Active;

        public Project()
        {
            Video = new ProjectVideoProperties();
            Active = this;
            Tracks = new Tracks(this);
            BusTracks = new BusTracks();
            Markers = new Markers();
            Regions = new Markers();
            CommandMarkers = new Markers();
            CDTracks = new Markers();
            Groups = new TrackEventGroups();
            MediaPool = new MediaPool();
            Preview = new PreviewVideoProperties();
            Ruler = new RulerProperties();
            FilePath = null; // unsaved: the host gives no path
        }

        public string FilePath { get; set; }
        public Tracks Tracks { get; private set; }
        public BusTracks BusTracks { get; private set; }
        public Markers Markers { get; private set; }
        public Markers Regions { get; private set; }
        public Markers CommandMarkers { get; private set; }
        public Markers CDTracks { get; private set; }
        public TrackEventGroups Groups { get; private set; }
        public MediaPool MediaPool { get; private set; }
        public ProjectVideoProperties Video { get; private set; }
        public PreviewVideoProperties Preview { get; private set; }
        public RulerProperties Ruler { get; private set; }

        /// <summary>The end of the last event on any track.</summary>
        public Timecode Length
        {
            get
            {
                Timecode end = new Timecode();
                foreach (Track t in Tracks) { Timecode l = t.Length; if (l > end) end = l; }
                return end;
            }
        }
    }

    public class ProjectVideoProperties
    {
        private double frameRate;

        public ProjectVideoProperties()
        {
            Width = 720;
            Height = 480;
            FrameRate = 30000.0 / 1001.0;
            PixelAspectRatio = 0.9091;
            FieldOrder = VideoFieldOrder.LowerFieldFirst;
            DeinterlaceMethod = VideoDeinterlaceMethod.BlendFields;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public double PixelAspectRatio { get; set; }
        public VideoFieldOrder FieldOrder { get; set; }
        public VideoDeinterlaceMethod DeinterlaceMethod { get; set; }

        /// <summary>Frames per second; Timecode frames and text count at this rate.</summary>
        public double FrameRate
        {
            get { return frameRate; }
            set { frameRate = value; Timecode.FrameRate = value; }
        }
    }

    public class PreviewVideoProperties
    {
        public PreviewVideoProperties() { RenderQuality = VideoRenderQuality.Preview; }
        public VideoRenderQuality RenderQuality { get; set; }
        public bool FullSize { get; set; }
    }

    public class RulerProperties
    {
        public RulerProperties() { StartTime = new Timecode(); }
        public Timecode StartTime { get; set; }
    }
}
