/*
 * Runs the program's timeline tools against small projects built from XML. Each test writes a
 * project with Open, then runs one of three things: a toolbar script through Harness.Run, a
 * Timeline or Common method called directly, or the TimelineForm window through Harness.InWindow.
 * It then flattens the result into compact strings with Spans, Pos and Points, so one Assert.Equal
 * checks a whole track or marker list. Every time in the project XML and in the expected strings
 * is in milliseconds. The window tests share the saved Timeline settings, so the one that saves
 * defaults puts them back before it ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excalibur.Timeline;
using QuanoDor.Controls.EntryPoint;
using Sony.Vegas;
using Xunit;

namespace Excalibur.Tests
{
    /// <summary>
    /// Each test builds its own Vegas instance and project through Open; the settings store under
    /// Harness.Folder is the one thing the window tests share.
    /// </summary>
    public class TimelineTests
    {
        // 25 fps projects: one second of timecode is exactly 1000 ms.
        const string Fps = "<Video FrameRate='25'/>";

        /// <summary>A project whose events play a.png, a real 720x480 still beside the project file.</summary>
        static Vegas Open(string attrs, string body, string fps = Fps)
        {
            // Ev names media by bare file name, so those names refer to the files written into
            // this directory next to p.xml.
            string dir = Harness.TempDir();
            // The using block disposes the bitmap as soon as it is saved.
            using (var bmp = new System.Drawing.Bitmap(720, 480)) bmp.Save(Path.Combine(dir, "a.png"));
            // b.avi is the media the audio-track tests pass through Ev's media argument; a.png
            // backs every other event.
            Harness.Clip(dir, "b.avi", 720, 480, 20000);
            // attrs goes inside the Project start tag, then the frame-rate element, then the body.
            // Passing "" for fps leaves out the Video element, so the project runs at whatever
            // rate it gets without one, which the button test reads as 29.97 fps.
            File.WriteAllText(Path.Combine(dir, "p.xml"), "<Project " + attrs + ">" + fps + body + "</Project>");
            var vegas = new Vegas();
            ProjectFile.Load(vegas, Path.Combine(dir, "p.xml"));
            return vegas;
        }

        /// <summary>
        /// Builds one Event element holding one Take: extra adds attributes to the event and take
        /// adds them to the Take. The doubles are joined with default formatting, and every caller
        /// passes whole non-negative milliseconds, so no decimal separator appears. Example:
        /// Ev(4000, 2000, "Selected='true'") is a selected 2000 ms event at 4000 playing a.png.
        /// </summary>
        static string Ev(double start, double length, string extra = "", string take = "", string media = "a.png")
        {
            return "<Event Start='" + start + "' Length='" + length + "' " + extra + "><Take Media='" + media + "' " + take + "/></Event>";
        }

        static Track Trk(Vegas v, int i) { return v.Project.Tracks[i]; }

        /// <summary>
        /// Pairs follow the order of the Events collection, so "0+3000 3000+2000" means an event at
        /// 0 lasting 3 s, then one at 3 s lasting 2 s.
        /// </summary>
        static string Spans(Track t)
        {
            return string.Join(" ", t.Events.Cast<TrackEvent>().Select(e => e.Start.ToMilliseconds() + "+" + e.Length.ToMilliseconds()));
        }

        /// <summary>
        /// A Region appends "+length" and a non-empty label appends ":label". A region at 3000 of
        /// 2000 labelled good prints 3000+2000:good; an unlabelled marker prints just 3000.
        /// </summary>
        static string Pos(Markers m)
        {
            return string.Join(",", m.Cast<Marker>().Select(x => x.Position.ToMilliseconds()
                + (x is Region ? "+" + ((Region)x).Length.ToMilliseconds() : "") + (x.Label == "" ? "" : ":" + x.Label)));
        }

        /// <summary>
        /// Prints "none" for a missing envelope, so a test can tell a missing envelope from one
        /// with no points.
        /// </summary>
        static string Points(Envelope env)
        {
            return env == null ? "none" : string.Join(" ", env.Points.Cast<EnvelopePoint>().Select(p => p.X.ToMilliseconds() + "=" + p.Y));
        }

        /// <summary>
        /// Setting Checked goes through the control, so the form's change handling runs as it would
        /// for a click; the exclusion checks in the gap button test depend on this.
        /// </summary>
        static void Check(Control c, string name, bool value) { Harness.Find<CheckBox>(c, name).Checked = value; }
        static bool IsChecked(Control c, string name) { return Harness.Find<CheckBox>(c, name).Checked; }

        /// <summary>The Timeline section's stored values, through the program's own SettingsBase.</summary>
        class DmSettings : SettingsBase
        {
            /// <summary>
            /// These are the values under which the default DeleteMarkers script test expects
            /// markers from the cursor on to be removed and regions kept.
            /// </summary>
            public bool chkdmABC = false, chkdmAAC = true, chkdmReg = false;
            /// <summary>
            /// Binds to the Timeline section of Excalibur.js in Harness.Folder; the finally block
            /// in the window test uses it to write these values back.
            /// </summary>
            public DmSettings() : base(SettingsManager.For(Path.Combine(Harness.Folder, "Excalibur.js")), "Timeline") { }
        }

        // ---------------------------------------------------------------- the six toolbar scripts

        [Fact]
        public void SelectEventsScriptSelectsAtAndAfterCursorOnSelectedTracks()
        {
            // Cursor 5000 lies inside 4000+2000, so that event is selected as one under the
            // cursor, while 0+3000 ends before the cursor. The second track is not selected, so
            // its preselected event is cleared even though it lies after the cursor.
            Vegas v = Open("Cursor='5000'", "<Track Selected='true'>" + Ev(0, 3000) + Ev(4000, 2000) + Ev(7000, 2000) + "</Track>"
                + "<Track>" + Ev(6000, 2000, "Selected='true'") + "</Track>");
            Harness.Run(v, "Ind/Timeline/SelectEvents.js");
            // Defaults: after cursor, selected tracks only, events under the cursor included.
            Assert.Equal(new[] { false, true, true }, Trk(v, 0).Events.Cast<TrackEvent>().Select(e => e.Selected));
            Assert.False(Trk(v, 1).Events[0].Selected);
        }

        [Fact]
        public void ExtractGoodClipsScriptMovesRegionsToANewTrackAsSubclips()
        {
            // With take offset 500, region 2000..4000 plays the media from 2500, which is where
            // the first subclip must start.
            Vegas v = Open("", "<Track Selected='true'>" + Ev(0, 10000, "", "Offset='500'") + "</Track>"
                + "<Region Position='2000' Length='2000' Label='one'/><Region Position='6000' Length='1000' Label='two'/>");
            Harness.Run(v, "Ind/Timeline/ExtractGoodClips.js");
            // Defaults: original kept, regions, subclips, gaps closed from 0, regions deleted.
            Assert.Equal(2, v.Project.Tracks.Count);
            // The new track comes first in the track list, which pushes the original to index 1.
            Track egc = Trk(v, 0);
            Assert.Equal("EGC Video", egc.Name);
            // The pieces are packed from zero with no gap: the 2000 ms piece sits at 0 and the
            // 1000 ms piece follows at 2000.
            Assert.Equal("0+2000 2000+1000", Spans(egc));
            Subclip[] subs = egc.Events.Cast<TrackEvent>().Select(e => (Subclip)e.ActiveTake.Media).ToArray();
            Assert.Equal(new[] { "one", "two" }, subs.Select(s => s.Name));
            // Each subclip starts at the region start plus the take offset: 2000+500=2500 and
            // 6000+500=6500.
            Assert.Equal(new[] { 2500.0, 6500.0 }, subs.Select(s => s.Start.ToMilliseconds()));
            Assert.Equal(new[] { 2000.0, 1000.0 }, subs.Select(s => s.Length.ToMilliseconds()));
            // The source event is untouched because by default the original is kept.
            Assert.Equal("0+10000", Spans(Trk(v, 1)));
            Assert.Equal(0, v.Project.Regions.Count);
        }

        [Fact]
        public void DeleteMarkersScriptRemovesMarkersAtAndAfterTheCursor()
        {
            // The cursor at 3000 equals marker c's position and c is removed with b, so a marker
            // at the cursor counts as after it. Regions, command markers and CD tracks also lie
            // after the cursor but survive, because by default only plain markers are deleted.
            Vegas v = Open("Cursor='3000'", "<Marker Position='1000' Label='a'/><Marker Position='3000' Label='c'/><Marker Position='5000' Label='b'/>"
                + "<Region Position='4000' Length='1000'/><CommandMarker Position='6000'/><CDTrack Position='7000' Length='1000'/>");
            Harness.Run(v, "Ind/Timeline/DeleteMarkers.js");
            Assert.Equal("1000:a", Pos(v.Project.Markers));
            Assert.Equal("4000+1000", Pos(v.Project.Regions));
            Assert.Equal(1, v.Project.CommandMarkers.Count);
            Assert.Equal(1, v.Project.CDTracks.Count);
        }

        [Fact]
        public void MarkerScriptPlacesAMarkerEveryFiveSeconds()
        {
            // Passing "" for fps removes the Video element, so the five-second step is read back
            // through Timecode below rather than taken to be 5000 ms.
            Vegas v = Open("", "<Track Selected='true'>" + Ev(0, 12000) + "</Track>", "");
            Harness.Run(v, "Ind/Timeline/Marker.js");
            double step = new Timecode("00:00:05:00").ToMilliseconds();
            Assert.Equal(string.Join(",", new[] { 0, step, 2 * step }), Pos(v.Project.Markers));
            // The script only adds markers; the event is not split at them.
            Assert.Equal("0+12000", Spans(Trk(v, 0)));
        }

        [Fact]
        public void GapScriptOverlapsEventsOnSelectedTracksByOneSecond()
        {
            // Traced: the second event moves from 6000 to 4000-1000=3000, and the third from 10000
            // to 5000-1000=4000. The move keeps the second event's take offset of 500, which the
            // next line checks.
            Vegas v = Open("", "<Track Selected='true'>" + Ev(1000, 3000) + Ev(6000, 2000, "", "Offset='500'") + Ev(10000, 2000) + "</Track>"
                + "<Track>" + Ev(5000, 1000) + "</Track>");
            Harness.Run(v, "Ind/Timeline/Gap.js");
            // The first event stays; each next one starts 1 s before the previous end.
            Assert.Equal("1000+3000 3000+2000 4000+2000", Spans(Trk(v, 0)));
            Assert.Equal(500, Trk(v, 0).Events[1].ActiveTake.Offset.ToMilliseconds());
            // The event on the unselected track keeps its place.
            Assert.Equal("5000+1000", Spans(Trk(v, 1)));
        }

        [Fact]
        public void FourPointsScriptAddsVolumeAndVelocityPointsAroundTheSelection()
        {
            // The selection runs 2000..8000 and the video event covers 1000..10000, so the event
            // gets velocity points. The third track is an unselected audio track and must end with
            // no envelopes.
            Vegas v = Open("SelectionStart='2000' SelectionLength='6000'", "<Track Selected='true'>" + Ev(1000, 9000) + "</Track>"
                + "<Track Type='Audio' Selected='true'><Envelope Type='Volume'><Point X='0' Y='0.5'/><Point X='10000' Y='1'/></Envelope></Track>"
                + "<Track Type='Audio'/>");
            Harness.Run(v, "Ind/Timeline/FourPoints.js");
            // Event envelope times are from the event start (1000); 1 s in from each end; the level stays.
            Envelope vel = ((VideoEvent)Trk(v, 0).Events[0]).Envelopes.FindByType(EnvelopeType.Velocity);
            // Relative to the event start at 1000, the selection 2000..8000 becomes 1000..7000.
            // The inner points sit 1 s inside it, at 2000 and 6000, beside the point at 0.
            Assert.Equal("0=1 1000=1 2000=1 6000=1 7000=1", Points(vel));
            // The held level is the envelope's value at the selection start: 0.5 plus half of
            // 2000/10000 gives 0.6. It stays at 0.6 through 8000 instead of following the ramp,
            // which would reach 0.9 there.
            Assert.Equal("0=0.5 2000=0.6 3000=0.6 7000=0.6 8000=0.6 10000=1", Points(Trk(v, 1).Envelopes.FindByType(EnvelopeType.Volume)));
            Assert.Equal(0, Trk(v, 2).Envelopes.Count);
            // The velocity points go on the event's own envelopes, so the video track itself gets
            // none.
            Assert.Equal(0, Trk(v, 0).Envelopes.Count);
        }

        // ---------------------------------------------------------------- the rules they rest on

        // Selected track: 0+2000, 3000+2000, 6000+2000, 9000+1000; unselected track: 500+9500.
        // Cursor 4000, selection 2500..7000.
        [Theory]
        [InlineData(true, false, false, true, false, false, "0")]                     // before cursor
        [InlineData(true, false, false, true, true, false, "0 3000")]                 // + under cursor
        [InlineData(true, false, true, true, false, false, "0 6000 9000")]            // both sides
        [InlineData(false, true, false, true, false, false, "3000")]                  // inside selection
        [InlineData(true, true, true, true, true, false, "3000 6000")]                // selection wins; + crossing
        [InlineData(true, false, false, false, true, false, "0 3000 | 500")]          // every track
        [InlineData(false, true, false, true, false, true, "3000 6000")]              // split at selection ends
        [InlineData(false, false, true, true, false, true, "4000 6000 9000")]         // split at cursor
        public void SelectEventsRules(bool abc, bool sel, bool aac, bool str, bool iuc, bool spc, string selected)
        {
            // The selection starts at 2500 and lasts 4500, so it ends at 7000. With only the
            // before-cursor flag, 3000+2000 crosses the cursor at 4000 and stays out until the
            // under-cursor flag adds it. The inside-selection flag picks 3000+2000 alone, because
            // 6000+2000 runs past 7000.
            Vegas v = Open("Cursor='4000' SelectionStart='2500' SelectionLength='4500'",
                "<Track Selected='true'>" + Ev(0, 2000) + Ev(3000, 2000) + Ev(6000, 2000) + Ev(9000, 1000) + "</Track><Track>" + Ev(500, 9500, "Selected='true'") + "</Track>");
            // The six flags reach the Timeline method in InlineData order, without the window.
            new Timeline.Timeline(v).SelEvents(abc, sel, aac, str, iuc, spc);
            Func<Track, string> sels = t => string.Join(" ", t.Events.Cast<TrackEvent>().Where(e => e.Selected).Select(e => e.Start.ToMilliseconds()));
            // When the selected-tracks flag is off, the second track's selection is appended after
            // " | ", so "0 3000 | 500" describes two tracks.
            Assert.Equal(selected, sels(Trk(v, 0)) + (str ? "" : " | " + sels(Trk(v, 1))));
            // When splitting at the selection, 2500 falls in the gap between 0+2000 and 3000+2000,
            // so nothing is cut there, while 7000 cuts 6000+2000 into 6000+1000 and 7000+1000.
            // When splitting at the cursor, 3000+2000 is cut at 4000 into two 1000 ms pieces.
            if (spc) Assert.Equal(sel ? "0+2000 3000+2000 6000+1000 7000+1000 9000+1000" : "0+2000 3000+1000 4000+1000 6000+2000 9000+1000", Spans(Trk(v, 0)));
            // Even with splitting on, the long event on the unselected track is never cut.
            Assert.Equal("500+9500", Spans(Trk(v, 1)));
        }

        [Fact]
        public void SplitEventsSplitsTheFirstEventUnderTheMarkKeepingTheMedia()
        {
            Vegas v = Open("", "<Track>" + Ev(0, 2000) + Ev(3000, 4000, "", "Offset='100'") + "</Track>");
            var common = new Common(v);
            // 5000 lies inside 3000+4000. The left piece keeps offset 100, and the right piece's
            // offset grows by the 2000 ms already played, giving 100+2000=2100. The event at 0 is
            // not under the mark and is left alone.
            common.SplitEvents(Trk(v, 0), new Timecode(5000.0));
            Assert.Equal("0+2000 3000+2000 5000+2000", Spans(Trk(v, 0)));
            Assert.Equal(new[] { 0.0, 100, 2100 }, Trk(v, 0).Events.Cast<TrackEvent>().Select(e => e.ActiveTake.Offset.ToMilliseconds()));
            common.SplitEvents(Trk(v, 0), new Timecode(2500.0));       // in a gap: nothing
            Assert.Equal(3, Trk(v, 0).Events.Count);
        }

        [Fact]
        public void ExtractGoodClipsOnMarkersMovesThePiecesWithANewRate()
        {
            // Not kept, markers and command markers, plain copies, rate .5, no gap closing.
            Vegas v = Open("", "<Track Selected='true'>" + Ev(0, 10000) + "</Track><Marker Position='2000' Label='m'/><CommandMarker Position='6000'/>");
            // The piece runs from the marker at 2000 to the command marker at 6000, 4000 ms. At
            // rate .5 it plays twice as long, 8000 ms, and its 2000 ms offset into the source
            // scales the same way to 4000. Without gap closing, the piece keeps its start at 2000.
            new Timeline.Timeline(v).EGC(false, true, true, false, false, "00:00:00:00", false, true, ".5");
            Assert.Equal(2, v.Project.Tracks.Count);
            // The new track is inserted first, so the moved piece is on track 0 and the original
            // is on track 1.
            TrackEvent moved = Trk(v, 0).Events[0];
            Assert.Equal("2000+8000", Spans(Trk(v, 0)));
            Assert.Equal(0.5, moved.PlaybackRate);
            Assert.Equal(4000, moved.ActiveTake.Offset.ToMilliseconds());
            Assert.Equal("0+2000 6000+4000", Spans(Trk(v, 1)));           // the marked piece left the original
            // After the move the original track is left unselected.
            Assert.False(Trk(v, 1).Selected);
            // Both the marker and the command marker used to cut the piece are removed afterwards.
            Assert.Equal(0, v.Project.Markers.Count + v.Project.CommandMarkers.Count);
        }

        [Fact]
        public void ExtractGoodClipsClosesGapsFromTheCursorWithAnOverlap()
        {
            // Regions on an audio track, not kept, regions stay; the new track is closed up from the cursor.
            Vegas v = Open("Cursor='1000'", "<Track Type='Audio' Selected='true'>" + Ev(0, 10000, "", "", "b.avi") + "</Track>"
                + "<Region Position='2000' Length='2000' Label='one'/><Region Position='6000' Length='3000' Label='two'/>");
            // "00:00:00:10" is ten frames, 400 ms at 25 fps. The first clip starts at the cursor,
            // 1000, and ends at 3000; the second starts 400 earlier than that end, at 2600.
            new Timeline.Timeline(v).EGC(false, false, false, true, true, "00:00:00:10", true, false, "x");
            Assert.Equal("EGC Audio", Trk(v, 1).Name);
            Assert.Equal("1000+2000 2600+3000", Spans(Trk(v, 1)));        // packed from the cursor, no clip before it
            Assert.Equal("two", ((Subclip)Trk(v, 1).Events[1].ActiveTake.Media).Name);
            // Cutting regions 2000..4000 and 6000..9000 out of the 0..10000 event leaves 0+2000,
            // 4000+2000 and 9000+1000.
            Assert.Equal("0+2000 4000+2000 9000+1000", Spans(Trk(v, 0)));         // the region pieces left the original
            Assert.Equal(2, v.Project.Regions.Count);
        }

        [Fact]
        public void DeGapPullsEventsToTheFurthestEndKeepingTheirMedia()
        {
            Vegas v = Open("Cursor='5000'", "<Track>" + Ev(1000, 3000) + Ev(6000, 4000, "", "Offset='700'") + Ev(6500, 1000) + Ev(12000, 1000) + "</Track>");
            // Traced from 0: the first event moves to 0 and ends at 3000, and the second moves to
            // 3000 and ends at 7000. The third, at 6500, already lies inside 3000..7000 and stays.
            // The fourth follows the furthest end reached so far, 7500 from the third event, not
            // 7000.
            new Common(v).DeGap(Trk(v, 0), new Timecode(0.0), false);
            // The third event, inside the moved second one, stays; the fourth follows the furthest end.
            Assert.Equal("0+3000 3000+4000 6500+1000 7500+1000", Spans(Trk(v, 0)));
            // Moving the event keeps its take offset of 700.
            Assert.Equal(700, Trk(v, 0).Events[1].ActiveTake.Offset.ToMilliseconds());
            v = Open("Cursor='5000'", "<Track>" + Ev(1000, 3000) + Ev(6000, 2000) + Ev(12000, 1000) + "</Track>");
            new Common(v).DeGap(Trk(v, 0), new Timecode(500.0), true);    // before the cursor: untouched; none moves before it
            // The first event starts before the cursor at 5000 and stays. The second lands on the
            // cursor rather than earlier. The third starts 500 before the second's end:
            // 7000-500=6500.
            Assert.Equal("1000+3000 5000+2000 6500+1000", Spans(Trk(v, 0)));
        }

        [Fact]
        public void BlueCatCopyMakesAnEventPerSpanPlayingItsOwnPartOfTheMedia()
        {
            // The source event starts at 500 with take offset 200 and plays b.avi on an audio
            // track; the empty second audio track receives the copies.
            Vegas v = Open("", "<Track Type='Audio'>" + Ev(500, 9500, "", "Offset='200'", "b.avi") + "</Track><Track Type='Audio'/>");
            // The level is above -30 from the point at 1000 up to the point at 3000, and again
            // from 5000 up to 6000. These two spans become the copied events.
            Envelope env = BlueCat(0, -60, 1000, -10, 3000, -50, 5000, -5, 6000, -60);
            Trk(v, 0).Envelopes.Add(env);
            new Common(v).CopyTrack(Trk(v, 0), Trk(v, 1), true, -30);
            Assert.Equal("1000+2000 5000+1000", Spans(Trk(v, 1)));
            // Each copy plays its own part of the media: the take offset plus the span start minus
            // the event start, 200+1000-500=700 and 200+5000-500=4700.
            Assert.Equal(new[] { 700.0, 4700 }, Trk(v, 1).Events.Cast<TrackEvent>().Select(e => e.ActiveTake.Offset.ToMilliseconds()));
            // Short gaps close from the end back: the one at the envelope's end, then the one before it.
            env = BlueCat(0, -60, 1000, 0, 1200, -60, 1300, -60, 1500, 0, 3000, 0, 3200, -60, 3300, -60, 3500, 0);
            new Common(v).SmoothBlueCat(env, -30);
            // The two short dips to -60, at 1200..1500 and 3200..3500, are removed with their
            // points. What remains is the rise at 1000 and the end point at 3500, both at 0.
            Assert.Equal("0=-60 1000=0 3500=0", Points(env));
        }

        static Envelope BlueCat(params double[] xy)
        {
            // Builds a free-standing envelope from a numeric type and a fixed name; only the name
            // and the points are set.
            var env = new Envelope((EnvelopeType)301) { Name = "Blue Cat's FreqAnalyst" };
            // Values come in pairs of X in milliseconds and Y level, so the argument count must be
            // even.
            for (int i = 0; i < xy.Length; i += 2) env.Points.Add(new EnvelopePoint(new Timecode(xy[i]), xy[i + 1]));
            return env;
        }

        // Markers 1000,3000,5000; command markers 2000,6000; regions 3000,7000; CD track 4000.
        // Cursor 3000, selection 2000..5000.
        [Theory]
        [InlineData(true, false, false, true, true, true, true, "5000|6000|7000|4000")]
        [InlineData(false, true, false, true, true, true, true, "1000|6000|7000|")]
        [InlineData(true, true, true, true, true, true, true, "1000|6000|7000|")]     // selection wins
        [InlineData(true, false, true, true, false, false, false, "|2000,6000|3000,7000|4000")]
        [InlineData(false, false, false, true, true, true, true, "1000,3000,5000|2000,6000|3000,7000|4000")]
        public void DeleteMarkersRules(bool abc, bool sel, bool aac, bool mrk, bool cmrk, bool reg, bool cd, string left)
        {
            // The selection 2000..5000 includes both ends: the marker at 5000, the command marker
            // at 2000 and the CD track at 4000 all count as inside it. The before-cursor flag
            // alone removes the marker and the region at 3000, so a marker at the cursor also
            // counts on that side.
            Vegas v = Open("Cursor='3000' SelectionStart='2000' SelectionLength='3000'",
                "<Marker Position='1000'/><Marker Position='3000'/><Marker Position='5000'/><CommandMarker Position='2000'/><CommandMarker Position='6000'/>"
                + "<Region Position='3000' Length='500'/><Region Position='7000' Length='500'/><CDTrack Position='4000' Length='500'/>");
            new Timeline.Timeline(v).DelMarks(abc, sel, aac, mrk, cmrk, reg, cd);
            // Only positions are printed, one list per kind, in the order markers, command
            // markers, regions, CD tracks; a kind with nothing left leaves nothing between its
            // bars.
            Func<Markers, string> at = m => string.Join(",", m.Cast<Marker>().Select(x => x.Position.ToMilliseconds()));
            Assert.Equal(left, at(v.Project.Markers) + "|" + at(v.Project.CommandMarkers) + "|" + at(v.Project.Regions) + "|" + at(v.Project.CDTracks));
        }

        // Selected track 0+4000 and 4500+5500 (project 10 s); cursor 3000; selection 2000..8000.
        [Theory]
        [InlineData("00:00:04:00", false, true, false, false, false, "R", "0+4000,4000+4000,8000+2000")]  // last region clipped
        [InlineData("00:00:04:00", true, false, false, false, false, "M", "3000,7000")]                  // from the cursor
        [InlineData("00:00:02:00", true, false, false, true, false, "M", "2000,4000,6000")]              // selection wins
        [InlineData("00:00:05:00", false, false, true, false, false, "M", "0,5000")]                    // + split
        [InlineData("00:00:00:00", false, false, false, false, true, "C", "0+2500,2500+2500,5000+2500,7500+2500")] // fill 4 CD tracks
        [InlineData("00:00:00:00", false, true, false, true, true, "R", "2000+1500,3500+1500,5000+1500,6500+1500")] // fill selection
        public void MarkerWizardIntervalRules(string interval, bool atCursor, bool region, bool split, bool selArea, bool fill, string kind, string expected)
        {
            // At a 4 s interval, regions start at 0, 4000 and 8000, and the last is cut to 2000 by
            // the 10 s project end. From the cursor, markers fall at 3000 and 7000. Over the
            // selection they fall at 2000, 4000 and 6000 and stop before its end at 8000.
            Vegas v = Open("Cursor='3000' SelectionStart='2000' SelectionLength='6000'", "<Track Selected='true'>" + Ev(0, 4000) + Ev(4500, 5500) + "</Track>");
            // The "4" argument is the count used when filling: 10000/4=2500 per CD track over the
            // project, or 6000/4=1500 per region over the selection starting at 2000.
            new Timeline.Timeline(v).MarkerWizard(false, false, interval, atCursor, region, false, split, selArea, kind == "C", fill, "4", false);
            Assert.Equal(expected, Pos(kind == "M" ? v.Project.Markers : kind == "R" ? v.Project.Regions : v.Project.CDTracks));
            // When splitting at markers 0 and 5000, 0 is already an event start, so only 4500+5500
            // is cut, at 5000.
            Assert.Equal(split ? "0+4000 4500+500 5000+5000" : "0+4000 4500+5500", Spans(Trk(v, 0)));
        }

        [Fact]
        public void MarkerWizardMarksEventsRenumbersAndStopsAt99CdTracks()
        {
            // Only the middle take carries a Name, and the Media entry gives a.png a comment for
            // the comment-label case.
            string body = "<Track Selected='true'>" + Ev(0, 2000) + Ev(3000, 2000, "", "Name='shot'") + Ev(6000, 2000) + "</Track><Track>" + Ev(1000, 500) + "</Track>"
                + "<Media Path='a.png' Comment='good'/>";
            Vegas v = Open("Cursor='3000' SelectionStart='2000' SelectionLength='2000'", body);
            var tl = new Timeline.Timeline(v);
            tl.MarkerWizard(true, false, "x", false, false, true, false, false, false, false, "1", false);
            // Events with no take name are labelled with the media file name. The event at 1000 on
            // the unselected track gets no marker.
            Assert.Equal("0:a.png,3000:shot,6000:a.png", Pos(v.Project.Markers));    // take names, selected tracks
            tl.MarkerWizard(true, false, "x", true, true, false, false, false, false, false, "1", true);
            // Counting from the cursor at 3000, the event at 0 is skipped, and each region spans
            // its event's full length.
            Assert.Equal("3000+2000:good,6000+2000:good", Pos(v.Project.Regions));  // from the cursor, media comments
            tl.MarkerWizard(true, false, "x", false, false, false, false, true, true, false, "1", false);
            // Only the event that starts inside 2000..4000 gets a CD track, and that track keeps
            // the full event length past the selection end.
            Assert.Equal("3000+2000", Pos(v.Project.CDTracks));                     // in the selection
            tl.MarkerWizard(false, true, "x", false, false, false, false, false, false, false, "1", false);
            Assert.Equal("0:a.png,3000:shot,6000:a.png", Pos(v.Project.Markers));    // renumbered: same places and labels
            v = Open("", body);
            // One frame is 40 ms at 25 fps and the events reach 8000 ms, so one-frame spacing
            // would need about 200 CD tracks; the count stops at 99.
            new Timeline.Timeline(v).MarkerWizard(false, false, "00:00:00:01", false, false, false, false, false, true, false, "1", false);
            Assert.Equal(99, v.Project.CDTracks.Count);
        }

        // Command marker at 500. Selected track: 1000+3000, 3500+2000 (overlapping it) and
        // 8000+1000, the last two selected events; another track: 6000+1000.
        [Theory]
        [InlineData(true, false, true, 1000, "0+3000 2500+2000 3500+1000")]     // overlaps kept, others 1 s
        [InlineData(true, false, false, 0, "500+3000 3000+2000 5000+1000")]     // from the command marker
        [InlineData(false, true, true, 0, "1000+3000 3500+2000 5500+1000")]     // selected events only
        [InlineData(false, false, false, 1000, "1000+3000 3000+2000 4000+1000")] // first event stays
        public void GapWizardRules(bool keepOverlaps, bool selectedOnly, bool ignoreCommand, double amount, string spans)
        {
            // With overlaps kept and the command marker ignored, the first event moves to 0 and
            // the second keeps its original 500 ms overlap, at 3000-500=2500. The third overlaps
            // by the 1000 ms amount: 4500-1000=3500. Counting from the command marker instead, the
            // first lands at 500, and with amount 0 the third follows the second's end at 5000.
            Vegas v = Open("", "<CommandMarker Position='500'/><Track Selected='true'>" + Ev(1000, 3000) + Ev(3500, 2000, "Selected='true'")
                + Ev(8000, 1000, "Selected='true'") + "</Track><Track>" + Ev(6000, 1000) + "</Track>");
            // When overlaps are not kept, every event after the fixed first one overlaps the
            // previous one by the full amount: 4000-1000=3000, then 5000-1000=4000.
            new Timeline.Timeline(v).GapWizard(false, true, keepOverlaps, new Timecode(amount), selectedOnly, ignoreCommand);
            Assert.Equal(spans, Spans(Trk(v, 0)));
            // The event on the unselected track is never moved.
            Assert.Equal("6000+1000", Spans(Trk(v, 1)));
        }

        [Fact]
        public void GapWizardOnSelectedEventsStartsEachTrackAtItsFirstSelectedEvent()
        {
            Vegas v = Open("", "<Track Selected='true'>" + Ev(1000, 1000, "Selected='true'") + Ev(3000, 1000, "Selected='true'") + "</Track>"
                + "<Track Selected='true'>" + Ev(6000, 1000, "Selected='true'") + Ev(9000, 1000, "Selected='true'") + "</Track>");
            // Amount 0 packs each track's selected events end to start, beginning at that track's
            // own first selected event. So the second track starts again at 6000 rather than
            // following the first track.
            new Timeline.Timeline(v).GapWizard(false, true, true, new Timecode(0.0), true, true);
            Assert.Equal("1000+1000 2000+1000", Spans(Trk(v, 0)));
            Assert.Equal("6000+1000 7000+1000", Spans(Trk(v, 1)));
        }

        [Fact]
        public void FourPointsOnCompositeAndEveryEnvelopeOfAllTracks()
        {
            // No distance: two points each end. The event does not cover the selection: no velocity.
            Vegas v = Open("SelectionStart='2000' SelectionLength='6000'", "<Track Selected='true'>" + Ev(3000, 2000) + "</Track><Track/>"
                + "<Track Type='Audio'><Envelope Type='Volume'><Point X='0' Y='0.5'/><Point X='10000' Y='1'/></Envelope></Track>");
            // Only the two video tracks get a fade envelope. With "" for the distance, the points
            // sit right on the selection ends, 2000 and 8000.
            new Timeline.Timeline(v).FPWizard(false, true, true, "", true, false);
            Assert.Equal("0=1 2000=1 8000=1", Points(Trk(v, 0).Envelopes.FindByType(EnvelopeType.Fade)));
            Assert.Equal("0=1 2000=1 8000=1", Points(Trk(v, 1).Envelopes.FindByType(EnvelopeType.Fade)));
            // The event 3000..5000 lies inside the selection without covering it, so it gets no
            // velocity envelope.
            Assert.Equal(0, ((VideoEvent)Trk(v, 0).Events[0]).Envelopes.Count);
            // The audio track is not selected, yet its volume envelope gets points, held at the
            // 0.6 level it has at 2000.
            Assert.Equal("0=0.5 2000=0.6 8000=0.6 10000=1", Points(Trk(v, 2).Envelopes.FindByType(EnvelopeType.Volume)));
        }

        [Fact]
        public void SetPBRateFirstReturnsTheEventToRateOne()
        {
            Vegas v = Open("", "<Track>" + Ev(0, 5000, "PlaybackRate='2'", "Offset='500'") + "</Track>");
            TrackEvent e = Trk(v, 0).Events[0];
            new Common(v).SetPBRate(e, 0.5f);
            // Going from rate 2 to 0.5 first returns the event to rate one, so length and offset
            // both scale by 2/0.5=4: 5000 becomes 20000 and 500 becomes 2000.
            Assert.Equal(new[] { 20000.0, 2000, 0.5 }, new[] { e.Length.ToMilliseconds(), e.ActiveTake.Offset.ToMilliseconds(), e.PlaybackRate });
        }

        // ---------------------------------------------------------------- the panel's options

        [Fact]
        public void DeleteMarkersScriptUsesTheOptionsSavedFromTheWindow()
        {
            Vegas v = Open("Cursor='3000'", "<Marker Position='1000'/><Marker Position='5000'/><Region Position='2000' Length='500'/><Region Position='4000' Length='500'/>");
            try {
                Harness.InWindow<TimelineForm>(v, c => {
                    Check(c, "chkdmABC", true);
                    Check(c, "chkdmAAC", false);
                    Check(c, "chkdmReg", true);
                }, saveDefaults: true);
                // The script picks up the options saved from the window. With the cursor at 3000,
                // deleting at and before it removes marker 1000 and region 2000, while 5000 and
                // 4000 survive.
                Harness.Run(v, "Ind/Timeline/DeleteMarkers.js");
                Assert.Equal("5000", Pos(v.Project.Markers));
                Assert.Equal("4000+500", Pos(v.Project.Regions));
            } finally {
                // Writes the default values back so the script tests that depend on them still
                // pass in any order; being in finally, it runs even when an assertion above fails.
                var saved = new DmSettings();
                saved.chkdmABC = false; saved.chkdmAAC = true; saved.chkdmReg = false;
                saved.Update();
            }
        }

        [Fact]
        public void SelectEventsButtonSplittingAtTheCursorCutsNothingAtAnEventsEdge()
        {
            // The cursor at 3000 is exactly the end of the first event and the start of the
            // second, so splitting at it cuts nothing. The event that starts at the cursor counts
            // as after it and is selected; the one that ends there is not.
            Vegas v = Open("Cursor='3000'", "<Track Selected='true'>" + Ev(0, 3000) + Ev(3000, 3000) + Ev(6000, 2000) + "</Track>");
            Harness.InWindow<TimelineForm>(v, c => {
                Check(c, "chkSEL", false); Check(c, "chkABC", false); Check(c, "chkAAC", true);
                Check(c, "chkSTR", true); Check(c, "chkIUC", true); Check(c, "chkSPC", true);
                Harness.Click(c, "btnSelEvents");
            });
            Assert.Equal("0+3000 3000+3000 6000+2000", Spans(Trk(v, 0)));
            Assert.Equal(new[] { false, true, true }, Trk(v, 0).Events.Cast<TrackEvent>().Select(e => e.Selected));
        }

        [Fact]
        public void ExtractGoodClipsButtonOverlapsEachClipWithThePreviousOneFromZero()
        {
            Vegas v = Open("", "<Track Selected='true'>" + Ev(0, 12000) + "</Track>"
                + "<Region Position='1000' Length='2000'/><Region Position='4000' Length='2000'/><Region Position='8000' Length='2000'/>", "");
            Harness.InWindow<TimelineForm>(v, c => {
                Harness.Find<TextBox>(c, "txtEGCGapLen").Text = "00:00:00:15";     // 500.5 ms at 29.97 fps
                Harness.Click(c, "btnEGC");
            });
            // The regions are 2000 ms each: the second clip starts at 2000-500.5=1499.5 and the
            // third at 1499.5+2000-500.5=2999. Rounding to three places absorbs floating-point
            // error.
            Assert.Equal(new[] { 0, 1499.5, 2999 }, Trk(v, 0).Events.Cast<TrackEvent>().Select(e => Math.Round(e.Start.ToMilliseconds(), 3)));
        }

        [Fact]
        public void GapButtonMakesGapsAndTheOptionBoxesExcludeEachOther()
        {
            Vegas v = Open("", "<Track Selected='true'>" + Ev(1000, 3000) + Ev(6000, 2000) + Ev(8500, 500) + "</Track>");
            Harness.InWindow<TimelineForm>(v, c => {
                Check(c, "chkSEL", true);
                // Checking the selection option clears both cursor options.
                Assert.False(IsChecked(c, "chkABC") || IsChecked(c, "chkAAC"));
                // The all box for deleting checks both cursor sides and clears the selection side.
                // The all-types box checks all four kinds, and unchecking any one kind clears the
                // all-types box again.
                Check(c, "chkDMAll", true);
                Assert.True(IsChecked(c, "chkdmABC") && IsChecked(c, "chkdmAAC") && !IsChecked(c, "chkdmSel"));
                Check(c, "chkDMAllTypes", true);
                Assert.True(new[] { "chkdmMrk", "chkdmCMrk", "chkdmReg", "chkdmCD" }.All(n => IsChecked(c, n)));
                Check(c, "chkdmReg", false);
                Assert.False(IsChecked(c, "chkDMAllTypes"));
                // Regions and CD tracks exclude each other, and the later check wins; take names
                // and comments, and marking events and renumbering, pair off the same way.
                Check(c, "chkRegions", true); Check(c, "chkCD", true);
                Assert.False(IsChecked(c, "chkRegions"));
                Check(c, "chkTake", true); Check(c, "chkComment", true);
                Assert.False(IsChecked(c, "chkTake"));
                Check(c, "chkMarkEvents", true); Check(c, "chkMarkRenum", true);
                Assert.False(IsChecked(c, "chkMarkEvents"));
                // Checking chkDG clears chkDoDissolve, so the wizard makes gaps instead of
                // dissolves.
                Check(c, "chkDG", true);
                Assert.False(IsChecked(c, "chkDoDissolve"));
                // With chkDG on, the one-second value gives the gaps checked below: the ends at
                // 4000 and 7000 move the next events to 5000 and 8000.
                Harness.Find<TextBox>(c, "GWDefaultDissolveBox").Text = "00:00:01:00";
                Harness.Click(c, "btnGapWiz");
            });
            // Gap: each event starts 1 s after the previous end; the first stays.
            Assert.Equal("1000+3000 5000+2000 8000+500", Spans(Trk(v, 0)));
        }
    }
}
