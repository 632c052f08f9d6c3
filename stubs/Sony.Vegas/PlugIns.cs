// Stand-in for the Vegas 5 scripting API (Sony.Vegas): the fixed set of installed plug-ins and renderers.
using System.Collections;
using System.Collections.Generic;

namespace Sony.Vegas
{
    /// <summary>
    /// A plug-in (with its presets) or a folder of plug-ins; enumerating a node gives its children.
    /// </summary>
    public class PlugInNode : IEnumerable
    {
        private readonly List<PlugInNode> children = new List<PlugInNode>();

        public PlugInNode(string name, params string[] presets)
        {
            Name = name;
            Presets = new EffectPresets();
            foreach (string p in presets) Presets.Add(new EffectPreset(p));
        }

        public string Name { get; private set; }
        public EffectPresets Presets { get; private set; }

        public void AddChild(PlugInNode child) { children.Add(child); }

        /// <summary>The direct child of that exact name, or null.</summary>
        public PlugInNode GetChildByName(string name)
        {
            foreach (PlugInNode c in children) if (c.Name == name) return c;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
        public override string ToString() { return Name; }
    }

    /// <summary>The plug-ins, presets, renderers and templates "installed" on this stand-in.</summary>
    public static class PlugIns
    {
        /// <summary>
        /// Video FX, transitions and media generators are fixed lists with fixed presets in this
        /// stub; in Vegas these trees list the plug-ins and presets installed on the machine.
        /// </summary>
        public static readonly PlugInNode VideoFX = Folder("Video FX",
            new PlugInNode("Sony Black and White", "100% Black and White", "50% Black and White", "Reset to None"),
            new PlugInNode("Sony Border", "Soft Edge", "Bevel", "Solid White Border", "Reset to None"),
            new PlugInNode("Sony Brightness and Contrast", "Default", "Brighten", "Darken"),
            new PlugInNode("Sony Chroma Keyer", "Pure Green Screen", "Pure Blue Screen", "Default"),
            new PlugInNode("Sony Gaussian Blur", "Light Blur", "Medium Blur", "Heavy Blur"),
            new PlugInNode("Sony Sepia", "Default", "Light Sepia"),
            new PlugInNode("Sony Soft Contrast", "Default", "Dreamy"));

        public static readonly PlugInNode Transitions = Folder("Transitions",
            new PlugInNode("Sony Clock Wipe", "Clockwise, Hard Edge", "Counter-Clockwise, Soft Edge"),
            new PlugInNode("Sony Cross Effect", "Default", "Blur"),
            new PlugInNode("Sony Dissolve", "Standard Dissolve", "Additive Dissolve", "Fast Dissolve"),
            new PlugInNode("Sony Iris", "Circle, Soft Edge", "Diamond, Hard Edge"),
            new PlugInNode("Sony Linear Wipe", "Left-Right, Soft Edge", "Top-Down, Hard Edge"),
            new PlugInNode("Sony Push", "Push Left", "Push Right"));

        public static readonly PlugInNode Generators = Folder("Media Generators",
            new PlugInNode("Sony Color Gradient", "Default", "Linear Blue"),
            new PlugInNode("Sony Solid Color", "White", "Black", "Red", "Green", "Blue"),
            new PlugInNode("Sony Text", "Default", "Centered"));

        /// <summary>
        /// The renderers and their templates are also a fixed list in this stub, whereas Vegas
        /// lists the file formats and templates installed on the machine.
        /// </summary>
        public static readonly Renderers Renderers = new Renderers
        {
            new Renderer("Video for Windows", "*.avi", "Video for Windows (*.avi)",
                new RenderTemplate("NTSC DV"), new RenderTemplate("PAL DV"),
                new RenderTemplate("Default Template (uncompressed)"), new RenderTemplate("HDV 1080-60i", false)),
            new Renderer("Wave (Microsoft)", "*.wav", "Wave (Microsoft) (*.wav)",
                new RenderTemplate("44,100 Hz, 16 Bit, Stereo, PCM"), new RenderTemplate("48,000 Hz, 16 Bit, Stereo, PCM")),
            new Renderer("MainConcept MPEG-2", "*.mpg", "MainConcept MPEG-2 (*.mpg)",
                new RenderTemplate("DVD Architect NTSC video stream"), new RenderTemplate("DVD Architect PAL video stream")),
        };

        /// <summary>The plug-in of that name among video FX, transitions and generators, or null.</summary>
        public static PlugInNode Find(string name)
        {
            return VideoFX.GetChildByName(name) ?? Transitions.GetChildByName(name) ?? Generators.GetChildByName(name);
        }

        private static PlugInNode Folder(string name, params PlugInNode[] nodes)
        {
            PlugInNode folder = new PlugInNode(name);
            foreach (PlugInNode n in nodes) folder.AddChild(n);
            return folder;
        }
    }
}
