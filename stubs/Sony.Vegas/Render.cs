// Stand-in for the Vegas 5 scripting API (Sony.Vegas): renderers, templates and render arguments.
namespace Sony.Vegas
{
    public enum RenderStatus { Complete, Canceled, Failed, Quit }

    public enum ImageFileFormat { JPEG, PNG }

    /// <summary>A file format that Vegas renders to, with its templates.</summary>
    public class Renderer
    {
        public Renderer(string name, string fileExtension, string fileTypeName, params RenderTemplate[] templates)
        {
            Name = name;
            FileExtension = fileExtension;
            FileTypeName = fileTypeName;
            Templates = new RenderTemplates();
            foreach (RenderTemplate t in templates) { t.Renderer = this; Templates.Add(t); }
        }

        public string Name { get; private set; }
        /// <summary>The extension as a file filter, e.g. "*.avi".</summary>
        public string FileExtension { get; private set; }
        public string FileTypeName { get; private set; }
        public RenderTemplates Templates { get; private set; }
        public override string ToString() { return Name; }
    }

    public class Renderers : StandInList<Renderer> { }

    /// <summary>A named set of render settings of one renderer.</summary>
    public class RenderTemplate
    {
        private readonly bool valid;

        public RenderTemplate(string name, bool valid = true) { Name = name; this.valid = valid; }

        public string Name { get; private set; }
        /// <summary>The renderer this template belongs to.</summary>
        public Renderer Renderer { get; internal set; }
        /// <summary>False for a template that cannot be used (e.g. a format the project cannot give).</summary>
        public bool IsValid() { return valid; }
        public override string ToString() { return Name; }
    }

    public class RenderTemplates : StandInList<RenderTemplate> { }

    /// <summary>What Vegas.Render renders: template, output file and time span.</summary>
    public class RenderArgs
    {
        public string OutputFile { get; set; }
        public RenderTemplate RenderTemplate { get; set; }
        public Timecode Start { get; set; }
        public Timecode Length { get; set; }
        public bool IncludeMarkers { get; set; }
        public bool StretchToFill { get; set; }
    }
}
