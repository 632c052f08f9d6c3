/*
 * Exercises TimeBandit, which retimes events to fit a new selection length, both through its
 * dialog and through EventAdjuster, AdjustmentStatus and AdjustmentType directly. RunTimeBandit
 * fills the dialog from a form callback and queues the Ok click, after which tests read frame
 * counts, playback rates and velocity envelopes of events found by take name.
 * EventAdjuster.QuantizeToFrames is static and shared between tests, so those that depend on it
 * set it before adjusting. Expected values follow simple ratios: halving a 4 s selection means
 * rate 2, quartering means rate 4.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuanoDor.VeggieToolkit.TimeBandit;
using QuanoDor.VUExcal;
using Sony.Vegas;
using Xunit;

namespace Excalibur.Tests
{
    public class TimeBanditTests
    {
        // 30 fps: 2 s = 60 frames. v1 is selected; the region holds v2 only.
        const string Project = "<Project><Video FrameRate='30'/>"
            + "<Track Name='V'><Event Start='0' Length='2000' Selected='true'><Take Media='a.png' Name='v1'/></Event>"
            + "<Event Start='2000' Length='2000' ><Take Media='a.png' Name='v2'/></Event></Track>"
            + "<Track Type='Audio'><Event Start='0' Length='4000' ><Take Media='a.wav' Name='a1'/></Event></Track>"
            + "<Region Position='2000' Length='2000' Label='r'/></Project>";

        /// <summary>Runs TimeBandit.js: picks the starting selection, options, mode and unit, types the
        /// new length as a user does (the box's own text), leaves the box and presses Ok.</summary>
        static Vegas RunTimeBandit(int selection, int mode, bool videoOnly, bool selectedOnly, bool quantize, int unit, string text, string project = Project)
        {
            Vegas vegas = Harness.Open(project);
            bool pressed = false;
            Harness.Run(vegas, "Ind/TimeBandit/TimeBandit.js", f => {
                var starting = f.Controls.Find("startingTimeCombobox", true).FirstOrDefault() as ComboBox;
                // Other forms, and any call after the press, get false; the dialog with a still
                // empty starting list gets true without changes, so a later call fills it once the
                // list is loaded.
                if (starting == null || pressed || starting.Items.Count == 0) return !pressed && starting != null;
                // The index picks the starting entry; the slicing case uses 1 for the region.
                starting.SelectedIndex = selection;
                Harness.Find<CheckBox>(f, "videoOnlyCheckbox").Checked = videoOnly;
                Harness.Find<CheckBox>(f, "selectedEventsOnlyCheckbox").Checked = selectedOnly;
                Harness.Find<CheckBox>(f, "quantizeToFramesCheckbox").Checked = quantize;
                Harness.Find<ComboBox>(f, "adjustmentModeCombobox").SelectedIndex = mode;
                var picker = Harness.Find<ComboBox>(f, "timecodePickerEndTime");
                picker.SelectedIndex = unit;
                // The picker's private text box is the control a user types into.
                var box = Harness.Field<Control>(picker, "textbox_ctrl");
                ((ContainerControl)f).ActiveControl = picker;
                // A key typed in the box (Mono clears the list's selection on it), then the text.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs(text[0]) });
                // Text is set after the key press, so the typed value is what the box holds when
                // focus moves to Ok.
                box.Text = text;
                var ok = Harness.Find<Button>(f, "actionButton");
                ((ContainerControl)f).ActiveControl = ok;
                // pressed after this timer tick, so that the message it may show is answered too
                f.BeginInvoke(new Action(ok.PerformClick));
                // Set before the queued click runs, so every later callback declines.
                pressed = true;
                return true;
            });
            // Fails the test if the dialog was never found.
            Assert.True(pressed);
            return vegas;
        }

        static TrackEvent Event(Vegas vegas, string name)
        {
            // Searches every track for the event whose active take has this name; First throws if
            // none matches.
            return vegas.Project.Tracks.Cast<Track>().SelectMany(t => t.Events.Cast<TrackEvent>()).First(e => e.ActiveTake.Name == name);
        }

        static double Velocity(TrackEvent e)
        {
            // An event without a velocity envelope counts as velocity 1; otherwise its highest
            // point is taken.
            Envelope v = ((VideoEvent)e).Envelopes.FindByType(EnvelopeType.Velocity);
            return v == null ? 1 : v.Points.Cast<EnvelopePoint>().Max(p => p.Y);
        }

        /// <summary>
        /// Every row means a new length of 2 s for the 4 s project at 30 fps: 50 percent, rate 2,
        /// 60 frames, or the time written in each format. Mode 2 retimes by playback rate only,
        /// video only and quantized.
        /// </summary>
        [Theory]
        [InlineData(0, "00:00:02:00")]          // Project Ruler
        [InlineData(1, "00:00:02:00")]          // RulerFormat.Timecode
        [InlineData(2, "00:00:02.00")]          // TimecodeWithFrames
        [InlineData(3, "2000")]                 // Milliseconds
        [InlineData(4, "50")]                   // Percent
        [InlineData(5, "2")]                    // Rate
        [InlineData(6, "60")]                   // Frames
        [InlineData(7, "2.000")]                // Seconds
        [InlineData(8, "2:00")]                 // SecondsWithFrames
        [InlineData(9, "00:00:02.0000000")]     // TimeAndTicks
        public void NewLengthTypedInEachUnitHalvesTheProject(int unit, string text)
        {
            Vegas vegas = RunTimeBandit(0, 2, true, false, true, unit, text);
            // Each video event ends 30 frames long at rate 2; v2 moves from frame 60 to 30.
            foreach (var v in new[] { Tuple.Create("v1", 0L), Tuple.Create("v2", 30L) }) {
                TrackEvent e = Event(vegas, v.Item1);
                Assert.Equal(v.Item2, e.Start.FrameCount);
                Assert.Equal(30, e.Length.FrameCount);
                Assert.Equal(2, e.PlaybackRate);
            }
            Assert.Equal(4000, Event(vegas, "a1").Length.ToMilliseconds()); // video only
        }

        // 29.97 fps, 6006 ms: v1 already plays at rate 2.
        const string Retimed = "<Project><Track><Event Start='0' Length='2002' PlaybackRate='2'><Take Media='a.png' Name='v1'/></Event>"
            + "<Event Start='3003' Length='3003'><Take Media='a.png' Name='v2'/></Event></Track></Project>";

        /// <summary>
        /// Start and length are rounded to 3 decimals so 29.97 fps millisecond values compare
        /// exactly with the expected figures.
        /// </summary>
        static double[] StartLengthRate(Vegas vegas, string name)
        {
            TrackEvent e = Event(vegas, name);
            return new[] { Math.Round(e.Start.ToMilliseconds(), 3), Math.Round(e.Length.ToMilliseconds(), 3), e.PlaybackRate };
        }

        [Theory]
        [InlineData(2)]     // Playback Rate Only
        [InlineData(0)]     // Playback Rate Preferred
        public void HalvingRetimesAnEventAtAnotherRateToHalfItsLength(int mode)
        {
            Vegas vegas = RunTimeBandit(0, mode, true, false, true, 4, "50", Retimed);
            // v1 goes from 2002 ms at rate 2 to 1001 ms at rate 4; v2 starts at and lasts 1501.5
            // ms, half of 3003, at rate 2.
            Assert.Equal(new[] { 0, 1001, 4.0 }, StartLengthRate(vegas, "v1"));
            Assert.Equal(new[] { 1501.5, 1501.5, 2.0 }, StartLengthRate(vegas, "v2"));
        }

        [Fact]
        public void QuarteringAnEventAtRateTwoPutsWhatPassesTheRateCapOnItsVelocity()
        {
            // Playback rate preferred: v1 reaches the cap of 4, and the other 2 goes to the velocity envelope.
            Vegas vegas = RunTimeBandit(0, 0, true, false, true, 4, "25", Retimed);
            // 2002 / 4 = 500.5 ms at the cap of 4; the remaining factor of 2 becomes velocity 2.
            Assert.Equal(new[] { 0, 500.5, 4.0 }, StartLengthRate(vegas, "v1"));
            Assert.Equal(2, Velocity(Event(vegas, "v1")), 6);
            // Playback rate only: v1 stops at the cap, and the message counts it alone.
            RunTimeBandit(0, 2, true, false, true, 4, "25", Retimed);
            // Only v1 needed more than rate 4; v2 reaches exactly 4 and is not counted.
            Assert.Equal(new[] { "1 events reached their max and could not be adjusted further." }, Harness.Messages);
        }

        [Fact]
        public void QuantizedLengthInSecondsGivesWhatTheSameLengthInMillisecondsGives()
        {
            // Without v1's rate of 2 both events start at rate 1.
            string project = Retimed.Replace(" PlaybackRate='2'", "");
            Vegas seconds = RunTimeBandit(0, 2, true, false, true, 7, "2.5", project);
            Vegas ms = RunTimeBandit(0, 2, true, false, true, 3, "2500", project);
            // Both runs quantize, so any difference could only come from how each unit's text is
            // read.
            Assert.Equal(StartLengthRate(ms, "v2"), StartLengthRate(seconds, "v2"));
        }

        [Fact]
        public void SlicingThreeFramesAtRateTwoKeepsTwoFramesOfIt()
        {
            // Not quantized, so the rate stays 2: 3 frames / 2 rounds to 2 kept frames, one frame apart.
            Vegas vegas = RunTimeBandit(0, 4, true, false, false, 5, "2", "<Project><Video FrameRate='30'/><Track><Event Start='0' Length='100'><Take Media='a.png' Name='v'/></Event></Track></Project>");
            var slices = ((Track)vegas.Project.Tracks[0]).Events.Cast<TrackEvent>().ToList();
            // The slices sit on frames 0 and 1 and show source frames 0 and 1, one frame each.
            Assert.Equal(new[] { 0L, 1 }, slices.Select(s => s.Start.FrameCount));
            Assert.Equal(new[] { 0L, 1 }, slices.Select(s => s.ActiveTake.Offset.FrameCount));
            Assert.All(slices, s => Assert.Equal(1, s.Length.FrameCount));
        }

        [Fact]
        public void ModesAndOptionsRetimeTheChosenEvents()
        {
            // Playback rate preferred, audio too: everything at rate 2 in half the time.
            Vegas vegas = RunTimeBandit(0, 0, false, false, true, 3, "2000");
            // Pairs of start and length in frames: v1 0 and 30, v2 30 and 30, and a1 0 and 60, the
            // 4 s audio halved too.
            Assert.Equal(new[] { 0L, 30, 30, 30, 0, 60 }, new[] { "v1", "v2", "a1" }.SelectMany(n => new[] { Event(vegas, n).Start.FrameCount, Event(vegas, n).Length.FrameCount }));
            Assert.All(new[] { "v1", "v2", "a1" }, n => Assert.Equal(2, Event(vegas, n).PlaybackRate));

            // Velocity only: the velocity envelope doubles instead of the playback rate.
            vegas = RunTimeBandit(0, 3, true, false, true, 3, "2000");
            // Mode 3, velocity only: v2 takes the same place and length as by playback rate, but
            // its rate stays 1.
            Assert.Equal(30, Event(vegas, "v2").Start.FrameCount);
            Assert.Equal(30, Event(vegas, "v2").Length.FrameCount);
            Assert.Equal(1, Event(vegas, "v2").PlaybackRate);
            Assert.Equal(2, Velocity(Event(vegas, "v2")));

            // Velocity preferred at rate 4: velocity up to its cap of 3, the rest (4/3) by playback rate.
            vegas = RunTimeBandit(0, 1, true, false, true, 5, "4");
            TrackEvent v2 = Event(vegas, "v2");
            // Unit 5 is a rate: 4 compresses 60 frames to 15, and v2 moves to frame 15.
            Assert.Equal(new[] { 15L, 15 }, new[] { v2.Start.FrameCount, v2.Length.FrameCount });
            Assert.Equal(3, Velocity(v2), 6);
            // 3 × 4/3 = 4, the full factor.
            Assert.Equal(4 / 3.0, v2.PlaybackRate, 6);

            // Slicing a region at rate 2: v2 becomes 30 one-frame events, every second frame of it.
            vegas = RunTimeBandit(1, 4, true, false, true, 6, "30");
            // Selection 1 is the region around v2, mode 4 slices, and unit 6 reads frames, so its
            // 60 frames become 30; Skip(1) leaves out v1, which lies outside the region.
            var slices = ((Track)vegas.Project.Tracks[0]).Events.Cast<TrackEvent>().Skip(1).ToList();
            Assert.Equal(30, slices.Count);
            Assert.All(slices, s => Assert.Equal(1, s.Length.FrameCount));
            // The slices fill frames 60 to 89, from where the region starts, and show source
            // frames 1, 3, ... 59.
            Assert.Equal(Enumerable.Range(60, 30), slices.Select(s => (int)s.Start.FrameCount));
            Assert.Equal(Enumerable.Range(0, 30).Select(i => 2 * i + 1), slices.Select(s => (int)s.ActiveTake.Offset.FrameCount));

            // Selected only, not quantized: 4 s to 3.01 s moves v1 alone, to 2000 / (4000 / 3010) ms exactly.
            vegas = RunTimeBandit(0, 2, true, true, false, 7, "3.01");
            // Unit 7 is seconds: 4 s to 3.01 s is a factor of 4000 / 3010, so v1's 2000 ms becomes
            // 1505 ms; v2 is not selected and keeps rate 1.
            Assert.Equal(1505, Event(vegas, "v1").Length.ToMilliseconds(), 3);
            Assert.Equal(4000 / 3010.0, Event(vegas, "v1").PlaybackRate, 6);
            Assert.Equal(1, Event(vegas, "v2").PlaybackRate);
            // Quantized, the same length snaps to whole frames (45 = 1500 ms).
            vegas = RunTimeBandit(0, 2, true, true, true, 7, "3.01");
            // 1505 ms is 45.15 frames at 30 fps, kept as 45 frames.
            Assert.Equal(45, Event(vegas, "v1").Length.FrameCount);
            Assert.Equal(1500, Event(vegas, "v1").Length.ToMilliseconds(), 3);
        }
    
        // One 4 s video event and one 4 s audio event, 30 fps; the selection is the project.
        const string Pair = "<Project><Video FrameRate='30'/><Track><Event Start='0' Length='4000'><Take Media='a.png' Name='v'/></Event></Track>"
            + "<Track Type='Audio'><Event Start='0' Length='4000'><Take Media='a.wav' Name='a'/></Event></Track></Project>";

        /// <summary>
        /// Each row gives mode, new length for the 4 s pair, whether audio is left out, expected
        /// status, playback rate, velocity and number of video events. The needed factor is 4000
        /// divided by the new length; 500 ms gives 8, covered in the last row by rate 4 and
        /// velocity 2.
        /// </summary>
        [Theory]
        [InlineData(AdjustmentMode.PlaybackRateFirst, 4000, true, (int)AdjustStatus.NoAdjustmentMade, 1, 1, 1)] // same length
        [InlineData(AdjustmentMode.PlaybackRateOnly, 500, true, (int)AdjustStatus.EventsNotAdjusted, 4, 1, 1)]  // rate 8, capped at 4
        [InlineData(AdjustmentMode.VelocityOnly, 1000, true, (int)AdjustStatus.EventsNotAdjusted, 1, 3, 1)]     // rate 4, velocity capped at 3
        [InlineData(AdjustmentMode.Slicing, 3000, true, (int)AdjustStatus.Ok, 1, 4 / 3.0, 1)]                  // under 2: velocity instead
        [InlineData(AdjustmentMode.PlaybackRateFirst, 250, true, (int)AdjustStatus.Ok, 1, 1, 8)]                // over 12: sliced into 8 frames
        [InlineData(AdjustmentMode.VelocityFirst, 800, true, (int)AdjustStatus.Ok, 5 / 3.0, 3, 1)]              // velocity 3, then rate 5/3
        [InlineData(AdjustmentMode.PlaybackRateFirst, 500, false, (int)AdjustStatus.EventsNotAdjusted, 4, 2, 1)] // rate 4, velocity 2; audio capped
        public void EventAdjusterUsesEachModesAdjustersInTurn(AdjustmentMode mode, double newMs, bool videoOnly, int status, double rate, double velocity, int events)
        {
            Vegas vegas = Harness.Open(Pair);
            new VegasInfo(vegas, "TimeBandit.js");
            // Set here so the result does not depend on what an earlier test left in the static
            // setting.
            EventAdjuster.QuantizeToFrames = true;
            // The selection covers the whole 4 s pair.
            var adjuster = new EventAdjuster(vegas) { SelectionStart = new Timecode(0), SelectionLength = new Timecode(4000) };
            AdjustmentStatus result = adjuster.AdjustEvents(new Timecode(newMs), mode, false, videoOnly);
            Assert.Equal((AdjustStatus)status, result.Status);
            var video = ((Track)vegas.Project.Tracks[0]).Events.Cast<TrackEvent>().ToList();
            Assert.Equal(events, video.Count);
            Assert.Equal(rate, video[0].PlaybackRate, 6);
            Assert.Equal(velocity, Velocity(video[0]), 6);
            // Adjusted events count the video event, plus the audio one when it is included, and
            // none when no adjustment was needed.
            Assert.Equal(status == (int)AdjustStatus.NoAdjustmentMade ? 0 : 1 + (videoOnly ? 0 : 1), result.AdjustedEvents);
            // The audio event is untouched when video only; otherwise it shrinks to 1000 ms, the
            // rate cap of 4 applied to 4000.
            Assert.Equal(videoOnly ? 4000 : 1000, ((TrackEvent)((Track)vegas.Project.Tracks[1]).Events[0]).Length.ToMilliseconds());
        }

        [Fact]
        public void StatusIsNoAdjustmentBeforeAnyEventThenNotAdjustedWhileAnyIsMaxed()
        {
            Vegas vegas = Harness.Open(Pair);
            var status = new AdjustmentStatus();
            // A maxed event alone leaves the status at no adjustment until an event is counted as
            // adjusted.
            status.AddMaxedEvent((TrackEvent)((Track)vegas.Project.Tracks[0]).Events[0]);
            Assert.Equal(AdjustStatus.NoAdjustmentMade, status.Status);
            status.AdjustedEvent();
            Assert.Equal(AdjustStatus.EventsNotAdjusted, status.Status);
            // Maxed events are reported by their take name.
            Assert.Equal(new[] { "v" }, status.MaxedEvents);
            var clean = new AdjustmentStatus();
            clean.AdjustedEvent();
            // Without maxed events the status is Ok.
            Assert.Equal(AdjustStatus.Ok, clean.Status);
        }

        /// <summary>
        /// Each row reads text in one unit against a 4 s selection and must write the same text
        /// back from the result; percent and rate are taken relative to the selection.
        /// </summary>
        [Theory]
        [InlineData((int)AdjustmentDisplayType.ProjectRuler, "00:00:01:00", 1000)]
        [InlineData((int)AdjustmentDisplayType.Seconds, "1.5", 1500)]
        [InlineData((int)AdjustmentDisplayType.Milliseconds, "250", 250)]
        [InlineData((int)AdjustmentDisplayType.Frames, "45", 1500)]
        [InlineData((int)AdjustmentDisplayType.Percent, "25", 1000)]     // of the 4 s selection
        [InlineData((int)AdjustmentDisplayType.Rate, "0.5", 8000)]       // the selection divided by the rate
        public void AdjustmentTypeReadsAndWritesItsUnit(int unit, string text, double ms)
        {
            Harness.Open(Pair);
            EventAdjuster.QuantizeToFrames = true;
            var type = new AdjustmentType("unit", (AdjustmentDisplayType)unit);
            Timecode length = type.ToTimecode(text, new Timecode(4000));
            Assert.Equal(ms, length.ToMilliseconds(), 3);
            Assert.Equal(text, type.FromTimecode(new Timecode(4000), length));
            // Text that is not a number in the unit throws FormatException.
            Assert.Throws<FormatException>(() => type.ToTimecode("x", new Timecode(4000)));
        }

        [Fact]
        public void RatesStopAtOneHundredthAndQuantizeFollowsTheSetting()
        {
            Harness.Open(Pair);
            // 10 ms against 4000 ms gives a rate held at 0.01.
            Assert.Equal(0.01, EventAdjuster.CalculateRate(new Timecode(10), new Timecode(4000)));
            // A rate of 0.001 is raised to 0.01 as well: 40 / 0.01 = 4000 ms.
            Assert.Equal(4000, EventAdjuster.ApplyRate(new Timecode(40), 0.001).ToMilliseconds(), 3);
            EventAdjuster.QuantizeToFrames = false;
            // Unquantized, 2020 / 2 gives exactly 1010 ms.
            Assert.Equal(1010, EventAdjuster.ApplyRate(new Timecode(2020), 2).ToMilliseconds(), 3);
            EventAdjuster.QuantizeToFrames = true;
            // Quantized at the pair's 30 fps, 1010 ms (30.3 frames) snaps to 30 frames, 1000 ms;
            // the setting is left true afterwards.
            Assert.Equal(1000, EventAdjuster.ApplyRate(new Timecode(2020), 2).ToMilliseconds(), 3);
        }
    }
}
