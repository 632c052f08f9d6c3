using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;

namespace QuanoDor.Controls.EntryPoint {
	/// <summary>
	/// One settings store per Settings path, kept in "&lt;path&gt;.settings.xml":
	/// <c>&lt;Settings&gt;&lt;Section Name=".."&gt;&lt;Value Name=".."&gt;text&lt;/Value&gt;..</c>
	/// </summary>
	public class SettingsManager {
		private static readonly Dictionary<string, SettingsManager> managers = new Dictionary<string, SettingsManager>();
		private readonly string file;
		private readonly XmlDocument doc = new XmlDocument();

		private SettingsManager(string settingsPath) {
			file = settingsPath + ".settings.xml";
			if (File.Exists(file)) {
				doc.Load(file);
			} else {
				doc.AppendChild(doc.CreateElement("Settings"));
			}
		}

		/// <summary>The store of a Settings path; every caller with the same path gets the same one.</summary>
		public static SettingsManager For(string settingsPath) {
			string key = Path.GetFullPath(settingsPath);
			lock (managers) {
				SettingsManager manager;
				if (!managers.TryGetValue(key, out manager)) {
					manager = new SettingsManager(key);
					managers[key] = manager;
				}
				return manager;
			}
		}

		/// <summary>The saved text, or null when the value was never saved.</summary>
		internal string Get(string section, string name) {
			XmlElement value = Find(section, name, false);
			return value == null ? null : value.InnerText;
		}

		internal void Set(string section, string name, string text) {
			Find(section, name, true).InnerText = text;
		}

		internal void Save() {
			doc.Save(file);
		}

		private XmlElement Find(string section, string name, bool create) {
			XmlElement sectionNode = Child(doc.DocumentElement, "Section", section, create);
			return sectionNode == null ? null : Child(sectionNode, "Value", name, create);
		}

		private static XmlElement Child(XmlElement parent, string tag, string name, bool create) {
			foreach (XmlNode node in parent.ChildNodes) {
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == tag && element.GetAttribute("Name") == name) return element;
			}
			if (!create) return null;
			XmlElement added = parent.OwnerDocument.CreateElement(tag);
			added.SetAttribute("Name", name);
			parent.AppendChild(added);
			return added;
		}
	}

	/// <summary>
	/// Base of the settings classes: their public fields are filled from one section of a
	/// SettingsManager (a field never saved keeps its initializer) and written back by Update().
	/// </summary>
	public abstract class SettingsBase {
		private readonly SettingsManager manager;
		private readonly string section;

		// The derived field initializers have already run when this constructor body runs.
		protected SettingsBase(SettingsManager manager, string section) {
			this.manager = manager;
			this.section = section;
			foreach (FieldInfo field in Fields()) {
				string text = manager.Get(section, field.Name);
				if (text != null) {
					field.SetValue(this, TypeDescriptor.GetConverter(field.FieldType).ConvertFromInvariantString(text));
				}
			}
		}

		/// <summary>Writes the public fields into this section (other values are kept) and saves the file.</summary>
		public void Update() {
			foreach (FieldInfo field in Fields()) {
				object value = field.GetValue(this);
				if (value != null) {
					manager.Set(section, field.Name, TypeDescriptor.GetConverter(field.FieldType).ConvertToInvariantString(value));
				}
			}
			manager.Save();
		}

		private FieldInfo[] Fields() {
			return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
		}
	}
}
