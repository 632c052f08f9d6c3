/*
 * Tests the Velocity panel's buttons and the Velocity methods behind them: playback rate,
 * duration, undersample rate, the velocity wizard and de-squiggle. Each test builds a small
 * project with Open and Ev from PipTwirlTests. It then either drives the panel through RunPanel
 * and its named controls, or calls the Velocity methods directly. It reads back event start,
 * length, rate, take offset, velocity envelope points and marker positions, all in milliseconds.
 * Ev with false gives an unselected event, which shows that only selected events change. VelWiz
 * takes freeze, from markers, speed text and at cursor, in the order of the panel's chkFreeze,
 * chkVMark, VSpeedBox and chkVCursor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using static Excalibur.Tests.PipTwirlTests;
using VelocityForm = Excalibur.Velocity.VelocityForm;

namespace Excalibur.Tests
{
    public class VelocityTests
    {
        static TrackEvent Event(Vegas vegas, int track, int index) { return vegas.Project.Tracks[track].Events[index]; }

        /// <summary>
        /// Returns start, length, rate and take offset, so one assertion covers all four.
        /// </summary>
        static double[] StartLengthRate(TrackEvent e)
        {
            return new[] { e.Start.ToMilliseconds(), e.Length.ToMilliseconds(), e.PlaybackRate, e.ActiveTake.Offset.ToMilliseconds() };
        }

        /// <summary>
        /// Builds a take on the placeholder media "MEDIA" with the given offset.
        /// </summary>
        static string Take(double offset) { return "<Take Media='MEDIA' Offset='" + offset + "'/>"; }

        [Fact]
        public void PlaybackRateButtonKeepsTheMediaSpanOfSelectedEvents()
        {
            Vegas vegas = Open("<Track><Event Start='0' Length='8000' Selected='true'>" + Take(1000) + "</Event>"
                + "<Event Start='8000' Length='4000' Selected='true' PlaybackRate='0.5'>" + Take(2000) + "</Event>" + Ev(12000, 4000, false) + "</Track>");
            RunPanel<VelocityForm>(vegas, c => {
                Harness.Find<Control>(c, "numPBpbRate").Text = "2";
                Harness.Click(c, "btnSetRate");
            });
            // 8000 ms at rate 1 becomes 4000 ms at rate 2; the reported offset is divided by the
            // rate, so 1000 becomes 500.
            Assert.Equal(new[] { 0, 4000, 2, 500.0 }, StartLengthRate(Event(vegas, 0, 0)));
            // Back to rate 1 first (2 s of media from 1 s in), then rate 2.
            Assert.Equal(new[] { 8000, 1000, 2, 500.0 }, StartLengthRate(Event(vegas, 0, 1)));
            // The unselected third event keeps its length, rate 1 and offset 0.
            Assert.Equal(new[] { 12000, 4000, 1, 0.0 }, StartLengthRate(Event(vegas, 0, 2)));
        }

        [Fact]
        public void DurationButtonSetsTheLengthOfSelectedEvents()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 8000) + Ev(8000, 4000, false) + "</Track><Track Type='Audio'>" + Ev(0, 8000) + "</Track>");
            RunPanel<VelocityForm>(vegas, c => {
                // Three seconds plus 5 frames of 40 ms each (25 fps) gives the 3200 ms checked
                // below.
                Harness.Find<Control>(c, "DurLenBox").Text = "00:00:03:05";
                // Unchecked, the box's value replaces the length instead of being added to it, as
                // Duration's second argument does.
                Harness.Find<CheckBox>(c, "chkPDur").Checked = false;
                Harness.Click(c, "btnDuration");
            });
            Assert.Equal(3200, Event(vegas, 0, 0).Length.ToMilliseconds());
            Assert.Equal(4000, Event(vegas, 0, 1).Length.ToMilliseconds());
            // The selected audio event changes as well, so the button is not limited to video.
            Assert.Equal(3200, Event(vegas, 1, 0).Length.ToMilliseconds());
        }

        [Fact]
        public void UndersampleButtonSetsTheRateOfSelectedVideoEvents()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + Ev(4000, 4000, false) + "</Track>");
            RunPanel<VelocityForm>(vegas, c => {
                Harness.Find<Control>(c, "numUnderSample").Text = "0.50";
                Harness.Click(c, "btnUSRate");
            });
            Assert.Equal(0.5, ((VideoEvent)Event(vegas, 0, 0)).UnderSampleRate);
            // The unselected event keeps the undersample rate of 1.
            Assert.Equal(1, ((VideoEvent)Event(vegas, 0, 1)).UnderSampleRate);
        }

        [Fact]
        public void VelocityWizardButtonSetsTheSpeedAndLengthOfSelectedEvents()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 9000) + Ev(9000, 4000, false) + "</Track>");
            RunPanel<VelocityForm>(vegas, c => {
                Harness.Find<Control>(c, "VSpeedBox").Text = "300";
                Harness.Find<CheckBox>(c, "chkFreeze").Checked = false;
                Harness.Find<CheckBox>(c, "chkVMark").Checked = false;
                Harness.Find<CheckBox>(c, "chkVCursor").Checked = false;
                Harness.Click(c, "btnVelWiz");
            });
            VideoEvent ev = (VideoEvent)Event(vegas, 0, 0);
            EnvelopePoint p = ev.Envelopes.FindByType(EnvelopeType.Velocity).Points.Cast<EnvelopePoint>().Single();
            // A speed of 300 gives a single velocity point of 3.0 at the event start, and the 9000
            // ms event shrinks to 9000 / 3 = 3000 ms.
            Assert.Equal(new[] { 0, 3.0 }, new[] { p.X.ToMilliseconds(), p.Y });
            Assert.Equal(3000, ev.Length.ToMilliseconds());
            Assert.Empty(((VideoEvent)Event(vegas, 0, 1)).Envelopes.Cast<Envelope>());
        }

        [Fact]
        public void VelocityWizardButtonStretchesEachSpanBetweenMarkerSpeeds()
        {
            // Marker labels are speeds in percent: 50 means 0.5 and 200 means 2.
            Vegas vegas = Open("<Track>" + Ev(0, 6000) + "</Track><Marker Position='1000' Label='50'/><Marker Position='3000' Label='200'/>");
            RunPanel<VelocityForm>(vegas, c => {
                Harness.Find<CheckBox>(c, "chkFreeze").Checked = false;
                Harness.Find<CheckBox>(c, "chkVMark").Checked = true;
                Harness.Find<CheckBox>(c, "chkVCursor").Checked = false;
                Harness.Click(c, "btnVelWiz");
            });
            // 1 s from speed 1 to 0.5 takes 1333.33 ms; the next 2 s from 0.5 to 2 take 1600 ms. Both markers move.
            Assert.Equal(new[] { 0, 1, 1000, 0.5, 2933.33, 2 }, Points(Event(vegas, 0, 0)).SelectMany(p => new[] { Math.Round(p[0], 2), p[1] }));
            Assert.Equal(5933.33, Event(vegas, 0, 0).Length.ToMilliseconds(), 2);
            // The first marker lands at the end of the first stretched span, and the second at
            // 1333.33 + 1600.
            Assert.Equal(new[] { 1333.33, 2933.33 }, vegas.Project.Markers.Cast<Marker>().Select(m => Math.Round(m.Position.ToMilliseconds(), 2)));
        }

        [Fact]
        public void VelocityWizardMeasuresTheNextSpanFromAFirstMarkerAtTheEventStart()
        {
            Vegas vegas = Open("<Track>" + Ev(1000, 6000) + "</Track><Marker Position='1000' Label='50'/><Marker Position='3000' Label='200'/>");
            Tools(vegas).VelWiz(false, true, "", false);
            // Nothing spans the first marker; the 2 s from it at 0.5 to 2 take 1600 ms.
            Assert.Equal(5600, Event(vegas, 0, 0).Length.ToMilliseconds(), 3);
            Assert.Equal(new[] { 1000, 2600.0 }, vegas.Project.Markers.Cast<Marker>().Select(m => Math.Round(m.Position.ToMilliseconds(), 3)));
        }

        [Fact]
        public void DeSquiggleButtonReturnsSelectedEventsToRateOne()
        {
            Vegas vegas = Open("<Track><Event Start='0' Length='5000' Selected='true' PlaybackRate='2'>" + Take(1000) + "</Event></Track>");
            RunPanel<VelocityForm>(vegas, c => Harness.Click(c, "btnDeSquiggle"));
            // Going from rate 2 to rate 1 doubles both the 5000 ms length and the 1000 ms offset.
            Assert.Equal(new[] { 0, 10000, 1, 2000.0 }, StartLengthRate(Event(vegas, 0, 0)));
        }

        /// <summary>
        /// Constructs Velocity on the project, so tests can call its methods without opening the
        /// panel.
        /// </summary>
        static Velocity.Velocity Tools(Vegas vegas) { return new Velocity.Velocity(vegas); }

        static double[][] Points(TrackEvent e)
        {
            // Y is rounded to six places, so computed speeds compare exactly with the written
            // ones.
            return ((VideoEvent)e).Envelopes.FindByType(EnvelopeType.Velocity).Points.Cast<EnvelopePoint>()
                .Select(p => new[] { p.X.ToMilliseconds(), Math.Round(p.Y, 6) }).ToArray();
        }

        [Theory]
        [InlineData("00:00:01:00", 5000, null)]
        [InlineData("-00:00:01:00", 3000, null)]
        [InlineData("-00:00:04:00", 4000, "This value will result in an event length of 0 frames or less for the event at 00:00:02:00 and cannot be applied")]
        public void DurationAddedToTheLengthRefusesZeroOrLess(string change, double length, string message)
        {
            // The event runs from 2000 to 6000 ms; the change is added to its 4000 ms length.
            Vegas vegas = Open("<Track>" + Ev(2000, 4000) + "</Track>");
            Harness.Answer(() => Tools(vegas).Duration(change, true));
            Assert.Equal(length, Event(vegas, 0, 0).Length.ToMilliseconds());
            // Subtracting 4 s would leave 0 ms, so the length stays at 4000 and the message names
            // the event's start, 00:00:02:00.
            Assert.Equal(message == null ? new string[0] : new[] { message }, Harness.Messages);
        }

        [Theory]
        [InlineData(false, "200", 2.0, 5000)]
        [InlineData(false, "-200", -2.0, 5000)]
        [InlineData(false, "5", 0.05, 10000)]
        [InlineData(true, "200", 0.0, 10000)]
        public void VelocityWizardSpeedSetsTheFirstPointAndLengthUnlessFrozenOrSlow(bool freeze, string speed, double y, double length)
        {
            // Only the first of the two existing points is rewritten; the point at 4000 keeps Y 1.
            Vegas vegas = Open("<Track>" + Ev(1000, 10000).Replace("</Event>", "<Envelope Type='Velocity'><Point X='0' Y='0.5'/><Point X='4000' Y='1'/></Envelope></Event>") + "</Track>");
            // A speed of 200 halves the length to 5000, and −200 does the same while setting Y to
            // −2. Speed 5 (0.05) and freeze both leave the length at 10000, and freeze sets the
            // first point to 0.
            Tools(vegas).VelWiz(freeze, false, speed, false);
            Assert.Equal(new[] { new[] { 0, y }, new[] { 4000, 1.0 } }, Points(Event(vegas, 0, 0)));
            Assert.Equal(length, Event(vegas, 0, 0).Length.ToMilliseconds());
        }

        [Fact]
        public void VelocityWizardAtCursorStepsToTheNewSpeedAndRestoresTheRuler()
        {
            Vegas vegas = Open("<Track>" + Ev(1000, 10000) + Ev(11000, 4000, false) + "</Track>");
            // The ruler is moved, so the test can check that VelWiz puts it back.
            vegas.Project.Ruler.StartTime = new Timecode(500.0);
            vegas.Cursor = new Timecode(3000.0);
            Tools(vegas).VelWiz(false, false, "50", true);
            // The cursor is 2000 ms into the event that starts at 1000, so the speed steps from 1
            // at 1999 to 0.5 at 2000 instead of ramping.
            Assert.Equal(new[] { new[] { 0, 1.0 }, new[] { 1999, 1.0 }, new[] { 2000, 0.5 } }, Points(Event(vegas, 0, 0)));
            Assert.Equal(10000, Event(vegas, 0, 0).Length.ToMilliseconds());
            Assert.Empty(((VideoEvent)Event(vegas, 0, 1)).Envelopes.Cast<Envelope>());
            Assert.Equal(500, vegas.Project.Ruler.StartTime.ToMilliseconds());
            // A speed that is not a number fails, and the ruler still comes back.
            Assert.Throws<FormatException>(() => Tools(vegas).VelWiz(false, false, "fast", true));
            Assert.Equal(500, vegas.Project.Ruler.StartTime.ToMilliseconds());
        }

        [Theory]
        [InlineData("50", 0.5, 10000 + 2000 / 0.75 - 2000)]
        [InlineData("500", 3.0, 10000 + 2000 / 2.0 - 2000)]
        [InlineData("0", 0.01, 10000 + 2000 / 0.505 - 2000)]
        public void VelocityWizardFromAMarkerRampsToItsClampedLabelAndStretchesTheEvent(string label, double y, double length)
        {
            Vegas vegas = Open("<Track>" + Ev(1000, 10000) + "</Track><Marker Position='3000' Label='" + label + "'/>");
            Tools(vegas).VelWiz(false, true, "", false);
            // Labels are clamped: 500 becomes 3.0 and 0 becomes 0.01.
            Assert.Equal(new[] { new[] { 0, 1.0 }, new[] { 2000, y } }, Points(Event(vegas, 0, 0)));
            // The 2000 ms span ramps from 1 to y, so it takes 2000 / ((1 + y) / 2); for a label of
            // 50 that is 2000 / 0.75 = 2666.67, a gain of 666.67 ms over 10000.
            Assert.Equal(length, Event(vegas, 0, 0).Length.ToMilliseconds(), 3);
            // The marker moves by what the event gained.
            Assert.Equal(3000 + length - 10000, ((Marker)vegas.Project.Markers[0]).Position.ToMilliseconds(), 3);
        }
    }
}
