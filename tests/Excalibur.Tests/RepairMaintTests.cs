/*
 * Drives the Repair/Maint. tools against small projects built from XML, by running a toolbar
 * script, by pressing buttons in the docked window, or by calling RepairTools directly, then reads
 * back tracks, events, bins, markers and backup files. Open writes real media and a project file
 * into a fresh folder and records that folder in dir, which later checks use for media and backup
 * paths. Pieces and Same turn a track's events into start, length and offset triples in
 * milliseconds and compare them within a tolerance. Backup tests first store a backup folder
 * through the window with Save defaults on, and Dated with CheckBackup accept a name stamped with
 * the time either before or after the save.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excalibur.RepairMaint;
using Sony.Vegas;
using Xunit;
using RepairPanel = Excalibur.RepairMaint.RepairMaint;

namespace Excalibur.Tests
{
    public class RepairMaintTests
    {
        /// <summary>
        /// Length of one frame in milliseconds, read anew on each use; expected frame-sized pieces
        /// are built from it rather than from a fixed number.
        /// </summary>
        static double F { get { return Timecode.FromFrames(1).ToMilliseconds(); } }
        /// <summary>
        /// Folder of the most recently opened project; Orphan and backup checks build expected
        /// paths from it, so it is only meaningful after Open.
        /// </summary>
        string dir;

        /// <summary>A project file "p.veg" in a new folder, with a 10 s clip.avi (Length in 100 ns units) (video+audio), b.avi (3 s) and still.png.</summary>
        Vegas Open(string body)
        {
            dir = Harness.TempDir();
            Harness.Clip(dir, "clip.avi", 720, 480, 10000);
            Harness.Clip(dir, "b.avi", 720, 480, 3000);
            using (var b = new Bitmap(720, 480)) b.Save(Path.Combine(dir, "still.png"));
            // Cursor='2000' puts the edit cursor at 2 s, the point the FrameFix cases split
            // around.
            File.WriteAllText(Path.Combine(dir, "p.veg"), "<Project Cursor='2000'>" + body + "</Project>");
            var vegas = new Vegas();
            // The media files exist before loading, so the takes' bare names resolve to files in
            // dir, as the Orphan test's MediaPath check shows.
            ProjectFile.Load(vegas, Path.Combine(dir, "p.veg"));
            return vegas;
        }

        /// <summary>Sets the backup folder in the window's Repair tab with "Save defaults" on, as Browse would.</summary>
        static void SetBackupFolder(Vegas vegas, string folder)
        {
            // The trailing separator matches what Browse produces; saveDefaults: true stores the
            // folder so that SaveVeg.js and SaveAs.js, run later without the window, write into
            // it.
            Harness.InWindow<RepairPanel>(vegas, p => Harness.Find<TextBox>(p, "txtEmerDir").Text = folder + Path.DirectorySeparatorChar, saveDefaults: true);
        }

        [Fact]
        public void BrowseSetsTheBackupFolder()
        {
            // chosen receives the text box value after Browse returns; picked makes sure the
            // folder dialog is answered only once.
            string chosen = null;
            bool picked = false;
            Harness.InWindow<RepairPanel>(new Vegas(), p => {
                Harness.Click(p, "btnSVBrowse");
                chosen = Harness.Find<TextBox>(p, "txtEmerDir").Text;
            }, onDialog: f => {
                // The callback is offered each form; it returns false for forms without a tree
                // view or once it has answered, and true after selecting the Personal node under
                // the first root node and pressing OK.
                TreeView tree = All(f).OfType<TreeView>().FirstOrDefault();
                if (tree == null || picked) return false;
                picked = true;
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                return true;
            });
            // Browse stores the chosen folder with a trailing separator, the same form
            // SetBackupFolder writes.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar, chosen);
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Depth-first: each control is yielded before its own descendants, so controls nested
            // inside panels of a dialog are found too.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>
        /// Throws when the track or event index is out of range, which fails a test whose tool did
        /// not create the expected event.
        /// </summary>
        static TrackEvent Ev(Vegas v, int track, int index) { return v.Project.Tracks[track].Events[index]; }

        /// <summary>
        /// Two video motion keyframes at 0 and 1000 ms, each with four corner points given as x,y
        /// pairs inside the 720x480 frame and smoothness 0.5; the reset and smoothness tests check
        /// which of these values survive.
        /// </summary>
        const string Keyed = "<Keyframe Position='0' Bounds='10,10,700,10,700,470,10,470' Smoothness='0.5'/>"
            + "<Keyframe Position='1000' Bounds='20,20,600,20,600,400,20,400' Smoothness='0.5'/>";

        [Fact]
        public void ResetPanCropLeavesOneFullFrameKeyframeOnSelectedEvents()
        {
            // Only the first event is selected, so the identical second event shows what the tool
            // must leave alone.
            Vegas v = Open("<Track><Event Start='0' Length='3000' Selected='true'><Take Media='clip.avi'/>" + Keyed + "</Event>"
                + "<Event Start='3000' Length='3000'><Take Media='clip.avi'/>" + Keyed + "</Event></Track>");
            Harness.Run(v, "Ind/Repair/ResetPanCrop.js");
            VideoMotionKeyframes k = ((VideoEvent)Ev(v, 0, 0)).VideoMotion.Keyframes;
            Assert.Single(k);
            // The one remaining keyframe sits at 0 ms and spans the whole 720x480 frame from
            // corner (0,0).
            Assert.Equal(0, k[0].Position.ToMilliseconds());
            Assert.Equal(new float[] { 0, 0, 720, 480 }, new[] { k[0].TopLeft.X, k[0].TopLeft.Y, k[0].BottomRight.X, k[0].BottomRight.Y });
            // The unselected event keeps both keyframes.
            Assert.Equal(2, ((VideoEvent)Ev(v, 0, 1)).VideoMotion.Keyframes.Count);
        }

        [Fact]
        public void RemoveAllEffectsClearsSelectedVideoEventsOnly()
        {
            // Two effects on the selected event show that all are removed, not just one.
            Vegas v = Open("<Track><Event Start='0' Length='3000' Selected='true'><Take Media='clip.avi'/><Effect PlugIn='Sony Sepia'/><Effect PlugIn='Sony Sepia'/></Event>"
                + "<Event Start='3000' Length='3000'><Take Media='clip.avi'/><Effect PlugIn='Sony Sepia'/></Event></Track>");
            Harness.Run(v, "Ind/Repair/RemoveAllEffects.js");
            Assert.Equal(0, ((VideoEvent)Ev(v, 0, 0)).Effects.Count);
            // The unselected event keeps its single effect.
            Assert.Equal(1, ((VideoEvent)Ev(v, 0, 1)).Effects.Count);
        }

        [Fact]
        public void RemoveTransitionsButtonClearsFadesOfSelectedVideoEvents()
        {
            // A dissolve on both the fade-in and the fade-out of each event.
            const string fades = "<Transition At='In' PlugIn='Sony Dissolve'/><Transition At='Out' PlugIn='Sony Dissolve'/>";
            Vegas v = Open("<Track><Event Start='0' Length='3000' Selected='true'><Take Media='clip.avi'/>" + fades + "</Event>"
                + "<Event Start='3000' Length='3000'><Take Media='clip.avi'/>" + fades + "</Event></Track>");
            Control window = null;
            // The top-level form is captured before the click because the tool disposes it.
            Harness.InWindow<RepairPanel>(v, p => { window = p.TopLevelControl; Harness.Click(p, "btnRemTrans"); });
            Assert.Null(Ev(v, 0, 0).FadeIn.Transition);
            Assert.Null(Ev(v, 0, 0).FadeOut.Transition);
            Assert.NotNull(Ev(v, 0, 1).FadeIn.Transition);
            Assert.NotNull(Ev(v, 0, 1).FadeOut.Transition);
            Assert.True(window.IsDisposed); // the tool closes the window too
        }

        [Fact]
        public void OrphanAddsTheMissingPartGroupedOnItsOwnTrack()
        {
            // A selected video event at 1000 ms, 2000 ms long and trimmed 500 ms into clip.avi,
            // followed by an audio track.
            Vegas v = Open("<Track><Event Start='1000' Length='2000' Selected='true'><Take Media='clip.avi' Offset='500'/></Event></Track>"
                + "<Track Type='Audio'/>");
            Harness.Run(v, "Ind/Repair/Orphan.js");
            Track t = v.Project.Tracks[1];
            Assert.Equal("OrphanAudio", t.Name);
            Assert.True(t.IsAudio());
            TrackEvent a = t.Events[0];
            // The new audio event copies the video event's start, length and offset: 1000, 2000
            // and 500 ms.
            Assert.Equal(new double[] { 1000, 2000, 500 }, new[] { a.Start.ToMilliseconds(), a.Length.ToMilliseconds(), a.ActiveTake.Offset.ToMilliseconds() });
            Assert.Equal(MediaType.Audio, a.ActiveTake.MediaStream.MediaType);
            Assert.Equal(Path.Combine(dir, "clip.avi"), a.ActiveTake.MediaPath);
            TrackEventGroup g = (TrackEventGroup)v.Project.Groups[0];
            // The group holds the new audio event first, then the original video event.
            Assert.Equal(new[] { a, Ev(v, 0, 0) }, g.Cast<TrackEvent>());
        }

        [Fact]
        public void OrphanRules()
        {
            // An audio event gets a video partner on "OrphanVideo", placed at the audio track's index.
            Vegas v = Open("<Track Type='Audio'><Event Start='0' Length='2000' Selected='true'><Take Media='clip.avi'/></Event></Track>");
            // Messages the wizard shows are read afterwards from Harness.Messages; none are
            // expected for this case.
            Harness.Answer(() => new RepairTools(v).OrphanWizard());
            // The new video track is inserted at index 0, pushing the unnamed audio track to index
            // 1, and the video partner lands on it.
            Assert.Equal(new[] { "OrphanVideo", "" }, v.Project.Tracks.Cast<Track>().Select(t => t.Name));
            Assert.True(Ev(v, 0, 0).IsVideo());
            Assert.Empty(Harness.Messages);

            // A still image has no audio stream: the tool reports this, and the track it added at
            // index 1 stays empty.
            v = Open("<Track><Event Start='0' Length='2000' Selected='true'><Take Media='still.png'/></Event></Track>");
            Harness.Answer(() => new RepairTools(v).OrphanWizard());
            Assert.Equal(new[] { "media contains no audio streams" }, Harness.Messages);
            Assert.Empty(v.Project.Tracks[1].Events);

            // With nothing selected the tool stops at the message and adds no track.
            v = Open("<Track><Event Start='0' Length='2000'><Take Media='clip.avi'/></Event></Track>");
            Harness.Answer(() => new RepairTools(v).OrphanWizard());
            Assert.Equal(new[] { "No event was selected" }, Harness.Messages);
            Assert.Single(v.Project.Tracks);
        }

        /// <summary>
        /// Only clip.avi is placed on the timeline; b.avi (3 s, video and audio) and still.png
        /// (video only) are unused pool media.
        /// </summary>
        const string Pool = "<Track><Event Start='0' Length='1000'><Take Media='clip.avi'/></Event></Track>"
            + "<Media Path='clip.avi'/><Media Path='b.avi'/><Media Path='still.png'/>";

        [Fact]
        public void FindUnusedPutsUnusedMediaOnNewTracksOneSecondApart()
        {
            Vegas v = Open(Pool);
            Harness.Run(v, "Ind/Repair/FindUnused.js");
            // The two new tracks follow the original track at index 0.
            Track vid = v.Project.Tracks[1], aud = v.Project.Tracks[2];
            Assert.Equal(new[] { "Unused Video", "Unused Audio" }, new[] { vid.Name, aud.Name });
            Assert.Equal(new[] { "b.avi", "still.png" }, vid.Events.Cast<TrackEvent>().Select(e => Path.GetFileName(e.ActiveTake.MediaPath)));
            // Events are laid end to end with a 1 s gap: b.avi covers 0 to 3000 ms, so still.png
            // starts at 3000 + 1000 = 4000.
            Assert.Equal(new double[] { 0, 4000 }, vid.Events.Cast<TrackEvent>().Select(e => e.Start.ToMilliseconds()));
            Assert.Equal(3000, vid.Events[0].Length.ToMilliseconds());
            // still.png has no audio, so only b.avi appears on the audio track, at 0 for its 3000
            // ms.
            Assert.Single(aud.Events);
            Assert.Equal(new double[] { 0, 3000 }, new[] { aud.Events[0].Start.ToMilliseconds(), aud.Events[0].Length.ToMilliseconds() });
            // Placing media on tracks creates no bin.
            Assert.Empty(v.Project.MediaPool.RootMediaBin.Bins);
        }

        [Fact]
        public void FindUnusedInABinReplacesTheOldBin()
        {
            // An existing Find Unused bin holding clip.avi stands in for the result of an earlier
            // run.
            Vegas v = Open(Pool + "<Bin Name='root'><Bin Name='Find Unused'><Item Media='clip.avi'/></Bin></Bin>");
            Harness.InWindow<RepairPanel>(v, p => {
                // Track placement is turned off and bin placement on before Find Unused is
                // pressed.
                Harness.Find<CheckBox>(p, "chkFTrack").Checked = false;
                Harness.Find<CheckBox>(p, "chkFBin").Checked = true;
                Harness.Click(p, "btnUnused");
            });
            // No track was added; the new bin alone receives the unused media, and clip.avi is no
            // longer listed in it.
            Assert.Single(v.Project.Tracks);
            MediaBin bin = v.Project.MediaPool.RootMediaBin.Bins.Single();
            Assert.Equal("Find Unused", bin.Name);
            Assert.Equal(new[] { "b.avi", "still.png" }, bin.Items.Select(m => Path.GetFileName(m.FilePath)));
        }

        [Fact]
        public void AlignAVMovesTheAudioToTheVideo()
        {
            // Video at 1000 ms, 3000 ms long, offset 2000; audio from the same file at 1500 ms,
            // 2000 ms long, offset 0.
            Vegas v = Open("<Track><Event Start='1000' Length='3000' Selected='true'><Take Media='clip.avi' Offset='2000'/></Event></Track>"
                + "<Track Type='Audio'><Event Start='1500' Length='2000' Selected='true'><Take Media='clip.avi'/></Event></Track>");
            Harness.Run(v, "Ind/Repair/AlignAV.js");
            TrackEvent a = Ev(v, 1, 0);
            // The audio takes all three values from the video event.
            Assert.Equal(new double[] { 1000, 3000, 2000 }, new[] { a.Start.ToMilliseconds(), a.Length.ToMilliseconds(), a.ActiveTake.Offset.ToMilliseconds() });
        }

        [Theory]
        [InlineData("true", "false", "clip.avi", "No audio event was selected")]
        [InlineData("false", "true", "clip.avi", "No video event was selected")]
        [InlineData("true", "true", "b.avi", "The selected events are not part of the same file.")]
        public void AlignAVRefusals(string vidSel, string audSel, string audMedia, string message)
        {
            // Each case leaves one side unselected or points the audio at another file, and the
            // wizard must refuse with the matching message.
            Vegas v = Open("<Track><Event Start='1000' Length='3000' Selected='" + vidSel + "'><Take Media='clip.avi'/></Event></Track>"
                + "<Track Type='Audio'><Event Start='1500' Length='2000' Selected='" + audSel + "'><Take Media='" + audMedia + "'/></Event></Track>");
            Harness.Answer(() => new RepairTools(v).AlignWizard());
            Assert.Equal(new[] { message }, Harness.Messages);
            // The audio start is still 1500 ms, so the refusal changed nothing.
            Assert.Equal(1500, Ev(v, 1, 0).Start.ToMilliseconds());
        }

        static double[][] Pieces(Vegas v)
        {
            // Each event of track 0 becomes start, length and offset in milliseconds, in track
            // order.
            return v.Project.Tracks[0].Events.Cast<TrackEvent>()
                .Select(e => new[] { e.Start.ToMilliseconds(), e.Length.ToMilliseconds(), e.ActiveTake.Offset.ToMilliseconds() }).ToArray();
        }

        static void Same(double[][] expected, double[][] actual)
        {
            // Counts are compared first, so a missing or extra split fails here rather than with
            // an index error.
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                for (int j = 0; j < 3; j++) Assert.Equal(expected[i][j], actual[i][j], 3);
        }

        [Fact]
        public void FrameFixCoversTheCursorFrameWithThePreviousFrame()
        {
            // One 5 s event, with the cursor at 2000 ms from Open.
            Vegas v = Open("<Track><Event Start='0' Length='5000' Selected='true'><Take Media='clip.avi'/></Event></Track>");
            Harness.Run(v, "Ind/Repair/FrameFix.js");
            // p is where the frame before the cursor begins.
            double p = 2000 - F;
            // The event splits into four: up to p; the previous frame itself; the cursor frame,
            // still at 2000 but showing media from offset p; and the rest from 2000 + F with its
            // own offset. The lengths add up to 5000: p + F + F + (3000 - F).
            Same(new[] { new[] { 0, p, 0 }, new[] { p, F, p }, new[] { 2000, F, p }, new[] { 2000 + F, 3000 - F, 2000 + F } }, Pieces(v));
            // The cursor on a cut: no event holds a frame on both sides of it, so nothing is split.
            v = Open("<Track><Event Start='0' Length='2000' Selected='true'><Take Media='clip.avi'/></Event>"
                + "<Event Start='2000' Length='3000' Selected='true'><Take Media='clip.avi' Offset='2000'/></Event></Track>");
            Harness.Run(v, "Ind/Repair/FrameFix.js");
            // Both events keep their original start, length and offset.
            Same(new[] { new double[] { 0, 2000, 0 }, new double[] { 2000, 3000, 2000 } }, Pieces(v));
        }

        [Fact]
        public void FrameFixWithNextFrameChosenInTheWindow()
        {
            Vegas v = Open("<Track><Event Start='0' Length='5000' Selected='true'><Take Media='clip.avi'/></Event></Track>");
            Harness.InWindow<RepairPanel>(v, p => {
                // RFNext takes the following frame as the source instead of the previous one.
                Harness.Find<RadioButton>(p, "RFNext").Checked = true;
                Harness.Click(p, "btnFrameFix");
            });
            // n is where the frame after the cursor begins.
            double n = 2000 + F;
            // The first piece now ends at the cursor; the cursor frame shows media from n, the
            // next frame follows unchanged, and the tail starts at n + F, two frames shorter than
            // the 3000 ms after the cursor, so the total stays 5000.
            Same(new[] { new double[] { 0, 2000, 0 }, new[] { 2000, F, n }, new[] { n, F, n }, new[] { n + F, 3000 - 2 * F, n + F } }, Pieces(v));
        }

        [Fact]
        public void StitchTrimsAFrameFromLaterPiecesAndClosesTheGaps()
        {
            // Two pieces of clip.avi with a 1000 ms gap between them, the second starting 5000 ms
            // into the media.
            Vegas v = Open("<Track Selected='true'><Event Start='0' Length='5000' Selected='true'><Take Media='clip.avi'/></Event>"
                + "<Event Start='6000' Length='4000' Selected='true'><Take Media='clip.avi' Offset='5000'/></Event></Track>");
            Harness.Run(v, "Ind/Repair/Stitch.js");
            // The second piece moves back to 5000 to close the gap and loses one frame of length
            // while its offset stays 5000, so the frame comes off its end.
            Same(new[] { new double[] { 0, 5000, 0 }, new[] { 5000, 4000 - F, 5000 } }, Pieces(v));
        }

        [Fact]
        public void RegionsBecomeTextCommandMarkers()
        {
            Vegas v = Open("<Region Position='1000' Length='500' Label='one'/><Region Position='3000' Length='200' Label='two'/>");
            Harness.Run(v, "Ind/Repair/Reg2CmdMarks.js");
            var cms = v.Project.CommandMarkers.Cast<CommandMarker>().ToList();
            // Each marker is written as position, command type and parameter; each takes its
            // region's position and label as a Text command.
            Assert.Equal(new[] { "1000 Text one", "3000 Text two" }, cms.Select(m => m.Position.ToMilliseconds() + " " + m.CommandType + " " + m.CommandParameter));
            // The regions themselves are kept.
            Assert.Equal(2, v.Project.Regions.Count);
        }

        [Fact]
        public void KeyframeSmoothnessSetInTheWindow()
        {
            Vegas v = Open("<Track><Event Start='0' Length='3000' Selected='true'><Take Media='clip.avi'/>" + Keyed + "</Event>"
                + "<Event Start='3000' Length='3000'><Take Media='clip.avi'/>" + Keyed + "</Event></Track>");
            Harness.InWindow<RepairPanel>(v, p => {
                // 0.35 is entered in the window and applied only to the selected event.
                Harness.Find<NumericUpDown>(p, "txtSmooth").Value = 0.35m;
                Harness.Click(p, "btnSmooth");
            });
            Assert.All(((VideoEvent)Ev(v, 0, 0)).VideoMotion.Keyframes.Cast<VideoMotionKeyframe>(), k => Assert.Equal(0.35f, k.Smoothness));
            // The unselected event keeps the 0.5 from Keyed.
            Assert.All(((VideoEvent)Ev(v, 0, 1)).VideoMotion.Keyframes.Cast<VideoMotionKeyframe>(), k => Assert.Equal(0.5f, k.Smoothness));
        }

        /// <summary>The backup name for the default parts (year to second, 24 h) at t.</summary>
        static string Dated(DateTime t, string note)
        {
            // 24-hour time with dots between hour, minute and second; the note sits between the
            // timestamp and the extension.
            return "p-" + t.ToString("yyyy-MM-dd-HH.mm.ss") + note + ".veg";
        }

        void CheckBackup(Vegas v, string backups, DateTime before, DateTime after, string note)
        {
            // Single fails if the backup folder holds anything other than exactly one file.
            string file = Directory.GetFiles(backups).Single();
            // The clock may pass a second boundary during the save, so the name may carry either
            // the time before or the time after it.
            Assert.Contains(Path.GetFileName(file), new[] { Dated(before, note), Dated(after, note) });
            Assert.True(File.Exists(Path.Combine(dir, Path.GetFileName(file)))); // restoration point beside the project
            // The open project still points at p.veg; writing a backup does not retarget it.
            Assert.Equal(Path.Combine(dir, "p.veg"), v.Project.FilePath);
            var copy = new Vegas();
            ProjectFile.Load(copy, file);
            // Loading the backup shows it holds One's event at 500 ms for 1500 ms.
            Assert.Equal(new double[] { 500, 1500 }, new[] { Ev(copy, 0, 0).Start.ToMilliseconds(), Ev(copy, 0, 0).Length.ToMilliseconds() });
        }

        /// <summary>
        /// A single event at 500 ms, 1500 ms long, which CheckBackup looks for in the saved copy.
        /// </summary>
        const string One = "<Track><Event Start='500' Length='1500'><Take Media='clip.avi'/></Event></Track>";

        [Fact]
        public void SaveVegWritesADatedBackupToTheChosenFolder()
        {
            Vegas v = Open(One);
            string backups = Harness.TempDir();
            SetBackupFolder(v, backups);
            // Taken before the script so CheckBackup can bracket the timestamp.
            DateTime before = DateTime.Now;
            Harness.Run(v, "Ind/Repair/SaveVeg.js");
            CheckBackup(v, backups, before, DateTime.Now, "");
        }

        [Fact]
        public void SaveAsAddsTheTypedNote()
        {
            Vegas v = Open(One);
            string backups = Harness.TempDir();
            SetBackupFolder(v, backups);
            DateTime before = DateTime.Now;
            bool asked = false;
            // The callback answers only the SaveAs form, typing a padded note and pressing OK;
            // asked proves the form appeared.
            Harness.Run(v, "Ind/Repair/SaveAs.js", f => {
                if (!(f is SaveAs)) return false;
                asked = true;
                Harness.Find<TextBox>(f, "txtNote").Text = " before cams ";
                Harness.Click(f, "btnOK");
                return true;
            });
            Assert.True(asked);
            // The note is trimmed and joined with an underscore: " before cams " becomes "_before
            // cams".
            CheckBackup(v, backups, before, DateTime.Now, "_before cams");
        }

        [Fact]
        public void SaveVegOnAnUnsavedProjectAsksToSaveFirst()
        {
            // A Vegas that never loaded a file has no FilePath.
            var v = new Vegas();
            Harness.Run(v, "Ind/Repair/SaveVeg.js");
            Assert.Equal(new[] { "Please save this project before running this script" }, Harness.Messages);
            // Nothing was written, and the project remains unsaved.
            Assert.Null(v.Project.FilePath);
        }

        /// <summary>
        /// Each row turns on one group of name parts, or gives only a note; the placeholders are
        /// filled from the clock, {Y} four-digit year, {M} and {D} two-digit month and day, {h}
        /// 12-hour hour, {m} minutes, {AP} AM or PM. With no parts and no note the backup takes the
        /// project's own name, p.veg.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, false, false, "", "p-{Y}.veg")]
        [InlineData(false, true, true, false, false, "", "p-{M}-{D}.veg")]
        [InlineData(false, false, false, true, true, "", "p-{h}.{m}{AP}.veg")]
        [InlineData(false, false, false, false, false, "x", "p_x.veg")]
        [InlineData(false, false, false, false, false, "", "p.veg")]
        public void BackupNameParts(bool yr, bool mon, bool day, bool hr, bool ampm, string note, string pattern)
        {
            Vegas v = Open(One);
            string backups = Harness.TempDir();
            DateTime before = DateTime.Now;
            // hr is passed as both the fourth and fifth flags, so an hour case turns both on; the
            // sixth flag is false throughout.
            new RepairTools(v).SVWizard(yr, mon, day, hr, hr, false, ampm, backups + Path.DirectorySeparatorChar, note);
            DateTime after = DateTime.Now;
            Func<DateTime, string> name = t => {
                int h12 = t.Hour > 12 ? t.Hour - 12 : t.Hour; // noon stays 12, midnight stays 00
                return pattern.Replace("{Y}", t.Year.ToString()).Replace("{M}", t.ToString("MM")).Replace("{D}", t.ToString("dd"))
                    .Replace("{h}", h12.ToString("00")).Replace("{m}", t.ToString("mm")).Replace("{AP}", t.Hour >= 12 ? "PM" : "AM");
            };
            // before and after bracket the call, covering a minute that changes during it.
            Assert.Contains(Path.GetFileName(Directory.GetFiles(backups).Single()), new[] { name(before), name(after) });

            // Without a backup folder only the copy beside the project is written.
            new RepairTools(v).SVWizard(false, false, false, false, false, false, false, "", "y");
            Assert.Single(Directory.GetFiles(backups));
            // The copy beside the project carries the note as p_y.veg.
            Assert.True(File.Exists(Path.Combine(dir, "p_y.veg")));
        }
    }
}
