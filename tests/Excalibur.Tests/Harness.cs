using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Sony.Vegas;
using Xunit;

// The panels share static state (VegasInfo, the registry, the settings file): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Excalibur.Tests
{
    /// <summary>Runs the program's own starts the way Vegas does, answering the dialogs they open.</summary>
    static class Harness
    {
        /// <summary>The test output folder: a ready script folder (Excalibur.dll, Ind/, Cams/...).</summary>
        public static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(Harness).Assembly.CodeBase).LocalPath);

        /// <summary>The texts of the message boxes answered during the last Answer call.</summary>
        public static readonly List<string> Messages = new List<string>();

        const string TrialKey = @"Software\Sony Media Software\Vegas\Scripts\";
        static bool trialStarted;

        public static RegistryKey TrialRecord()
        {
            return Registry.CurrentUser.CreateSubKey(TrialKey);
        }

        /// <summary>Clears the trial record; creg's own first-run path then starts the trial.</summary>
        public static void ClearTrial()
        {
            using (RegistryKey key = TrialRecord()) {
                key.DeleteValue("Excalibur5", false);
                key.DeleteValue("ic", false);
            }
            trialStarted = false;
        }

        public static string TrialRecordText()
        {
            using (RegistryKey key = TrialRecord()) return (string)key.GetValue("Excalibur5", "");
        }

        public static void StartTrial()
        {
            if (trialStarted) return;
            bool ok = false;
            ClearTrial();
            // creg reads nothing of Vegas; a new Vegas would reset the open project's frame rate.
            Answer(() => ok = new Common(null).creg());
            Assert.True(ok);
            trialStarted = true;
        }

        /// <summary>
        /// Runs action while a timer answers each window that opens: onDialog may handle it (return
        /// true); otherwise a message box's text is recorded and every window is closed.
        /// </summary>
        public static void Answer(Action action, Func<Form, bool> onDialog = null)
        {
            Messages.Clear();
            var seen = new HashSet<Form>();
            using (var timer = new Timer { Interval = 150 }) {
                timer.Tick += (s, e) => {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
                        if (!f.Visible || !f.TopLevel) continue;
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null && seen.Add(f)) Messages.Add((string)text.GetValue(f));
                        if (onDialog == null || !onDialog(f)) f.Close();
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>Runs a script of the script folder (or a full path) in the stand-in editor.</summary>
        public static void Run(Vegas vegas, string script, Func<Form, bool> onDialog = null)
        {
            StartTrial();
            Answer(() => ScriptRunner.Run(vegas, Path.Combine(Folder, script)), onDialog);
        }

        /// <summary>
        /// Runs the Excalibur window, acts on the tab of panel type T (made the active tab), then closes the
        /// window if the action did not; the other dialogs go to onDialog first.
        /// </summary>
        public static void InWindow<T>(Vegas vegas, Action<T> act, bool saveDefaults = false, Func<Form, bool> onDialog = null) where T : Form
        {
            bool done = false;
            Exception error = null;
            Run(vegas, "Excalibur.dll", f => {
                if (!(f is global::Excalibur.Excalibur)) return onDialog != null && onDialog(f);
                if (done) return true;
                done = true;
                // acted on after this timer tick, so that the dialogs the tool opens are answered too
                f.BeginInvoke(new Action(() => {
                    try {
                        if (saveDefaults) Find<CheckBox>(f, "chkSaveDefaults").Checked = true;
                        T panel = Find<T>(f, typeof(T).Name);
                        Find<TabControl>(f, "tabPanels").SelectedTab = (TabPage)panel.Parent;
                        act(panel);
                    } catch (Exception e) {
                        error = e;
                    }
                    if (!f.IsDisposed) f.Close();
                }));
                return true;
            });
            Assert.True(done, "the Excalibur window did not open");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>The one control of that name in form (at any depth).</summary>
        public static C Find<C>(Control form, string name) where C : Control
        {
            return (C)form.Controls.Find(name, true).Single();
        }

        public static void Click(Control form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>The value of a private field of o, declared by its type or a base type.</summary>
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// A project opened from the stand-in project file text (media paths relative to a temp folder), with
        /// the named media files made beside it first.
        /// </summary>
        public static Vegas Open(string projectXml, params string[] media)
        {
            string dir = TempDir();
            foreach (string m in media) File.WriteAllText(Path.Combine(dir, m), "media");
            string file = Path.Combine(dir, "project.xml");
            File.WriteAllText(file, projectXml);
            var vegas = new Vegas();
            ProjectFile.Load(vegas, file);
            return vegas;
        }

        /// <summary>A media file of that frame size and length (the stand-in's render-file header).</summary>
        public static string Clip(string dir, string name, int width, int height, double ms)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "Sony.Vegas stand-in render\nLength=" + (long)(ms * 10000) + "\nVideo=" + width + "x" + height + "\nAudio=1\n");
            return path;
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "excalibur-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
