/*
 * Tests the EventTools editing commands on projects built from XML, plus the UserScript helper
 * that both test classes use to run code as a user script and to read events and motion boxes
 * back. Each test opens a project with Harness.Open, using three 20 s clips made once for the
 * class, runs one command and checks event starts, lengths, take offsets, fades or motion keyframe
 * boxes in milliseconds and pixels. Commands expected to report something are run through
 * Harness.Answer, after which Harness.Messages holds the texts. Timecode arguments count frames at
 * 29.97 fps, so one second of frames reads as 1001 ms and 15 frames as 500.5 ms.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using Tools = Excalibur.EventTools.EventTools;

namespace Excalibur.Tests
{
    /// <summary>A user's own .cs script beside a .cs.config naming Excalibur.dll, and views of the events it works on.</summary>
    static class UserScript
    {
        /// <summary>Writes a script whose FromVegas holds body, and runs it in the stand-in editor.</summary>
        public static void Run(Vegas vegas, string body)
        {
            // Each call gets a new temp folder, so no script from an earlier call is in it.
            string dir = Harness.TempDir(), file = Path.Combine(dir, "User.cs");
            // The usings make EventTools and Asset usable unqualified in body;
            // EntryPoint.FromVegas is the class and method the runner calls for a .cs.
            File.WriteAllText(file, "using Sony.Vegas;\nusing Excalibur.EventTools;\nusing Excalibur.Asset;\n" +
                "public class EntryPoint {\n public void FromVegas(Vegas vegas) {\n " + body + "\n }\n}\n");
            Uri dll = new Uri(Path.Combine(Harness.Folder, "Excalibur.dll"));
            // The trailing "/" makes the folder the base, because without it Uri treats the last
            // segment as a file; escapes such as %20 are undone, and '/' becomes '\' as the
            // .config paths are written.
            string rel = Uri.UnescapeDataString(new Uri(dir + "/").MakeRelativeUri(dll).ToString()).Replace('/', '\\');
            // With IsLocal="true" the runner resolves the path against the script's folder.
            File.WriteAllText(file + ".config", "<ScriptSettings><AssemblyReference IsLocal=\"true\">" + rel + "</AssemblyReference></ScriptSettings>");
            Harness.Run(vegas, file);
        }

        public static TrackEvent[] Events(Vegas vegas, int track)
        {
            // Events in the track's own order, with the track chosen by index.
            return vegas.Project.Tracks[track].Events.Cast<TrackEvent>().ToArray();
        }

        public static double[] Box(VideoMotionKeyframe k)
        {
            // Width from the top edge, height from the left edge, then the centre, each rounded to
            // 0.1; a full 720x480 frame reads {720, 480, 360, 240}.
            return new double[] { Math.Round(k.TopRight.X - k.TopLeft.X, 1), Math.Round(k.BottomLeft.Y - k.TopLeft.Y, 1),
                Math.Round(k.Center.X, 1), Math.Round(k.Center.Y, 1) };
        }
    }

    public class EventToolsTests
    {
        /// <summary>
        /// Static, so the folder and the three 20 s clips are made once and shared by every test,
        /// which refers to them only by path.
        /// </summary>
        static readonly string Dir = Harness.TempDir();
        static readonly string A = Harness.Clip(Dir, "a.avi", 720, 480, 20000);
        static readonly string B = Harness.Clip(Dir, "b.avi", 720, 480, 20000);
        /// <summary>
        /// 1920x1080 has a different aspect from the 720x480 frame, which the aspect and logo tests
        /// need.
        /// </summary>
        static readonly string Wide = Harness.Clip(Dir, "wide.avi", 1920, 1080, 20000);

        static TrackEvent[] Events(Vegas v, int track = 0) { return UserScript.Events(v, track); }
        static double Ms(Timecode t) { return Math.Round(t.ToMilliseconds(), 1); }
        static VideoMotionKeyframe Kf(TrackEvent e, int i) { return ((VideoEvent)e).VideoMotion.Keyframes[i]; }

        [Fact]
        public void UserScriptUnsplitJoinsTheSelectedPiecesOfOneClip()
        {
            // The second piece continues the first in the media (offset 2000 = 0 + 2000, starting
            // where the first ends); the first track and its events are selected, the second track
            // and its events are not.
            Vegas vegas = Harness.Open($@"<Project><Track Selected='true'>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='2000' Length='3000' Selected='true'><Take Media='{A}' Offset='2000'/></Event>
  <Event Start='5000' Length='1000' Selected='true'><Take Media='{B}'/></Event>
  <Event Start='6000' Length='1000' Selected='true'><Take Media='{A}' Offset='6000'/></Event></Track>
  <Track><Event Start='0' Length='1000'><Take Media='{A}'/></Event><Event Start='1000' Length='1000'><Take Media='{A}' Offset='1000'/></Event></Track></Project>");
            UserScript.Run(vegas, "new EventTools(vegas).Unsplit();");
            // The two pieces of a become one 5 s event; b stops the scan, so the last piece of a stays.
            Assert.Equal(new[] { 5000.0, 1000, 1000 }, Events(vegas).Select(e => Ms(e.Length)));
            Assert.Equal(new[] { A, B, A }, Events(vegas).Select(e => e.ActiveTake.MediaPath));
            // The unselected second track keeps both of its pieces.
            Assert.Equal(2, Events(vegas, 1).Length);
        }

        [Fact]
        public void MatchAspectSqueezesSelectedVideoToTheOutputAspectAndWarnsOnOfflineMedia()
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{Wide}'/></Event>
  <Event Start='2000' Length='2000'><Take Media='{Wide}'/></Event>
  <Event Start='4000' Length='2000' Selected='true'><Take Media='{Dir}/missing.avi'/></Event></Track></Project>");
            // Only the selected event with missing media should raise the message.
            Harness.Answer(() => new Tools(vegas).MatchAspect());
            // 1920x1080 in a 720x480 project of the same pixel aspect: the width becomes 1080 * 720 / 480.
            Assert.Equal(new[] { 1620.0, 1080, 960, 540 }, UserScript.Box(Kf(Events(vegas)[0], 0)));
            // The unselected wide event keeps its full 1920x1080 box.
            Assert.Equal(new[] { 1920.0, 1080, 960, 540 }, UserScript.Box(Kf(Events(vegas)[1], 0)));
            // The selected event with missing media keeps a full-frame box.
            Assert.Equal(new[] { 720.0, 480, 360, 240 }, UserScript.Box(Kf(Events(vegas)[2], 0)));
            Assert.Equal(new[] { "empty or invalid take" }, Harness.Messages);
        }

        [Fact]
        public void RandomizeLaysTheSelectedEventsEndToEndKeepingTheirMediaAndNeedsTwo()
        {
            Vegas vegas = Harness.Open($@"<Project><Track Selected='true'>
  <Event Start='1000' Length='2000' Name='e1' Selected='true' FadeIn='500'><Take Media='{A}' Offset='100'/></Event>
  <Event Start='3500' Length='1000' Name='e2' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='5000' Length='3000' Name='e3' Selected='true' FadeOut='300'><Take Media='{B}' Offset='700'/></Event>
  <Event Start='9000' Length='1000' Name='e4'><Take Media='{A}'/></Event></Track></Project>");
            new Tools(vegas).Randomize();
            // The order after Randomize is random, so the test checks only what holds for every
            // order.
            TrackEvent[] sel = Events(vegas).Where(e => e.Selected).OrderBy(e => e.Start.Nanos).ToArray();
            Assert.Equal(new[] { "e1", "e2", "e3" }, sel.Select(e => e.Name).OrderBy(n => n));
            // The events are laid out from 1000, the earliest selected start; the 500 ms gap
            // before e2 is closed, so 2000 + 1000 + 3000 ms end at 7000.
            double at = 1000;
            foreach (TrackEvent e in sel) {
                Assert.Equal(at, Ms(e.Start));
                at += Ms(e.Length);
                // Fades are cleared: e1's 500 ms fade-in and e3's 300 ms fade-out are gone.
                Assert.Equal(0, Ms(e.FadeIn.Length) + Ms(e.FadeOut.Length));
            }
            // Each event keeps its own take offset, checked by name.
            Assert.Equal(new[] { 100.0, 0, 700 }, sel.OrderBy(e => e.Name).Select(e => Ms(e.ActiveTake.Offset)));
            // The unselected e4 stays at 9000.
            Assert.Equal(9000, Ms(Events(vegas).Single(e => e.Name == "e4").Start));

            // Only one event is left selected.
            foreach (TrackEvent e in sel.Skip(1)) e.Selected = false;
            Harness.Answer(() => new Tools(vegas).Randomize());
            Assert.Equal(new[] { "Not enough events were selected" }, Harness.Messages);
        }

        [Fact]
        public void FadeWizSetsLengthsCurvesOrCursorFadesAndLeavesWhatIsSwitchedOff()
        {
            Vegas vegas = Harness.Open($@"<Project Cursor='3000'><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='2500' Length='1000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='4000' Length='1000'><Take Media='{A}'/></Event></Track></Project>");
            var et = new Tools(vegas);
            TrackEvent[] ev = Events(vegas);
            Func<TrackEvent, object[]> fades = e => new object[] { Ms(e.FadeIn.Length), e.FadeIn.Curve, Ms(e.FadeOut.Length), e.FadeOut.Curve };

            // "00:00:01:00" is 30 frames = 1001 ms and "00:00:00:15" is 15 frames = 500.5 ms; both
            // selected events get these lengths.
            et.FadeWiz("00:00:01:00", "00:00:00:15", false, false, false, false, true, 3, true, 0);
            Assert.Equal(new object[] { 1001.0, CurveType.Fast, 500.5, CurveType.Sharp }, fades(ev[0]));
            Assert.Equal(fades(ev[0]), fades(ev[1]));
            // The unselected event keeps zero fades and the Smooth curve.
            Assert.Equal(new object[] { 0.0, CurveType.Smooth, 0.0, CurveType.Smooth }, fades(ev[2]));

            // Cursor mode: only the event the cursor lies inside changes; an unknown curve number leaves the curve.
            et.FadeWiz("00:00:00:00", "00:00:00:00", true, true, false, false, false, 0, true, 9);
            Assert.Equal(new object[] { 1001.0, CurveType.Fast, 500.5, CurveType.Sharp }, fades(ev[0]));
            // Cursor 3000 lies in the event at 2500–3500, so its fades become 500 ms each, the
            // cursor's distance from the start and from the end; the curves stay Fast and Sharp.
            Assert.Equal(new object[] { 500.0, CurveType.Fast, 500.0, CurveType.Sharp }, fades(ev[1]));

            // With the switches set this way, event 1 keeps the fades that cursor mode gave it.
            et.FadeWiz("00:00:00:00", "00:00:00:00", false, false, true, true, false, 0, false, 0);
            Assert.Equal(new object[] { 500.0, CurveType.Fast, 500.0, CurveType.Sharp }, fades(ev[1]));
        }

        [Theory]
        [InlineData(1, 2500.5, 2000, 2000)]   // the previous event is lengthened
        [InlineData(2, 2000, 1499.5, 2500.5)] // the selected event starts earlier, keeping its end
        [InlineData(0, 2000, 1499.5, 2000)]   // only moved
        public void OverlapMovesTheSelectedEventOverThePreviousOne(int type, double prevLength, double start, double length)
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000'><Take Media='{A}'/></Event>
  <Event Start='3000' Length='2000' Selected='true'><Take Media='{B}' Offset='1000'/></Event></Track></Project>");
            // 15 frames = 500.5 ms. The selected event first closes the 1000 ms gap and starts at
            // 2000, where the previous one ends. Type 1 then lengthens the previous event by
            // 500.5; type 2 moves the selected start back by 500.5 and keeps its end at 4000; type
            // 0 moves it back by 500.5 with its 2000 ms length. The take offset stays 1000 in
            // every case.
            new Tools(vegas).Overlap("00:00:00:15", type);
            TrackEvent[] ev = Events(vegas);
            Assert.Equal(new[] { 0, prevLength, start, length, 1000 },
                new[] { Ms(ev[0].Start), Ms(ev[0].Length), Ms(ev[1].Start), Ms(ev[1].Length), Ms(ev[1].ActiveTake.Offset) });
        }

        [Fact]
        public void ZoomWizardAddsAnEndKeyframeZoomingInOrOutAndRejectsAFaultyDistance()
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='3000' Length='3000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='7000' Length='1000'><Take Media='{A}'/></Event></Track>
  <Track Type='Audio'><Event Start='0' Length='1000' Selected='true'/></Track></Project>");
            // Direction 2 alternates: the first event zooms in (end keyframe 120%), the second zooms out.
            new Tools(vegas).ZoomWizard("20", 2, false, false, true, false, 0, 0);
            TrackEvent[] ev = Events(vegas);
            // A 20% zoom divides the box by 1.2, 720 / 1.2 = 600 and 480 / 1.2 = 400, and keeps
            // the centre.
            double[] full = { 720, 480, 360, 240 }, zoomed = { 600, 400, 360, 240 };
            // Keyframes at the event start and at its length, 2000 ms.
            Assert.Equal(new[] { 0, 2000.0 }, ((VideoEvent)ev[0]).VideoMotion.Keyframes.Select(k => Ms(k.Position)));
            Assert.Equal(full, UserScript.Box(Kf(ev[0], 0)));
            Assert.Equal(zoomed, UserScript.Box(Kf(ev[0], 1)));
            Assert.Equal(zoomed, UserScript.Box(Kf(ev[1], 0)));
            Assert.Equal(full, UserScript.Box(Kf(ev[1], 1)));
            // ReduceInterlace is set on the selected events as well (checked on the second).
            Assert.True(((VideoEvent)ev[1]).ReduceInterlace);
            // The unselected event keeps its single keyframe and ReduceInterlace off.
            Assert.Single(((VideoEvent)ev[2]).VideoMotion.Keyframes);
            Assert.False(((VideoEvent)ev[2]).ReduceInterlace);

            // A distance that is not a number throws FormatException.
            Assert.Throws<FormatException>(() => new Tools(vegas).ZoomWizard("twenty", 0, false, false, false, false, 0, 0));
        }

        [Fact]
        public void TransitionsPutsAListedTransitionAndPresetOnSelectedVideoEvents()
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='2000' Length='2000'><Take Media='{A}'/></Event></Track>
  <Track Type='Audio'><Event Start='0' Length='1000' Selected='true'/></Track></Project>");
            // The ListBox only supplies the item collection that Transitions takes.
            var list = new ListBox();
            // The text before ':' is the plug-in name and the rest is the preset, which can hold
            // commas.
            list.Items.Add("Sony Iris:Diamond, Hard Edge");
            list.Items.Add("x");   // one character: skipped
            // Only the selected video event gets the transition, as the transition of its fade-in.
            new Tools(vegas).Transitions(list.Items);
            Effect fx = Events(vegas)[0].FadeIn.Transition;
            Assert.Equal(new[] { "Sony Iris", "Diamond, Hard Edge" }, new[] { fx.PlugIn.Name, fx.Preset });
            Assert.Null(Events(vegas)[1].FadeIn.Transition);
            // The selected event on the audio track gets none.
            Assert.Null(Events(vegas, 1)[0].FadeIn.Transition);
            list.Items.Clear();                                 // an empty list: nothing to put on
            // Cleared first, so a null afterwards shows that the empty list put nothing on.
            Events(vegas)[0].FadeIn.Transition = null;
            new Tools(vegas).Transitions(list.Items);
            Assert.Null(Events(vegas)[0].FadeIn.Transition);
        }

        [Fact]
        public void LogoScalesSelectedVideoToTheFrameWidthAndPositionsIt()
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{Wide}'/></Event>
  <Event Start='2000' Length='2000'><Take Media='{Wide}'/></Event></Track></Project>");
            // The box matched to 1620x1080 is scaled by 720/1620 to 720x480; the centre is 360 −
            // 100 = 260 and 240 − 50 = 190.
            new Tools(vegas).Logo(true, 100, 50);
            // Matched to 1620x1080, then scaled to the 720 wide frame, centred 100 left and 50 up of the middle.
            Assert.Equal(new[] { 720.0, 480, 260, 190 }, UserScript.Box(Kf(Events(vegas)[0], 0)));
            Assert.Equal(new[] { 1920.0, 1080, 960, 540 }, UserScript.Box(Kf(Events(vegas)[1], 0)));
        }

        [Fact]
        public void MarkerSplitSplitsSelectedEventsAtMarkersStrictlyInside()
        {
            Vegas vegas = Harness.Open($@"<Project><Track>
  <Event Start='0' Length='2000' Selected='true'><Take Media='{A}' Offset='100'/></Event>
  <Event Start='2500' Length='1000' Selected='true'><Take Media='{A}'/></Event>
  <Event Start='4000' Length='3000'><Take Media='{A}'/></Event></Track>
  <Marker Position='1000' Label='in'/><Marker Position='3500' Label='edge'/><Marker Position='5000' Label='unselected'/></Project>");
            new Tools(vegas).MarkerSplit();
            // The event at 0 is split at the 1 s marker; the 3.5 s marker lies on the end of the
            // second event and the 5 s one inside an unselected event, so neither splits anything.
            Assert.Equal(new[] { 0, 1000, 2500, 4000.0 }, Events(vegas).Select(e => Ms(e.Start)));
            Assert.Equal(new[] { 1000, 1000, 1000, 3000.0 }, Events(vegas).Select(e => Ms(e.Length)));
            // The second piece's offset is 100 + 1000, so the media carries on across the split.
            Assert.Equal(1100, Ms(Events(vegas)[1].ActiveTake.Offset));
        }

        [Fact]
        public void EventsToMarkersFitsTheSelectedTracksEventsBetweenMarkersAndNeedsATrack()
        {
            string xml = $@"<Project><Track><Event Start='0' Length='500'><Take Media='{A}'/></Event></Track>
  <Track Selected='true'>
    <Event Start='0' Length='5000'><Take Media='{A}' Offset='200'/></Event>
    <Event Start='5000' Length='5000'><Take Media='{A}'/></Event>
    <Event Start='10000' Length='5000'><Take Media='{A}'/></Event>
    <Event Start='15000' Length='4000'><Take Media='{A}'/></Event></Track>
  <Marker Position='0' Label='zero'/><Marker Position='1500' Label='a'/><Marker Position='4000' Label='b'/></Project>";
            Vegas vegas = Harness.Open(xml);
            // With markers at 0, 1.5 and 4 s, the first event runs 0–1500 and the second
            // 1500–4000, and the 5000 and 4000 ms events then follow from 4000 and 9000.
            new Tools(vegas).EventsToMarkers();
            // The marker at zero is skipped; events past the last marker follow end to end with their own lengths.
            Assert.Equal(new[] { 0, 1500, 4000, 9000.0 }, Events(vegas, 1).Select(e => Ms(e.Start)));
            Assert.Equal(new[] { 1500, 2500, 5000, 4000.0 }, Events(vegas, 1).Select(e => Ms(e.Length)));
            // The first event keeps its take offset while cut to 1500 ms.
            Assert.Equal(200, Ms(Events(vegas, 1)[0].ActiveTake.Offset));
            // The event on the unselected first track keeps its 500 ms.
            Assert.Equal(500, Ms(Events(vegas)[0].Length));

            // Only the track carried the attribute, so removing it leaves no track selected.
            vegas = Harness.Open(xml.Replace(" Selected='true'", ""));
            Harness.Answer(() => new Tools(vegas).EventsToMarkers());
            Assert.Equal(new[] { "No tracks selected" }, Harness.Messages);

            vegas = Harness.Open("<Project><Track Selected='true'/><Marker Position='1500'/></Project>");
            new Tools(vegas).EventsToMarkers();                  // a selected track with no events: nothing to place
            Assert.Empty(Events(vegas));
        }
    }
}
