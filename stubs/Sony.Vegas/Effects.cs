// Stand-in for the Vegas 5 scripting API (Sony.Vegas): effects, presets and the list base they share.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sony.Vegas
{
    /// <summary>
    /// A plain list behind the API's collections. Enumeration walks a snapshot, so a loop may
    /// remove the item it is on.
    /// </summary>
    public class StandInList<T> : IEnumerable<T> where T : class
    {
        protected readonly List<T> Items = new List<T>();

        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public virtual void Add(T item) { if (item == null) throw new ArgumentNullException("item"); Items.Add(item); }
        public virtual void Remove(T item) { Items.Remove(item); }
        public virtual void Clear() { Items.Clear(); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public IEnumerator<T> GetEnumerator() { return new List<T>(Items).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A named preset of a plug-in.</summary>
    public class EffectPreset
    {
        public EffectPreset(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    /// <summary>The presets of one plug-in.</summary>
    public class EffectPresets : StandInList<EffectPreset>
    {
        /// <summary>The preset of that exact name, or null.</summary>
        public EffectPreset GetPresetByName(string name)
        {
            foreach (EffectPreset p in Items) if (p.Name == name) return p;
            return null;
        }
    }

    /// <summary>A video effect, transition or generator applied with a plug-in and a preset.</summary>
    public class Effect
    {
        private string preset;

        public Effect(PlugInNode plugIn)
        {
            if (plugIn == null) throw new ArgumentNullException("plugIn");
            PlugIn = plugIn;
        }

        public PlugInNode PlugIn { get; private set; }

        /// <summary>The preset name; a name the plug-in does not have throws, as in Vegas.</summary>
        public string Preset
        {
            get { return preset; }
            set
            {
                if (value != null && PlugIn.Presets.GetPresetByName(value) == null)
                    throw new ArgumentException("Preset '" + value + "' not found for " + PlugIn.Name);
                preset = value;
            }
        }

        public bool ApplyBeforePanCrop { get; set; }

        /// <summary>A separate effect with the same plug-in, preset and option (for event copies).</summary>
        public Effect Clone()
        {
            return new Effect(PlugIn) { preset = preset, ApplyBeforePanCrop = ApplyBeforePanCrop };
        }
    }

    /// <summary>The effect chain of a track or a video event.</summary>
    public class Effects : StandInList<Effect>
    {
        /// <summary>A new chain holding clones of these effects.</summary>
        public Effects Clone()
        {
            Effects copy = new Effects();
            foreach (Effect e in Items) copy.Add(e.Clone());
            return copy;
        }
    }
}
