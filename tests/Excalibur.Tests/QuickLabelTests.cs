/*
 * Tests for the quick label feature, which draws label images as PNG files and places them as
 * events on a new "Quick Labels" track. Labels come from region names or from a counter. The
 * window saves its options as defaults, and either the script or the window's button then does the
 * work. Counter and error cases call QL.QckL directly through Harness.Answer and read
 * Harness.Messages. Results are checked against the timeline, the files in a temporary folder, the
 * image pixels and the motion keyframes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using Region = Sony.Vegas.Region;
using QLForm = global::Excalibur.QL.QLForm;

namespace Excalibur.Tests
{
    public class QuickLabelTests
    {
        // A selected video track whose two events become the labelled regions.
        const string Project = "<Project><Track Selected='true'>" +
            "<Event Start='0' Length='2000'><Take Media='a.avi' Name='Intro'/></Event>" +
            "<Event Start='3000' Length='4000'><Take Media='a.avi' Name='The long interview part'/></Event></Track></Project>";

        /// <summary>
        /// Gives the size a label image is expected to have: the string measured in the label font
        /// and truncated to whole pixels.
        /// </summary>
        static Size Measured(string label)
        {
            using (var b = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(b)) {
                // The 10x10 bitmap only supplies a Graphics to measure with; its own size does not
                // matter.
                SizeF s = g.MeasureString(label, new Font("arial black", 24));
                return new Size((int)s.Width, (int)s.Height);
            }
        }

        [Fact]
        public void QuickLabelScriptPutsAKeyedLabelImagePerEventRegionOnANewTrackAtTheLogoPosition()
        {
            Vegas vegas = Harness.Open(Project, "a.avi");
            string dir = Harness.TempDir();
            string chosen = null;
            // the folder (picked in the folder dialog) and keying saved from the window; regions made from the events
            Harness.InWindow<QLForm>(vegas, p => {
                Harness.Click(p, "btnACBrowse");
                chosen = Harness.Find<TextBox>(p, "txtQLDir").Text;
                Harness.Find<CheckBox>(p, "chkChromaKey").Checked = true;
                Harness.Find<CheckBox>(p, "chkAutoRegion").Checked = true;
                Harness.Find<CheckBox>(p, "chkDoRegions").Checked = true;
                Harness.Find<TextBox>(p, "txtXPos").Text = "70";
                Harness.Find<TextBox>(p, "txtYPos").Text = "380";
            }, saveDefaults: true, onDialog: f => {
                // Any dialog other than the folder browser gets false and is not handled here.
                if (f.Text != "Browse For Folder") return false;
                // the folder the user picks: the dialog's own selection, then OK
                var dialog = Harness.Field<FolderBrowserDialog>(f, "owner");
                dialog.SelectedPath = dir;
                f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                return true;
            });
            // The chosen folder is shown in the text box with a trailing separator.
            Assert.Equal(dir + Path.DirectorySeparatorChar, chosen);
            // Only the source track exists before the script runs, so the track the script adds is
            // the second.
            Assert.Equal(1, vegas.Project.Tracks.Count);
            Harness.Run(vegas, "Ind/QL/QuickLabel.js");

            // Each event's take name becomes the label of a region spanning that event.
            Assert.Equal(new[] { "Intro", "The long interview part" }, vegas.Project.Regions.Cast<Region>().Select(r => r.Label));
            Track labels = vegas.Project.Tracks[0];
            Assert.Equal("Quick Labels", labels.Name);
            // The new track is inserted first, pushing the source track to index 1, and the source
            // event ends up unselected.
            Assert.False(vegas.Project.Tracks[1].Events[0].Selected);
            string[] files = Directory.GetFiles(dir).OrderBy(f => f).ToArray();
            // Files are numbered per label, and sorting by name puts them in region order.
            Assert.Equal(new[] { "0001.png", "0002.png" }, files.Select(f => f.Substring(f.Length - 8)));
            Assert.All(files, f => Assert.StartsWith("QL" + DateTime.Now.Year, Path.GetFileName(f)));
            // The motion frame height is expected to be the width divided by this value: 720 /
            // (0.9091 * 720 / 480) ≈ 528.
            double aspect = 0.9091 * 720 / 480;
            for (int i = 0; i < 2; i++) {
                var e = (VideoEvent)labels.Events[i];
                Region r = (Region)vegas.Project.Regions[i];
                Assert.Equal(new[] { r.Position.ToMilliseconds(), r.Length.ToMilliseconds() }, new[] { e.Start.ToMilliseconds(), e.Length.ToMilliseconds() });
                Assert.True(e.Selected);
                Assert.Equal(files[i], e.ActiveTake.MediaPath);
                using (var img = new Bitmap(files[i])) {
                    Assert.Equal(Measured(r.Label), img.Size);
                    // The corner is pure green, the colour the Pure Green Screen keyer preset
                    // removes.
                    Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), img.GetPixel(0, 0).ToArgb());
                }
                Effect key = e.Effects.Cast<Effect>().Single();
                Assert.Equal(new[] { "Sony Chroma Keyer", "Pure Green Screen" }, new[] { key.PlugIn.Name, key.Preset });
                // Logo: the image shown at its own size (the frame scaled to the project width) and moved by the position
                VideoMotionKeyframe k = e.VideoMotion.Keyframes.Cast<VideoMotionKeyframe>().Single();
                Assert.Equal(720, k.TopRight.X - k.TopLeft.X, 2);
                Assert.Equal(720 / aspect, k.BottomLeft.Y - k.TopLeft.Y, 2);
                // The centre is the frame centre minus the position: (360 - 70, 240 - 380) = (290,
                // -140).
                Assert.Equal(new[] { 360.0 - 70, 240.0 - 380 }, new[] { Math.Round(k.Center.X, 2), Math.Round(k.Center.Y, 2) });
            }
        }

        [Fact]
        public void WindowKeepsALogoPositionPastTheStandardFrameAndPlacesAnUnlabelledRegionThereWithTheYBoxCleared()
        {
            Vegas vegas = Harness.Open("<Project><Video Width='1280' Height='720'/><Region Position='0' Length='2000' Label=''/></Project>");
            string dir = Harness.TempDir();
            string[] shown = null;
            // Three passes: save 1000/100 as defaults, then make a label in a window showing them,
            // then save 70/380 again.
            foreach (string[] pos in new[] { new[] { "1000", "100" }, null, new[] { "70", "380" } })
                Harness.InWindow<QLForm>(vegas, p => {
                    TextBox x = Harness.Find<TextBox>(p, "txtXPos"), y = Harness.Find<TextBox>(p, "txtYPos");
                    if (pos != null) {
                        // saved, then back to the defaults for the other tests
                        x.Text = pos[0];
                        y.Text = pos[1];
                        return;
                    }
                    // The shown values prove that a position outside a 1280x720 frame was kept as
                    // saved.
                    shown = new[] { x.Text, y.Text };
                    Harness.Find<TextBox>(p, "txtQLDir").Text = dir + Path.DirectorySeparatorChar;
                    Harness.Find<CheckBox>(p, "chkAutoRegion").Checked = false;
                    Harness.Find<CheckBox>(p, "chkDoRegions").Checked = true;
                    // The Y box is cleared before the click, yet the centre below still uses 100,
                    // so the saved Y is used.
                    y.Text = "";
                    Harness.Click(p, "btnQuickLabel");
                }, saveDefaults: pos != null);
            Assert.Equal(new[] { "1000", "100" }, shown);
            var label = (VideoEvent)vegas.Project.Tracks[0].Events.Cast<TrackEvent>().Single();
            using (var img = new Bitmap(label.ActiveTake.MediaPath))
                Assert.Equal(new Size(1, 1), img.Size);
            VideoMotionKeyframe k = label.VideoMotion.Keyframes[0];
            // The centre is (640 - 1000, 360 - 100) = (-360, 260).
            Assert.Equal(new[] { 640.0 - 1000, 360.0 - 100 }, new[] { Math.Round(k.Center.X, 2), Math.Round(k.Center.Y, 2) });
        }

        // 25 fps, cursor at 2 s, a 4 s selection from 3 s.
        [Theory]
        [InlineData("00:00:00:00", "00:00:10:00", "00:00:01:00", false, false, 2000, 11)] // counts up, end included
        [InlineData("00:00:10:00", "00:00:00:00", "00:00:01:00", false, false, 2000, 11)] // counts down: the step turns negative
        [InlineData("00:00:05:00", "00:00:30:00", "00:00:00:12", true, false, 3000, 9)]      // the selection sets the end: 5 s to 9 s
        [InlineData("00:00:05:00", "00:00:30:00", "00:00:01:00", true, true, 3000, 5)]       // down over the selection: 5 s to 1 s
        [InlineData("00:00:00:00", "00:00:03:00", "-00:00:01:00", false, false, 2000, 4)]    // a negative step counting up turns positive
        [InlineData("00:00:05:00", "00:00:05:00", "00:00:01:00", false, false, 2000, 1)]     // the end at the start: one label
        [InlineData("00:00:00:00", "00:00:03:00", "00:00:01:00", false, true, 2000, 4)]      // Count Down counts down over a selection only
        public void CounterLabelsRunFromTheCursorOrSelectionOneStepLongEach(string start, string end, string step, bool selection, bool down, double first, int count)
        {
            // Only the cursor, selection and frame rate are set, and there are no regions, because
            // the counter does not use them.
            Vegas vegas = Harness.Open("<Project Cursor='2000' SelectionStart='3000' SelectionLength='4000'><Video FrameRate='25'/></Project>");
            string dir = Harness.TempDir();
            bool ended = false;
            Harness.Answer(() => {
                var run = new Thread(() => new global::Excalibur.QL.QL(vegas).QckL(70, 380, false, dir, new Font("arial", 12), Color.White, Color.Black,
                    false, true, start, end, step, selection, down));
                run.Start();
                // The counter runs on its own thread with a 10 s limit and is aborted past it, so
                // a count that never ends fails the assertion instead of hanging the test.
                if (!(ended = run.Join(10000))) run.Abort();
            });
            Assert.True(ended, "the counter never reached its end");
            // A counter that runs to its end shows no message.
            Assert.Empty(Harness.Messages);
            TrackEvent[] events = vegas.Project.Tracks[0].Events.Cast<TrackEvent>().ToArray();
            // Each label lasts one step, using its absolute value, because a step whose sign is
            // turned still has the same length.
            double len = Math.Abs(new Timecode(step).ToMilliseconds());
            // Labels are laid end to end from the first position; in the first row that is 2000,
            // 3000, … 12000 ms for 11 labels.
            Assert.Equal(Enumerable.Range(0, count).Select(i => first + i * len), events.Select(e => e.Start.ToMilliseconds()));
            Assert.All(events, e => Assert.Equal(len, e.Length.ToMilliseconds()));
            Assert.Equal(count, Directory.GetFiles(dir, "*.png").Length);
            using (var img = new Bitmap(events[0].ActiveTake.MediaPath))
                Assert.Equal(Color.Black.ToArgb(), img.GetPixel(0, 0).ToArgb());
            // No chroma keyer is added in these calls.
            Assert.Empty(((VideoEvent)events[0]).Effects);
        }

        [Theory]
        [InlineData(true, "00:00:01:00", "There are no regions on the timeline.")]
        [InlineData(false, "00:00:00:00", "The change value cannot be zero")]
        public void QuickLabelStopsWithAMessageWithoutRegionsOrWithAZeroStep(bool regions, string step, string message)
        {
            Vegas vegas = Harness.Open("<Project/>");
            string dir = Harness.TempDir();
            // The zero-step row passes regions false, so the counter path runs, and the empty
            // project means the regions row finds none.
            Harness.Answer(() => new global::Excalibur.QL.QL(vegas).QckL(70, 380, regions, dir, new Font("arial", 12), Color.White, Color.Black,
                false, !regions, "00:00:00:00", "00:00:05:00", step, false, false));
            Assert.Equal(message, Harness.Messages.Single());
            // without regions the new track is taken back again
            Assert.Equal(regions ? new string[0] : new[] { "Quick Labels" }, vegas.Project.Tracks.Cast<Track>().Select(t => t.Name));
            Assert.All(vegas.Project.Tracks.Cast<Track>(), t => Assert.Empty(t.Events));
            // Both stops come before any image is written.
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
