/*
 * Tests for the multi-camera tools. Each test builds a project from XML with Harness.Open, using
 * camera clips made by Cam, then does one of three things: runs a toolbar script, drives
 * MultiCamForm through Harness.InWindow, or calls MC and Common methods directly. Afterwards it
 * reads the project back as compact strings from Names, Events and Markers and compares them with
 * expected text. TwoCams gives the common two-camera start, and Synced adds the tally tracks that
 * Sync leaves behind. Harness.Answer answers prompts, and Harness.Messages collects every message
 * shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using MC = Excalibur.MultiCam.MultiCam;
using MultiCamForm = Excalibur.MultiCam.MultiCamForm;

namespace Excalibur.Tests
{
    public class MultiCamTests
    {
        /// <summary>A camera file: the stand-in's render header gives it video, audio and a length.</summary>
        static string Cam(string dir, string name, double seconds) { return Harness.Clip(dir, name, 720, 480, seconds * 1000); }

        /// <summary>Two 20 s cameras A and B (video and audio tracks) and the given markers.</summary>
        static Vegas TwoCams(string markers, string extra = "", int cursor = 0)
        {
            // Both cameras are 20 s long, so each event covers its whole clip from 0 to 20000 ms.
            // Any extra XML is placed before the camera tracks, so extra tracks take the lowest
            // indexes (Synced relies on this for MasterTally at 0 and MasterTally2 at 1).
            string dir = Harness.TempDir(), a = Cam(dir, "a.avi", 20), b = Cam(dir, "b.avi", 20);
            // {0} is the track kind, {1} the track name and {2} the media path, so every camera
            // gets one video track and one audio track with the same name.
            string track = "<Track Type='{0}' Name='{1}'><Event Start='0' Length='20000'><Take Media='{2}'/></Event></Track>";
            return Harness.Open("<Project Cursor='" + cursor + "'>" + extra
                + string.Format(track, "Video", "A", a) + string.Format(track, "Audio", "A", a)
                + string.Format(track, "Video", "B", b) + string.Format(track, "Audio", "B", b) + markers + "</Project>");
        }

        /// <summary>
        /// Rounds to whole milliseconds so that frame-based timecodes turn into stable integers in
        /// the expected strings.
        /// </summary>
        static double Ms(Timecode t) { return Math.Round(t.ToMilliseconds()); }

        /// <summary>"start+length@offset:file" of each event of the first track of that name and kind.</summary>
        static string Events(Vegas v, string name, bool video = true)
        {
            // First throws when no track has that name and kind, so a missing track fails the test
            // here. An entry such as "2000+20000@0:a.avi" means start 2000 ms, length 20000 ms and
            // take offset 0, on a.avi.
            Track t = v.Project.Tracks.Cast<Track>().First(x => x.Name == name && x.IsVideo() == video);
            return string.Join(" ", t.Events.Cast<TrackEvent>().Select(e => Ms(e.Start) + "+" + Ms(e.Length) + "@"
                + Ms(e.ActiveTake.Offset) + ":" + Path.GetFileName(e.ActiveTake.MediaPath)));
        }

        static string Names(Vegas v)
        {
            // Tracks come out in project order, each prefixed V or A by kind, e.g. "VA,AA,VB,AB"
            // for TwoCams.
            return string.Join(",", v.Project.Tracks.Cast<Track>().Select(t => (t.IsVideo() ? "V" : "A") + t.Name));
        }

        static string Markers(Vegas v)
        {
            // Each marker is written as label@position in ms, e.g. "A@4000"; an empty project
            // gives an empty string.
            return string.Join(" ", v.Project.Markers.Cast<Marker>().Select(m => m.Label + "@" + Ms(m.Position)));
        }

        [Fact]
        public void AddFilesAndSetTracksPutsEachCameraOnItsOwnTracks()
        {
            // The project starts with no tracks, and the camera files are written into the
            // project's folder.
            Vegas vegas = Harness.Open("<Project/>");
            string dir = Path.GetDirectoryName(vegas.Project.FilePath);
            string a = Cam(dir, "a.avi", 10), b = Cam(dir, "b.avi", 6);
            // The onDialog handler is offered every form that opens; it returns false for any it
            // does not handle.
            Harness.InWindow<MultiCamForm>(vegas, p => {
                Harness.Click(p, "btnAdd");
                Harness.Click(p, "btnSetTracks");
            }, onDialog: f => {
                // the open-file dialog is answered with both files
                if (f.GetType().Name != "DialogForm") return false;
                // The file dialog is filled through its private fields. Quoted paths separated by
                // spaces select both files at once.
                object dlg = Harness.Field<object>(f, "owner");
                Harness.Field<ComboBox>(dlg, "fileNameComboBox").Text = string.Join(" ", new[] { a, b }.Select(x => "\"" + x + "\""));
                Harness.Field<Button>(dlg, "openSaveButton").PerformClick();
                return true;
            });
            // Cameras are numbered 1 and 2 in the order they were added, and each camera's video
            // and audio events form one group, hence two groups.
            Assert.Equal("V1,A1,V2,A2", Names(vegas));
            Assert.Equal("0+10000@0:a.avi", Events(vegas, "1"));
            Assert.Equal("0+10000@0:a.avi", Events(vegas, "1", false));
            Assert.Equal("0+6000@0:b.avi", Events(vegas, "2"));
            Assert.Equal("0+6000@0:b.avi", Events(vegas, "2", false));
            Assert.Equal(2, vegas.Project.Groups.Cast<object>().Count());
        }

        [Fact]
        public void SyncScriptAlignsCamerasAndBuildsTheGridTallyAndOverlay()
        {
            // Camera A's sync point is at 3 s, B's at 5 s: A moves 2 s later.
            Vegas vegas = TwoCams("<Marker Position='3000' Label='AS'/><Marker Position='5000' Label='bs'/>");
            // A's sync mark (AS, 3000) and B's (bs, 5000) are matched regardless of case. A moves
            // by 5000 − 3000 = 2000, so it starts at 2000 and the project ends at 22000.
            Harness.Run(vegas, "Ind/MultiCam/Sync.js");
            // Sync adds MasterTally and MasterOverlay above the cameras and MasterTally2 below
            // them.
            Assert.Equal("VMasterTally,VMasterOverlay,VA,AA,VB,AB,VMasterTally2", Names(vegas));
            Assert.Equal("2000+20000@0:a.avi", Events(vegas, "A"));
            Assert.Equal("2000+20000@0:a.avi", Events(vegas, "A", false));
            Assert.Equal("0+20000@0:b.avi", Events(vegas, "B"));
            Assert.All(vegas.Project.Tracks.Cast<Track>().Where(t => t.IsAudio()),
                t => Assert.Contains(t.Envelopes.Cast<Envelope>(), e => e.Type == EnvelopeType.Volume));
            // The sync markers are removed after use, and no event is left selected.
            Assert.Equal("", Markers(vegas));
            Assert.DoesNotContain(vegas.Project.Tracks.Cast<Track>().SelectMany(t => t.Events.Cast<TrackEvent>()), e => e.Selected);
            // One tally clip per camera from half the project length on, each in its camera's grid cell.
            Assert.Equal("11000+1000@0:TallyRed.png 12000+1000@0:TallyRed.png", Events(vegas, "MasterTally2"));
            // Tracks[6] is MasterTally2; its clips carry the camera names in camera order.
            Track tally = vegas.Project.Tracks[6];
            Assert.Equal("A,B", string.Join(",", tally.Events.Cast<TrackEvent>().Select(e => e.Name)));
            for (int cell = 0; cell < 2; cell++) {
                // With the 2x2 grid each cell spans 1.2 frame widths and is shifted a further 2
                // tenths of a frame. For cell 1, x = −(720 + 144) = −864 and the right edge is
                // −864 + 1728 = 864; y is −96 for both cells.
                double x = -(cell * 720 + 720 * 2 / 10.0), y = -480 * 2 / 10.0;
                // The camera's video track (index 2 for A, 4 for B) and that camera's tally clip
                // must get the same bounds, so the tally sits in the same cell as its camera.
                foreach (Track t in new[] { vegas.Project.Tracks[2 + 2 * cell], tally }) {
                    VideoMotionBounds b = ((VideoEvent)t.Events[t == tally ? cell : 0]).VideoMotion.Keyframes[0].Bounds;
                    Assert.Equal(x, b.TopLeft.X, 3);
                    Assert.Equal(y, b.TopLeft.Y, 3);
                    Assert.Equal(x + 720 * 1.2 * 2, b.BottomRight.X, 3);
                }
            }
            // The 2x2 overlay from the toolbar script's own folder covers the project.
            Assert.Equal("0+22000@0:4.png", Events(vegas, "MasterOverlay"));
            // The overlay image comes from the Ind/MultiCam folder next to the script, not from
            // Harness.Folder.
            Assert.Equal(Path.Combine(Harness.Folder, "Ind", "MultiCam", "4.png"), vegas.Project.Tracks[1].Events[0].ActiveTake.MediaPath);
        }

        /// <summary>Cameras A and B after Sync: the MasterTally track and a tally clip per camera on MasterTally2.</summary>
        static Vegas Synced(string markers, int cursor = 0, string tallyFile = null)
        {
            // Without tallyFile the clips use TallyRed.png from Harness.Folder. A's clip is at
            // 10000 and B's at 11000, each 1000 ms long and named for its camera.
            string clip = "<Event Start='{0}' Length='1000' Name='{1}'><Take Media='" + (tallyFile ?? Path.Combine(Harness.Folder, "TallyRed.png")) + "'/></Event>";
            return TwoCams(markers, "<Track Name='MasterTally'/><Track Name='MasterTally2'>"
                + string.Format(clip, 10000, "A") + string.Format(clip, 11000, "B") + "</Track>", cursor);
        }

        /// <summary>
        /// The "&amp;gt;note" marker (label "&gt;note") names no camera. "b" is lower case and
        /// still means camera B.
        /// </summary>
        const string CamMarkers = "<Marker Position='4000' Label='A'/><Marker Position='7000' Label='&gt;note'/><Marker Position='10000' Label='b'/>";

        [Fact]
        public void TallyScriptShowsEachCameraFromItsMarkerOn()
        {
            Vegas vegas = Synced(CamMarkers);
            // Each camera marker opens a MasterTally clip that runs to the next camera marker or
            // to the end at 20000. The note at 7000 makes no cut: A runs 4000+6000 and B runs
            // 10000+10000.
            Harness.Run(vegas, "Ind/MultiCam/Tally.js");
            Assert.Equal("4000+6000@0:TallyRed.png 10000+10000@0:TallyRed.png", Events(vegas, "MasterTally"));
            // Clip names are the camera letters in upper case, so "b" becomes "B".
            Assert.Equal("A,B", string.Join(",", vegas.Project.Tracks[0].Events.Cast<TrackEvent>().Select(e => e.Name)));
        }

        [Fact]
        public void TallyResetPutsTheChosenTallyImageOnEveryCameraAndRebuildsTheTally()
        {
            // The tally clips start out on a copy named Old.png, so the reset has a different
            // image to replace.
            string old = Path.Combine(Harness.TempDir(), "Old.png");
            File.Copy(Path.Combine(Harness.Folder, "TallyRed.png"), old);
            Vegas vegas = Synced(CamMarkers, 0, old);
            Harness.InWindow<MultiCamForm>(vegas, p => {
                // The colour list shows the image currently in use.
                Assert.Equal("TallyRed.png", Harness.Find<ComboBox>(p, "cmbTColor").Text);
                Harness.Click(p, "btnTallyReset");
            });
            Assert.Equal("10000+1000@0:TallyRed.png 11000+1000@0:TallyRed.png", Events(vegas, "MasterTally2"));
            // Every MasterTally2 clip ends up with exactly one take, so the chosen image replaces
            // the old take rather than being added beside it; clip positions are unchanged.
            Assert.All(vegas.Project.Tracks[1].Events.Cast<TrackEvent>(), e => Assert.Single(e.Takes));
            Assert.Equal("4000+6000@0:TallyRed.png 10000+10000@0:TallyRed.png", Events(vegas, "MasterTally"));
        }

        [Fact]
        public void MultiCamScriptCutsTheMasterTrackAtTheCameraMarkers()
        {
            // The markers are A at 2000, B at 6000 and a at 12000, so there are three camera cuts.
            Vegas vegas = TwoCams("<Marker Position='2000' Label='A'/><Marker Position='6000' Label='B'/><Marker Position='12000' Label='a'/>");
            Harness.Run(vegas, "Ind/MultiCam/MultiCam.js");
            Assert.Equal("Multi-Cam complete! 3 edits.", Harness.Messages.Single());
            // MultiCam.js adds a Master video track at the top and leaves the camera tracks as
            // they were.
            Assert.Equal("VMaster,VA,AA,VB,AB", Names(vegas));
            // Each marker closes the stretch of the camera before it; the last camera runs to its clip's end.
            Assert.Equal("2000+4000@2000:a.avi 6000+6000@6000:b.avi 12000+8000@12000:a.avi", Events(vegas, "Master"));
            // The other camera at the same moment is added as a take.
            string[] other = { "b.avi", "a.avi", "b.avi" };
            for (int i = 0; i < 3; i++) {
                TrackEvent e = vegas.Project.Tracks[0].Events[i];
                Assert.Equal(2, e.Takes.Count);
                Take t = e.Takes.Cast<Take>().Single(k => k != e.ActiveTake);
                Assert.Equal(other[i], Path.GetFileName(t.MediaPath));
                Assert.Equal(Ms(e.ActiveTake.Offset), Ms(t.Offset));
            }
            // The original markers stay, and a ">" marker is added at 0.
            Assert.Equal(">@0 A@2000 B@6000 a@12000", Markers(vegas));
        }

        [Theory]
        [InlineData("a")]   // the camera letter in either case
        [InlineData("A")]
        public void MultiCamScriptOpensWithTheClipOfTheCameraMarkedAtTheCursor(string label)
        {
            // A's clip is in two pieces: the one at the cursor's marker opens the master track, not the one at the last marker.
            Vegas vegas = TwoCams("<Marker Position='0' Label='" + label + "'/><Marker Position='6000' Label='B'/><Marker Position='14000' Label='A'/>");
            vegas.Project.Tracks[0].Events[0].Split(new Timecode(10000));
            Harness.Run(vegas, "Ind/MultiCam/MultiCam.js");
            Assert.Equal("0+6000@0:a.avi 6000+4000@6000:b.avi 10000+4000@10000:b.avi 14000+6000@14000:a.avi", Events(vegas, "Master"));
        }

        [Fact]
        public void NewCameraWritesACameraScriptThatMarksThatCameraAtTheCursor()
        {
            // The script is written into the shared Cams folder, so the finally block deletes it
            // and its config whatever the outcome.
            string script = Path.Combine(Harness.Folder, "Cams", "CamB.js");
            try {
                // The cursor is at 10000, so running the new CamB script must add B@10000 after
                // the existing A@4000 and rebuild MasterTally from both markers.
                Vegas vegas = Synced("<Marker Position='4000' Label='A'/>", 10000);
                Harness.InWindow<MultiCamForm>(vegas, p => {
                    Harness.Find<TextBox>(p, "txtCamName").Text = "B";
                    Harness.Click(p, "btnNewCamera");
                });
                // The script only hands over to Main.Start; the camera name travels in the
                // config's Args in upper case with the CAM prefix.
                Assert.Contains("Main.Start(Vegas, ScriptFile);", File.ReadAllText(script));
                Assert.Contains("Args=\"CAMB\"", File.ReadAllText(script + ".config"));
                Harness.Run(vegas, script);
                Assert.Equal("A@4000 B@10000", Markers(vegas));
                Assert.Equal("4000+6000@0:TallyRed.png 10000+10000@0:TallyRed.png", Events(vegas, "MasterTally"));
            } finally {
                File.Delete(script);
                File.Delete(script + ".config");
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]   // no render type selected: nothing to render with
        public void SyncFromTheWindowWithABiggerGridRendersThePipView(bool typeSelected)
        {
            // The sync marks here are upper-case AS and BS, unlike the Sync.js test.
            Vegas vegas = TwoCams("<Marker Position='3000' Label='AS'/><Marker Position='5000' Label='BS'/>");
            // the renderer whose templates the list offers comes last among the installed ones
            Renderer[] installed = vegas.Renderers.ToArray();
            vegas.Renderers.Remove(installed[0]);
            vegas.Renderers.Add(installed[0]);
            try {
                Harness.InWindow<MultiCamForm>(vegas, p => {
                    Harness.Find<ComboBox>(p, "PIPBox").SelectedIndex = 2;   // 16 cells: forces Ignore Safe Area
                    ComboBox type = Harness.Find<ComboBox>(p, "cmbSRenderType");
                    Assert.EndsWith(" - PAL DV", type.Text);
                    // Without a selected type, PIP rendering is switched off and no MasterPIP
                    // track is made.
                    if (!typeSelected) type.SelectedIndex = -1;
                    Harness.Find<CheckBox>(p, "chkSRenderPIP").Checked = typeSelected;
                    Harness.Click(p, "btnSync");
                });
            } finally {
                vegas.Renderers.Clear();
                foreach (Renderer r in installed) vegas.Renderers.Add(r);
            }
            // When rendering happens, the MasterPIP track sits at index 1 and pushes every later
            // track down by one.
            int pip = typeSelected ? 1 : 0;
            Assert.Equal("VMasterTally," + (typeSelected ? "VMasterPIP," : "") + "VMasterOverlay,VA,AA,VB,AB,VMasterTally2", Names(vegas));
            if (typeSelected) Assert.Equal("0+22000@0:MC-PIPView.avi", Events(vegas, "MasterPIP"));
            // The 16-cell overlay is taken from Harness.Folder.
            Assert.Equal(Path.Combine(Harness.Folder, "16.png"), vegas.Project.Tracks[1 + pip].Events[0].ActiveTake.MediaPath);
            for (int cell = 0; cell < 2; cell++) {
                // With Ignore Safe Area on, cells are exactly one frame wide in a 4-wide grid:
                // cell 1 spans −720 to 2160 (4·720 − 720).
                VideoMotionBounds b = ((VideoEvent)vegas.Project.Tracks[2 + pip + 2 * cell].Events[0]).VideoMotion.Keyframes[0].Bounds;
                Assert.Equal(-cell * 720, b.TopLeft.X, 3);
                Assert.Equal(720 * 4 - cell * 720, b.BottomRight.X, 3);
            }
        }

        [Fact]
        public void SetTracksByCameraNamePutsFilesOfOneCameraEndToEnd()
        {
            // The file name's first letter names the camera: Acam1 and Acam2 go on A, Bcam on B
            // and Cstill on C.
            Vegas vegas = Harness.Open("<Project/>");
            string dir = Path.GetDirectoryName(vegas.Project.FilePath);
            string still = Path.Combine(dir, "Cstill.png");
            File.Copy(Path.Combine(Harness.Folder, "TallyRed.png"), still);
            var list = new ListBox { SelectionMode = SelectionMode.MultiExtended };
            list.Items.AddRange(new object[] { Cam(dir, "Acam1.avi", 5), Cam(dir, "Bcam.avi", 4), Cam(dir, "Acam2.avi", 3), still });
            for (int i = 0; i < list.Items.Count; i++) list.SetSelected(i, true);
            // Every list item is selected first, because SetTracks reads SelectedItems.
            new MC(vegas).SetTracks(list.SelectedItems, true);
            Assert.Equal("VA,AA,VB,AB,VC", Names(vegas));
            // Acam2 follows Acam1 on the same track, starting at 5000 where the 5 s clip ends.
            Assert.Equal("0+5000@0:Acam1.avi 5000+3000@0:Acam2.avi", Events(vegas, "A"));
            Assert.Equal("0+5000@0:Acam1.avi 5000+3000@0:Acam2.avi", Events(vegas, "A", false));
            // The still gets only a video track, and its event is 5000 ms long.
            Assert.Equal("0+5000@0:Cstill.png", Events(vegas, "C"));
            Assert.Equal(3, vegas.Project.Groups.Cast<object>().Count());   // a still has no audio to group with
        }

        [Theory]
        [InlineData("<Marker Position='1000' Label='SYNC'/>", 3000, 1000)]          // the earliest clip goes to SYNC
        [InlineData("<Marker Position='1000' Label='SYNC'/><CommandMarker Position='1500' Parameter='x'/>", 3500, 1500)]
        [InlineData("", 2000, 0)]
        public void SyncAlignsTheCameraSyncMarksAndMovesThemToTheSyncPoint(string sync, int aStart, int bStart)
        {
            // After alignment, A is 2000 ms later than B. With a SYNC marker at 1000, the earliest
            // clip (B) moves to 1000 and A to 3000. A command marker at 1500 sets the point to
            // 1500 instead, and with neither, B stays at 0.
            Vegas vegas = TwoCams("<Marker Position='3000' Label='AS'/><Marker Position='5000' Label='BS'/>" + sync);
            // This call with these arguments leaves the project with no markers and no envelopes
            // on any track.
            new MC(vegas).SyncWizard(false, 4, true, false, false, Harness.Folder + "/x", "", false, false, false, null, null);
            Assert.Equal(aStart + "+20000@0:a.avi", Events(vegas, "A", false));
            Assert.Equal(bStart + "+20000@0:b.avi", Events(vegas, "B"));
            Assert.Empty(vegas.Project.Markers);
            Assert.All(vegas.Project.Tracks.Cast<Track>(), t => Assert.Empty(t.Envelopes));
        }

        [Theory]
        [InlineData("A@2000 B@6000 X@10000 Y@14000", 0, 0, true, false, "2000+4000:a 6000+4000:b 10000+4000:a 14000+6000:b", "4 edits.")]
        [InlineData("A@2000 B@6000 A@12000", 5000, 8000, false, false, "6000+6000:b 12000+1033:a", "3 edits.")]
        [InlineData("A@2000 B@6000 A@12000", 0, 0, false, false, null, "No Area was Selected")]
        [InlineData("A@2000 A@6000 B@12000", 0, 0, false, true, null, "Consecutive markers were found at: \n00:00:02:00 and 00:00:06:00\nIs this OK?")]
        public void MultiCamOptions(string marks, int selStart, int selLength, bool alt, bool consec, string master, string message)
        {
            // Each "Label@ms" token in marks becomes a marker, e.g. "B@6000" gives a marker
            // labelled B at 6000.
            Vegas vegas = TwoCams(string.Concat(marks.Split(' ').Select(m => "<Marker Position='" + m.Split('@')[1] + "' Label='" + m.Split('@')[0] + "'/>")));
            vegas.SelectionStart = new Timecode(selStart);
            vegas.SelectionLength = new Timecode(selLength);
            // A selection is requested when one exists, and in the "No Area" case, so that case
            // asks for a selection of length 0.
            Harness.Answer(() => new MC(vegas).MCam("00:00:00:16", selLength > 0 || message.StartsWith("No"), false, alt, "", "", "", "",
                false, true, false, consec, false, true, 0, false));
            // Case 1: with alt true, X and Y name no camera track and come out as a and b in turn.
            // Case 2: only the 5000–13000 selection is cut, so the clips start at B's 6000 marker.
            // Case 4: two A markers in a row trigger the prompt, and the answer leaves no Master
            // track.
            Assert.EndsWith(message, Harness.Messages.Last());
            if (master == null)
                Assert.DoesNotContain("Master", Names(vegas));
            else
                Assert.Equal(master, string.Join(" ", vegas.Project.Tracks[0].Events.Cast<TrackEvent>().Select(e =>
                    Ms(e.Start) + "+" + Ms(e.Length) + ":" + Path.GetFileNameWithoutExtension(e.ActiveTake.MediaPath))));
            // No END marker is left in the project in any case.
            Assert.DoesNotContain("END", Markers(vegas));
        }

        [Theory]
        [InlineData("A", 0, 0, 0, 0)]          // one letter: no dissolve
        [InlineData("AC", 0, 0, 0, 0)]
        [InlineData("AD", 0, 1, 1, 0)]         // centred: this head and the previous tail by one length each
        [InlineData("AB", 0, 2, 0, 0)]         // this head only, by twice
        [InlineData("AA", 0, 0, 2, 0)]         // the previous tail only, by twice
        [InlineData("AD00:00:02:00", 0, 1, 1, 2)]   // an explicit length, halved
        [InlineData("A00:00:02:00", 1, 2, 0, 2)]    // no code: DissPos picks it (1 = B)
        public void DissolveCodesOverlapTheCutAtTheCameraMarker(string label, int dissPos, int head, int tail, int explicitSeconds)
        {
            // Video track A is split at 5000: prev runs 0–5000 and ev runs 5000–20000 at offset
            // 5000. Both have 300 ms fades.
            Vegas vegas = TwoCams("");
            Track t = vegas.Project.Tracks[0];
            TrackEvent prev = t.Events[0], ev = prev.Split(new Timecode(5000));
            prev.FadeOut.Length = ev.FadeIn.Length = new Timecode(300);
            new Common(vegas).ProcessDissolve(label, ev, true, false, new Timecode(500), dissPos, "B");
            // The dissolve length d is the 500 ms default, or half an explicit length;
            // "00:00:02:00" gives 1000.
            double d = explicitSeconds == 0 ? 500 : new Timecode("00:00:0" + explicitSeconds + ":00").ToMilliseconds() / 2;
            // ev's head moves back by head·d and its take offset moves back by the same amount, so
            // the picture stays in step. For "AD", ev starts at 4500 with length 15500, and prev
            // grows to 5500.
            Assert.Equal(5000 - head * d, ev.Start.ToMilliseconds(), 3);
            Assert.Equal(15000 + head * d, ev.Length.ToMilliseconds(), 3);
            Assert.Equal(5000 - head * d, ev.ActiveTake.Offset.ToMilliseconds(), 3);
            Assert.Equal(5000 + tail * d, prev.Length.ToMilliseconds(), 3);
            // ev's fade-in is set to 0.
            Assert.Equal(0, Ms(ev.FadeIn.Length));
        }

        [Theory]
        [InlineData("AT:Sony Push:Push Left", "Sony Push", "Push Left")]
        [InlineData("BT:$", "Sony Iris", "Diamond, Hard Edge")]     // T:! to T:$ name the four transition boxes
        [InlineData("A", null, null)]
        public void TransitionCodesPutThatTransitionOnTheCut(string label, string plugIn, string preset)
        {
            Vegas vegas = TwoCams("");
            TrackEvent ev = vegas.Project.Tracks[0].Events[0];
            // The last of the four transition texts is what the "$" code picks, giving Sony Iris
            // with the Diamond, Hard Edge preset. A plain label adds no transition.
            new Common(vegas).ProcessTransition(label, ev, "t1", "t2", "t3", "Sony Iris:Diamond, Hard Edge");
            Assert.Equal(plugIn, ev.FadeIn.Transition == null ? null : ev.FadeIn.Transition.PlugIn.Name);
            Assert.Equal(preset, ev.FadeIn.Transition == null ? null : ev.FadeIn.Transition.Preset);
        }

        [Theory]
        [InlineData("", "The MasterTally track could not be found.")]
        [InlineData("<Track Name='MasterTally'/>", "The MasterTally2 track could not be found.")]
        [InlineData("reset", "Sync has not yet been run so there is nothing to reset.")]
        public void TallyNeedsTheTracksThatSyncMakes(string tracks, string message)
        {
            // "reset" adds no tally tracks at all and then calls TallyReset. The other cases add
            // the tracks given and call TalleyWizard, which names the first missing track.
            Vegas vegas = TwoCams("<Marker Position='4000' Label='A'/>", tracks == "reset" ? "" : tracks);
            var mc = new MC(vegas);
            Harness.Answer(() => {
                if (tracks == "reset") mc.TallyReset("TallyRed.png", Harness.Folder + "/x", "00:00:00:16", 0);
                else mc.TalleyWizard("00:00:00:16", 0);
            });
            Assert.StartsWith(message, Harness.Messages.Single());
        }

        [Fact]
        public void SetTalleyOfOneMarkerRunsToTheNextTallyChange()
        {
            // With more markers than the tally camera count, a camera script sets only its own marker.
            Vegas vegas = Synced("");
            var mc = new MC(vegas);
            // Each call sets one marker's clip. A at 4000 runs to B at 12000 until b is set at
            // 8000 and cuts it to 4000+4000, and the last clip runs to the project end at 20000.
            mc.SetTalley(new Timecode(4000), "A", new Timecode(0), 0);
            mc.SetTalley(new Timecode(12000), "B", new Timecode(0), 0);
            mc.SetTalley(new Timecode(8000), "b", new Timecode(0), 0);
            Assert.Equal("4000+4000@0:TallyRed.png 8000+4000@0:TallyRed.png 12000+8000@0:TallyRed.png", Events(vegas, "MasterTally"));
            // The lower-case "b" still gives a clip named "B".
            Assert.Equal("A,B,B", string.Join(",", vegas.Project.Tracks[0].Events.Cast<TrackEvent>().Select(e => e.Name)));
        }

        [Fact]
        public void NewCamMakesTheNameAFileNameAndKeepsItInTheArgs()
        {
            string dir = Harness.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "Cams"));
            // Cams is made beside the given dll path. The script name is derived from the camera
            // name so that it is a valid file name, while Args keep the raw name in upper case.
            new MC(new Vegas()).NewCam("1!@#:x/y", Path.Combine(dir, "Excalibur.dll"));
            string config = File.ReadAllText(Path.Combine(dir, "Cams", "Cam1123-x-y.js.config"));
            Assert.Contains("Args=\"CAM1!@#:x/y\"", config);
            // The assembly path is relative: the config lives in Cams, one folder below the dll.
            Assert.Contains("Assembly=\"..\\Excalibur.dll\"", config);
        }
    }
}
