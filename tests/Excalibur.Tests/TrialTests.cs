/*
 * Tests the trial check that gates each tool: the first run, counting days from the install day,
 * expiry, and what is left once the trial has been refused. Each test clears or seeds the trial
 * record in the registry through Harness. It then runs a tool, either the DeleteMarkers script or
 * the whole panel window. Finally it checks the message shown, whether the tool changed the
 * project, and what the record holds afterwards. Calls that may show a message run inside
 * Harness.Answer, and the tests read what was shown from Harness.Messages. Tests that seed a
 * record clear it in finally, so the next test starts with none.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Sony.Vegas;
using Xunit;

namespace Excalibur.Tests
{
    public class TrialTests
    {
        const string Expired = "The demo has expired. Please go to Help-About and enter the full registration code";
        const string Reinstalled = "The demo has been previously installed and cannot be installed again. Please go to Help-About and enter the full registration code";
        /// <summary>
        /// A run of the script removes one of the two markers, so one marker left means the tool
        /// ran and two means the trial check refused it.
        /// </summary>
        const string Markers = "<Project Cursor='3000'><Marker Position='1000' Label='a'/><Marker Position='5000' Label='b'/></Project>";

        static void RunDeleteMarkers(Vegas vegas)
        {
            // Runs the timeline script inside Harness.Answer, so any trial message it shows lands
            // in Harness.Messages.
            Harness.Answer(() => ScriptRunner.Run(vegas, Path.Combine(Harness.Folder, "Ind/Timeline/DeleteMarkers.js")));
        }

        /// <summary>creg's own record with its dates rewritten: the day creg last saw (MM 12, YY 14, DD 21)
        /// and the install day (MM 18, DD 16, YY 9), as days from today.</summary>
        static void SetDates(int lastSeen, int installed)
        {
            char[] rk = Harness.TrialRecordText().ToCharArray();
            // Overwrites exactly two characters of rk at the given position, so the record keeps
            // its length and every other character.
            Action<int, string> put = (at, text) => text.CopyTo(0, rk, at, 2);
            // Both arguments are offsets from today; for example (-1, -5) means last seen
            // yesterday and installed five days ago.
            DateTime seen = DateTime.Today.AddDays(lastSeen), inst = DateTime.Today.AddDays(installed);
            put(12, seen.ToString("MM")); put(14, seen.ToString("yy")); put(21, seen.ToString("dd"));
            // The install fields are laid out differently from the last-seen fields, with the day
            // before the month; the check at the "ddMM" read from position 16 depends on this
            // layout.
            put(18, inst.ToString("MM")); put(16, inst.ToString("dd")); put(9, inst.ToString("yy"));
            // Writes the edited record back over the Excalibur5 value that Harness.TrialRecordText
            // read.
            using (RegistryKey key = Harness.TrialRecord()) key.SetValue("Excalibur5", new string(rk));
        }

        [Fact]
        public void FirstRunStartsTheTrialAndSaysSo()
        {
            // With no record present, this run is the first one, so the trial starts at the full
            // 15 days.
            Harness.ClearTrial();
            Vegas vegas = Harness.Open(Markers);
            RunDeleteMarkers(vegas);
            Assert.Equal(new[] { "Thank you for testing Excalibur. It will continue to run for 15 more days." }, Harness.Messages);
            Assert.Single(vegas.Project.Markers);
            // The first run also sets "ic" to "1" next to the record.
            using (RegistryKey key = Harness.TrialRecord()) Assert.Equal("1", key.GetValue("ic"));
            string rk = Harness.TrialRecordText();
            Assert.Equal(28, rk.Length);
            // A fresh trial record is 28 characters long and is not accepted as a full
            // registration.
            Assert.False(new Common(null).Full(rk));
        }

        [Fact]
        public void ANewTrialRecordNeverReadsAsExpiredOnTheNextCheck()
        {
            try {
                Harness.StartTrial();
                var common = new Common(null);
                // Stays true only while every checked record passes; the loop stops at the first
                // failure.
                bool runs = true;
                // each record as creg's first run writes it (its digit at position 8 is drawn at random), then checked again
                Harness.Answer(() => {
                    // Because one digit of each record is random, 200 fresh records cover its
                    // values many times over.
                    for (int i = 0; i < 200 && runs; i++) {
                        using (RegistryKey key = Harness.TrialRecord()) key.SetValue("Excalibur5", common.dk(""));
                        runs = common.creg();
                    }
                });
                Assert.True(runs);
                // None of the 200 checks showed a message.
                Assert.Empty(Harness.Messages);
            } finally {
                Harness.ClearTrial();
            }
        }

        [Theory]
        [InlineData(-1, -5, true)]    // a later day inside the 15 days: runs, says how many days are left
        [InlineData(0, -16, false)]   // installed more than 15 days ago: expired
        [InlineData(1, -1, false)]    // last seen in the future (clock put back): expired
        public void TrialRunsForFifteenDaysFromItsInstallDay(int lastSeen, int installed, bool runs)
        {
            try {
                Harness.StartTrial();
                // The dates are rewritten before the project opens, so the script's trial check
                // sees them.
                SetDates(lastSeen, installed);
                Vegas vegas = Harness.Open(Markers);
                RunDeleteMarkers(vegas);
                Assert.Equal(runs ? 1 : 2, vegas.Project.Markers.Count);
                string rk = Harness.TrialRecordText();
                if (runs) {
                    // Days left are the install day plus 15, minus the current moment, rounded by
                    // Convert.ToInt32; for example, installed -5 at 08:00 gives 10 − 0.33 = 9.67,
                    // which rounds to 10.
                    int left = Convert.ToInt32(DateTime.Today.AddDays(installed + 15).Subtract(DateTime.Now).TotalDays);
                    Assert.Equal(new[] { "Thank you for testing Excalibur. It will continue to run for " + left + " more days." }, Harness.Messages);
                    // A successful run stamps today into the last-seen fields and leaves the
                    // install day as it was.
                    Assert.Equal(DateTime.Today.ToString("MMyy"), rk.Substring(12, 4));
                    Assert.Equal(DateTime.Today.ToString("dd"), rk.Substring(21, 2));
                    Assert.Equal(DateTime.Today.AddDays(installed).ToString("ddMM"), rk.Substring(16, 4));
                } else {
                    Assert.Equal(new[] { Expired }, Harness.Messages);
                    // Expiry empties the record.
                    Assert.Equal("", rk);
                    // Once the record is emptied, the next run reports a reinstall instead of
                    // expiry and still deletes nothing.
                    RunDeleteMarkers(vegas);
                    Assert.Equal(new[] { Reinstalled }, Harness.Messages);
                    Assert.Equal(2, vegas.Project.Markers.Count);
                }
            } finally {
                Harness.ClearTrial();
            }
        }

        [Fact]
        public void ReinstalledTrialKeepsTheToolPanelsOutOfTheWindow()
        {
            try {
                Harness.StartTrial();
                // Removing only the record value, after the trial was started, makes every check
                // report a reinstall.
                using (RegistryKey key = Harness.TrialRecord()) key.DeleteValue("Excalibur5");
                string[] tabs = null;
                // The callback reads the tab titles once the main window named "Excalibur"
                // appears.
                Harness.Run(Harness.Open("<Project/>"), "Excalibur.dll", f => {
                    if (f.Name != "Excalibur") return false;
                    tabs = Harness.Find<TabControl>(f, "tabPanels").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                    return false;
                });
                // Every tool panel refuses; the reference tab does not check the trial.
                Assert.Equal(new[] { "Tab Reference" }, tabs);
                // One refusal for each of the eight tool panels that check the trial.
                Assert.Equal(Enumerable.Repeat(Reinstalled, 8), Harness.Messages);
            } finally {
                Harness.ClearTrial();
            }
        }
    }
}
