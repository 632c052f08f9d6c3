using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace QuanoDor.Controls.EntryPoint {
	/// <summary>Starts the panel that a script config names.</summary>
	public static class MainEntryPoint {
		/// <summary>
		/// Reads <c>&lt;ScriptSettings&gt;&lt;EntryPoint Type Settings Assembly Args/&gt;</c> (paths relative
		/// to the config's folder, written with '\'), starts the form and shows it modally unless
		/// its OnStart cancels.
		/// </summary>
		public static void Start(string configFile) {
			XmlDocument doc = new XmlDocument();
			doc.Load(configFile);
			XmlElement entry = (XmlElement)doc.SelectSingleNode("/ScriptSettings/EntryPoint");
			if (entry == null) throw new InvalidDataException("No EntryPoint in " + configFile);
			string folder = Path.GetDirectoryName(Path.GetFullPath(configFile));

			Assembly assembly = Assembly.LoadFrom(Resolve(folder, entry.GetAttribute("Assembly")));
			Type type = assembly.GetType(entry.GetAttribute("Type"), true);
			DockableEntryPointForm form = (DockableEntryPointForm)Activator.CreateInstance(type);
			SettingsManager settings = SettingsManager.For(Resolve(folder, entry.GetAttribute("Settings")));

			string args = entry.GetAttribute("Args");
			bool toolbar = args.Length > 0;
			if (form.Start(settings, null, toolbar ? EntryPointType.Toolbar : EntryPointType.Window,
					toolbar ? new object[] { args } : null)) {
				using (form) {
					form.ShowDialog();
				}
			}
		}

		private static string Resolve(string folder, string path) {
			return Path.GetFullPath(Path.Combine(folder, path.Replace('\\', Path.DirectorySeparatorChar)));
		}
	}

	public static class DynamicLoader {
		/// <summary>The file an assembly was loaded from.</summary>
		public static string GetAssemblyFile(Assembly assembly) {
			if (!string.IsNullOrEmpty(assembly.Location)) return assembly.Location;
			return new Uri(assembly.CodeBase).LocalPath;
		}
	}
}
