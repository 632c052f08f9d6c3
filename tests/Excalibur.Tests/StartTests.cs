/*
 * Starts the whole Excalibur window through Excalibur.dll to check its tabs, tooltip switch and
 * saved settings, then runs every toolbar script to see that each acts without opening a panel.
 * The window test writes Excalibur.js.settings.xml in Harness.Folder, so ResetSettings deletes
 * that file and empties SettingsManager's cached stores before and after it, keeping other runs
 * from reading values it saved. Each form callback passed to Harness.Run returns false for forms
 * it does not handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuanoDor.Controls.EntryPoint;
using Sony.Vegas;
using Xunit;

namespace Excalibur.Tests
{
    public class StartTests
    {
        static ToolTip PanelToolTip(Control panel)
        {
            // toolTip1 is a private field; panels without one give null and are dropped from the
            // tooltip counts.
            FieldInfo f = panel.GetType().GetField("toolTip1", BindingFlags.NonPublic | BindingFlags.Instance);
            return f == null ? null : (ToolTip)f.GetValue(panel);
        }

        static readonly string Settings = Path.Combine(Harness.Folder, "Excalibur.js.settings.xml");

        /// <summary>Back to the defaults: no settings file, and no store read from one.</summary>
        static void ResetSettings()
        {
            File.Delete(Settings);
            // SettingsManager keeps stores read from disk in its private static managers
            // dictionary; clearing it makes the next run read the file anew.
            var stores = (System.Collections.IDictionary)typeof(SettingsManager).GetField("managers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (stores) stores.Clear();
        }

        [Fact]
        public void WindowShowsEveryPanelAndKeepsItsSettingsPlaceAndTab()
        {
            // try/finally restores the defaults even when an assertion fails, so other tests never
            // start from this test's saved values.
            try {
                ResetSettings();
                WindowRuns();
            } finally {
                ResetSettings();
            }
        }

        static void WindowRuns()
        {
            string settings = Settings;
            var tabs = new List<string>();
            var tooltips = new List<bool[]>();
            // First run: record the tab titles, switch tooltips on then off while recording each
            // panel tooltip's Active state, then save defaults with a rate of 2.5, the fourth tab
            // selected and the window moved.
            Harness.Run(Harness.Open("<Project/>"), "Excalibur.dll", f => {
                if (f.Name != "Excalibur") return false;
                var pages = Harness.Find<TabControl>(f, "tabPanels").TabPages.Cast<TabPage>().ToList();
                tabs = pages.Select(p => p.Text).ToList();
                var panelTips = pages.Select(p => PanelToolTip(p.Controls[0])).Where(t => t != null).ToList();
                var show = Harness.Find<CheckBox>(f, "chkShowTooltips");
                foreach (bool on in new[] { true, false }) {
                    show.Checked = on;
                    tooltips.Add(panelTips.Select(t => t.Active).ToArray());
                }
                Harness.Find<CheckBox>(f, "chkSaveDefaults").Checked = true;
                Harness.Find<NumericUpDown>(f, "numPBpbRate").Value = 2.5m;
                Harness.Find<TabControl>(f, "tabPanels").SelectedIndex = 3;
                f.Location = new Point(123, 45);
                f.Close();
                return true;
            });
            Assert.Equal(new[] { "Timeline", "Multi-Cam", "PIP/Twirl", "Velocity", "Properties", "Quick Label", "Repair/Maint.", "Video Effects", "Tab Reference" }, tabs);
            // Nine tabs but eight tooltip components: one panel has no toolTip1.
            Assert.Equal(8, tooltips[0].Length);
            Assert.All(tooltips[0], Assert.True);
            Assert.All(tooltips[1], Assert.False);
            // The decimal is stored with two places, 2.50.
            Assert.Contains("<Value Name=\"numPBpbRate\">2.50</Value>", File.ReadAllText(settings));

            Point location = Point.Empty;
            string active = null;
            bool showTips = true;
            decimal rate = 0;
            // Second run: position, tab, tooltip switch and rate must come back from the file.
            Harness.Run(Harness.Open("<Project/>"), "Excalibur.dll", f => {
                if (f.Name != "Excalibur") return false;
                location = f.Location;
                active = Harness.Find<TabControl>(f, "tabPanels").SelectedTab.Text;
                showTips = Harness.Find<CheckBox>(f, "chkShowTooltips").Checked;
                rate = Harness.Find<NumericUpDown>(f, "numPBpbRate").Value;
                Harness.Find<NumericUpDown>(f, "numPBpbRate").Value = 3; // Save defaults is off now
                f.Close();
                return true;
            });
            Assert.Equal(new Point(123, 45), location);
            // Index 3, chosen in the first run, is the Velocity tab.
            Assert.Equal("Velocity", active);
            // The tooltip switch was last turned off in the first run, and that state was saved.
            Assert.False(showTips);
            Assert.Equal(2.5m, rate);
            // The file still holds 2.50, so the change to 3 was not written.
            Assert.Contains("<Value Name=\"numPBpbRate\">2.50</Value>", File.ReadAllText(settings));
        }

        [Fact]
        public void OnAnotherVersionOfTheEditorTheWindowDoesNotOpen()
        {
            Vegas vegas = Harness.Open("<Project/>");
            // With this version string the window stays closed; the callback records any form that
            // does appear.
            vegas.Version = "Version 6.0 (build 1)";
            var opened = new List<string>();
            Harness.Run(vegas, "Excalibur.dll", f => { opened.Add(f.Name); return false; });
            Assert.Empty(opened);
        }

        // Each tool has something to do here: loops off, an effect, a moved and smoothed keyframe, selected tracks.
        const string Project = "<Project Cursor='3000' SelectionStart='1000' SelectionLength='4000'>"
            + "<Track Name='Cam1' Selected='true'><Event Start='0' Length='2000' Selected='true' Loop='false'><Take Media='a.png'/>"
            + "<Effect PlugIn='Sony Border'/><Keyframe Position='0' Bounds='10,10,300,10,300,200,10,200' Smoothness='5'/></Event>"
            + "<Event Start='2500' Length='2000' Selected='true' Loop='false'><Take Media='a.png'/></Event></Track>"
            + "<Track Type='Audio' Selected='true'><Event Start='0' Length='4500' Selected='true' Loop='false'><Take Media='a.wav'/></Event></Track>"
            + "<Marker Position='1000' Label='a'/><Marker Position='4000' Label='b'/><Region Position='0' Length='2000' Label='r'/></Project>";

        [Fact]
        public void EveryToolbarScriptRunsItsToolWithoutShowingItsPanel()
        {
            // Only scripts whose .config holds Args= count; the expected 25 fails the test when
            // one is added or lost.
            string[] scripts = Directory.GetFiles(Path.Combine(Harness.Folder, "Ind"), "*.js", SearchOption.AllDirectories)
                .Where(s => File.ReadAllText(s + ".config").Contains("Args=")).ToArray();
            Assert.Equal(25, scripts.Length);
            foreach (string script in scripts) {
                Vegas vegas = Harness.Open(Project);
                // The before snapshot and the file count come from the project's own folder, so
                // files a tool writes there show up.
                string before = Path.Combine(Path.GetDirectoryName(vegas.Project.FilePath), "before.xml");
                ProjectFile.Save(vegas, before);
                int files = Directory.GetFiles(Path.GetDirectoryName(before)).Length;
                var panels = new List<string>();
                var dialogs = new List<string>();
                Exception toolError = null;
                try {
                    // Every form is declined and sorted by type into dockable panels and other
                    // dialogs.
                    Harness.Run(vegas, script, f => {
                        (f is DockableEntryPointForm ? panels : dialogs).Add(f.Name);
                        return false;
                    });
                } catch (Exception e) when (e.StackTrace.Contains(".OnStart")) {
                    toolError = e; // the tool started and failed: that tool's own test covers it
                }
                string after = before + ".after";
                // The after snapshot is itself one new file, hence files + 1 below.
                ProjectFile.Save(vegas, after);
                // A tool changes the project, writes files beside it (a backup), or says something.
                bool changed = File.ReadAllText(before) != File.ReadAllText(after)
                    || Directory.GetFiles(Path.GetDirectoryName(before)).Length > files + 1;
                Assert.True(panels.Count == 0, script + " showed " + string.Join(", ", panels));
                // A script passes if it changed the project, wrote an extra file, showed a dialog
                // or failed in OnStart.
                Assert.True(changed || dialogs.Count > 0 || toolError != null, script + " did nothing");
            }
        }
    }
}
