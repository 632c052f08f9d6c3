/*
 * Tests for the picture-in-picture and motion tools, run either through PipTwirlForm (RunPanel) or
 * by calling PipTwirl and Common directly. Projects come from Open: one media file, with each
 * event built by Ev and selected by default, because the tools act on selected events. Results are
 * read from pan/crop keyframes. Box gives the corner points, Width gives the viewed width (720
 * divided by the picture scale, e.g. 1440 at 50 %) and Rotation is in radians. Harness.Answer and
 * Harness.Messages capture any message a tool shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using PipTwirlForm = Excalibur.PipTwirl.PipTwirlForm;

namespace Excalibur.Tests
{
    public class PipTwirlTests
    {
        /// <summary>Runs the Excalibur window on the tab of panel T, where act clicks a tool button; no message shows.</summary>
        internal static void RunPanel<T>(Vegas vegas, Action<T> act) where T : Form
        {
            // Any message shown while the window runs fails the test, so form-driven runs must
            // finish without warnings.
            Harness.InWindow(vegas, act);
            Assert.Empty(Harness.Messages);
        }

        /// <summary>A project (25 fps, 720x480) whose events play a stand-in video file.</summary>
        internal static Vegas Open(string tracks)
        {
            // The MEDIA token in every event becomes a.avi, and the same name is passed to
            // Harness.Open with the project.
            return Harness.Open("<Project><Video FrameRate='25'/>" + tracks.Replace("MEDIA", "a.avi") + "</Project>", "a.avi");
        }

        internal static string Ev(double start, double length, bool selected = true)
        {
            // The Selected attribute needs lower-case true or false. Events default to selected,
            // so a tool acts on them unless false is passed.
            return "<Event Start='" + start + "' Length='" + length + "' Selected='" + selected.ToString().ToLower() + "'><Take Media='MEDIA'/></Event>";
        }

        static VideoEvent Event(Vegas vegas, int track, int index)
        {
            // Throws if the event at that index is not a video event.
            return (VideoEvent)vegas.Project.Tracks[track].Events[index];
        }

        static VideoMotionKeyframe Key(VideoEvent ev, int i) { return ev.VideoMotion.Keyframes[i]; }

        [Fact]
        public void VideoWallButtonPlacesSelectedEventsInGridCellsWithBorder()
        {
            // The third event is unselected and must come through untouched.
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + Ev(4000, 4000) + Ev(8000, 4000, false) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<NumericUpDown>(c, "numvwWidth").Value = 2;
                Harness.Find<NumericUpDown>(c, "numvwHeight").Value = 2;
                Harness.Find<CheckBox>(c, "chkvwGoDown").Checked = true;
                Harness.Find<ComboBox>(c, "cmbvwBorderList").SelectedIndex = 2;
                Harness.Find<CheckBox>(c, "chkISA").Checked = true;
                Harness.Find<CheckBox>(c, "chkTrackPos").Checked = false;
                Harness.Click(c, "btnWall");
            });
            // Cell (0,0), then going down, cell (0,1): a 2x2 wall of 720x480 cells.
            Assert.Equal(new[] { 0f, 0f, 1440f, 960f }, Box(Key(Event(vegas, 0, 0), 0)));
            Assert.Equal(new[] { 0f, -480f, 1440f, 480f }, Box(Key(Event(vegas, 0, 1), 0)));
            foreach (int i in new[] { 0, 1 }) {
                Effect fx = Event(vegas, 0, i).Effects.Cast<Effect>().Single();
                Assert.Equal("Sony Border", fx.PlugIn.Name);
                Assert.Equal("Bevel", fx.Preset);
                // The border preset is applied before pan/crop on each selected event.
                Assert.True(fx.ApplyBeforePanCrop);
            }
            Assert.Empty(Event(vegas, 0, 2).Effects.Cast<Effect>());
            Assert.Equal(720f, Key(Event(vegas, 0, 2), 0).BottomRight.X);
        }

        /// <summary>
        /// Measures the length of the top edge rather than the difference in X, so the value stays
        /// correct when the keyframe is rotated.
        /// </summary>
        static double Width(VideoMotionKeyframe k) { return Math.Sqrt(Math.Pow(k.TopRight.X - k.TopLeft.X, 2) + Math.Pow(k.TopRight.Y - k.TopLeft.Y, 2)); }

        /// <summary>
        /// Converts degrees to the radians that keyframe Rotation uses.
        /// </summary>
        const double Deg = Math.PI / 180;

        [Fact]
        public void RoundEdgePipButtonAnimatesSizeAndAngleWithBorderAndBackground()
        {
            // The event runs from 1000 to 5000 on a track named Main. The form's values ask for a
            // 50 % to 80 % size, a 5 % border and −15° to 15°.
            Vegas vegas = Open("<Track Name='Main'>" + Ev(1000, 4000) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<Control>(c, "numrpSize").Text = "50";
                Harness.Find<Control>(c, "numrpESize").Text = "80";
                Harness.Find<Control>(c, "txtrpBorder").Text = "5";
                Harness.Find<Control>(c, "txtrpBAngle").Text = "-15";
                Harness.Find<Control>(c, "txtrpEAngle").Text = "15";
                Harness.Find<CheckBox>(c, "chkrpBW").Checked = true;
                Harness.Find<CheckBox>(c, "chkrpBlur").Checked = false;
                Harness.Click(c, "btnRP");
            });
            // The tool adds a Border track and a BG track below Main.
            Assert.Equal(new[] { "Main", "Border", "BG" }, vegas.Project.Tracks.Cast<Track>().Select(t => t.Name));
            VideoEvent ev = Event(vegas, 0, 0);
            Assert.Equal(2, ev.VideoMotion.Keyframes.Count);
            // Keyframe positions are relative to the event, so the last one at 4000 falls at the
            // event's end.
            Assert.Equal(4000, Key(ev, 1).Position.ToMilliseconds());
            Assert.Equal(720 / 0.5, Width(Key(ev, 0)), 2);
            Assert.Equal(-15 * Deg, Key(ev, 0).Rotation, 6);
            Assert.Equal(720 / 0.8, Width(Key(ev, 1)), 2);
            Assert.Equal(15 * Deg, Key(ev, 1).Rotation, 6);
            // The white border clip is 5 percent larger; the background copy is black and white only.
            VideoEvent border = Event(vegas, 1, 0);
            Assert.Equal("Sony Solid Color (White)", border.ActiveTake.MediaPath);
            Assert.Equal(new[] { 1000.0, 4000.0 }, new[] { border.Start.ToMilliseconds(), border.Length.ToMilliseconds() });
            // The border clip is sized at picture plus border: 50 + 5 = 55 % at the start and 85 %
            // at the end.
            Assert.Equal(720 / 0.55, Width(Key(border, 0)), 2);
            Assert.Equal(720 / 0.85, Width(Key(border, 1)), 2);
            VideoEvent bg = Event(vegas, 2, 0);
            Assert.False(bg.Selected);
            Assert.Equal(1000, bg.Start.ToMilliseconds());
            Assert.Equal("100% Black and White", bg.Effects.Cast<Effect>().Single().Preset);
            // The background copy is unselected and keeps the full frame (width 720).
            Assert.Equal(720, Width(Key(bg, 0)), 2);
        }

        [Fact]
        public void PipButtonShrinksSelectedEventsIntoTheChosenCorner()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + Ev(4000, 4000, false) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<Control>(c, "numPipSize").Text = "25";
                Harness.Find<ComboBox>(c, "cmbPIPLoc").SelectedIndex = 2; // Upper Right
                Harness.Find<ComboBox>(c, "cmbPIPBorder").SelectedIndex = 3;
                Harness.Find<CheckBox>(c, "chkSelArea").Checked = false;
                Harness.Click(c, "btnPIP");
            });
            // Viewing an area 4 times the frame, moved so the picture sits in the upper right.
            Assert.Equal(new[] { -2160f, 0f, 720f, 1920f }, Box(Key(Event(vegas, 0, 0), 0)));
            Assert.Equal("Solid White Border", Event(vegas, 0, 0).Effects.Cast<Effect>().Single().Preset);
            // The unselected second event keeps full-frame bounds.
            Assert.Equal(720f, Key(Event(vegas, 0, 1), 0).BottomRight.X);
        }

        [Fact]
        public void PipWithoutTheBorderPlugInSaysSoAndShrinksTheEventWithoutABorder()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + "</Track>");
            // The plug-in is taken out of the private list of installed video effects and put back
            // at the same index in finally, so other tests still find it.
            var installed = Harness.Field<List<PlugInNode>>(vegas.VideoFX, "children");
            int at = installed.FindIndex(n => n.Name == "Sony Border");
            PlugInNode border = installed[at];
            installed.RemoveAt(at);
            try {
                // The same settings as the form test: 25 %, upper right, border choice 3.
                Harness.Answer(() => Tools(vegas).DoPIP("25", 2, 3, false, "00:00:01:00"));
            } finally {
                installed.Insert(at, border);
            }
            Assert.Equal(new[] { "could not find a plug-in named: 'Sony Border'" }, Harness.Messages);
            // Only the warning is shown; the event is still shrunk to the same corner, just
            // without an effect.
            Assert.Equal(new[] { -2160f, 0f, 720f, 1920f }, Box(Key(Event(vegas, 0, 0), 0)));
            Assert.Empty(Event(vegas, 0, 0).Effects.Cast<Effect>());
        }

        [Fact]
        public void PipButtonOnTheSelectionAreaHoldsTheInsetBetweenTheRamps()
        {
            // The selection runs from 500 to 2500, and the 10-frame ramp at 25 fps is 400 ms.
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + "</Track>");
            vegas.SelectionStart = new Timecode(500.0);
            vegas.SelectionLength = new Timecode(2000.0);
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<Control>(c, "numPipSize").Text = "25";
                Harness.Find<ComboBox>(c, "cmbPIPLoc").SelectedIndex = 7; // Lower Center
                Harness.Find<CheckBox>(c, "chkSelArea").Checked = true;
                Harness.Find<TextBox>(c, "txtSelTime").Text = "00:00:00:10";
                Harness.Click(c, "btnPIP");
            });
            VideoEvent ev = Event(vegas, 0, 0);
            // The keyframes are full frame at 0 and 500, inset at 900 after the ramp in, held
            // until 2100, then back to full frame at 2500.
            Assert.Equal(new[] { 0, 500, 900, 2100, 2500.0 }, ev.VideoMotion.Keyframes.Cast<VideoMotionKeyframe>().Select(k => k.Position.ToMilliseconds()));
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(ev, 1)));
            // For Lower Center the 2880-wide area is centred, at 360 − 1440 = −1080. Its bottom
            // edge at 480 puts the picture at the bottom.
            Assert.Equal(new[] { -1080f, -1440f, 1800f, 480f }, Box(Key(ev, 2)));
            Assert.Equal(Box(Key(ev, 2)), Box(Key(ev, 3)));
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(ev, 4)));
        }

        [Fact]
        public void MultiPipButtonStaggersThreeBorderedCopiesOverBlackAndWhite()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 10000) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<ComboBox>(c, "cmbWS").SelectedIndex = 0;
                Harness.Click(c, "btnMultiPIP");
            });
            // The original track stays unnamed; the tool adds wLeft, wRight and wBG after it.
            Assert.Equal(new[] { "", "wLeft", "wRight", "wBG" }, vegas.Project.Tracks.Cast<Track>().Select(t => t.Name));
            // Left, centre and right start 1, 2 and 3 tenths in and last 6 tenths.
            Assert.Equal(new[] { 1000.0, 6000, 2000, 6000, 3000, 6000, 0, 10000 }, new[] { Event(vegas, 1, 0), Event(vegas, 0, 0), Event(vegas, 2, 0), Event(vegas, 3, 0) }
                .SelectMany(e => new[] { e.Start.ToMilliseconds(), e.Length.ToMilliseconds() }));
            foreach (int t in new[] { 0, 1, 2 })
                Assert.Equal("Solid White Border", Event(vegas, t, 0).Effects.Cast<Effect>().Single().Preset);
            Assert.Equal("100% Black and White", Event(vegas, 3, 0).Effects.Cast<Effect>().Single().Preset);
            // At 23 percent, the side copies are pushed 1.2 frame widths (864) each way.
            double half = 720 / 0.23 / 2;
            Assert.Equal(360 - half, Key(Event(vegas, 0, 0), 0).TopLeft.X, 2);
            Assert.Equal(360 - half + 864, Key(Event(vegas, 1, 0), 0).TopLeft.X, 2);
            Assert.Equal(360 - half - 864, Key(Event(vegas, 2, 0), 0).TopLeft.X, 2);
        }

        [Fact]
        public void NewsTwirlButtonSpinsInWhileGrowingThenHolds()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 10000) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<Control>(c, "numntBegSize").Text = "10";
                Harness.Find<Control>(c, "numntEndSize").Text = "50";
                Harness.Find<Control>(c, "txtntNumSpins").Text = "2";
                Harness.Find<Control>(c, "numNoSpin").Text = "20";
                Harness.Click(c, "btnNewsTwirl");
            });
            VideoEvent ev = Event(vegas, 0, 0);
            // The growth ends at 8000, after 80 % of the event, leaving the last 20 % to hold
            // still.
            Assert.Equal(8000, Key(ev, 1).Position.ToMilliseconds());
            Assert.Equal(720 / 0.1, Width(Key(ev, 0)), 1);
            // Two spins are 720°, applied at the start and unwound to 0 when growth ends.
            Assert.Equal(720 * Deg, Key(ev, 0).Rotation, 6);
            Assert.Equal(720 / 0.5, Width(Key(ev, 1)), 1);
            Assert.Equal(0, Key(ev, 1).Rotation);
        }

        [Fact]
        public void TiltButtonTurnsEveryKeyframeOfSelectedVideoEvents()
        {
            // The event has two keyframes, the second showing a 1440-wide area; the second event
            // is unselected.
            Vegas vegas = Open("<Track>" + Ev(0, 4000).Replace("</Event>", "<Keyframe Position='0' Bounds='0,0,720,0,720,480,0,480'/><Keyframe Position='2000' Bounds='-360,-240,1080,-240,1080,720,-360,720'/></Event>")
                + Ev(4000, 4000, false) + "</Track>");
            RunPanel<PipTwirlForm>(vegas, c => {
                Harness.Find<Control>(c, "txtSpAngle").Text = "30";
                Harness.Click(c, "btnTilt");
            });
            VideoEvent ev = Event(vegas, 0, 0);
            Assert.Equal(2, ev.VideoMotion.Keyframes.Count);
            Assert.All(ev.VideoMotion.Keyframes, k => Assert.Equal(30 * Deg, k.Rotation, 9));
            // Tilting keeps each keyframe's size: the second is still 1440 wide.
            Assert.Equal(1440, Width(Key(ev, 1)), 2);
            Assert.Equal(0, Key(Event(vegas, 0, 1), 0).Rotation);
        }

        /// <summary>
        /// Returns the top-left and bottom-right corners as x1, y1, x2, y2.
        /// </summary>
        static float[] Box(VideoMotionKeyframe k) { return new[] { k.TopLeft.X, k.TopLeft.Y, k.BottomRight.X, k.BottomRight.Y }; }

        static PipTwirl.PipTwirl Tools(Vegas vegas) { return new PipTwirl.PipTwirl(vegas); }

        [Fact]
        public void VideoWallRefusesGridsOutsideOneToTwenty()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + "</Track>");
            // Both limits are checked and both messages are shown, and nothing is changed after a
            // refusal.
            Harness.Answer(() => Tools(vegas).MakeWall("0", "21", false, 1, true, false, false, "", "", false));
            Assert.Equal(new[] { "The width cannot be less than 1", "The height cannot be more than 20" }, Harness.Messages);
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(Event(vegas, 0, 0), 0)));
            Assert.Empty(Event(vegas, 0, 0).Effects.Cast<Effect>());
        }

        [Fact]
        public void VideoWallGivesEachKeyframeTheNextCellAlongTheRow()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000).Replace("</Event>", "<Keyframe Position='0' Bounds='0,0,720,0,720,480,0,480'/><Keyframe Position='2000' Bounds='0,0,720,0,720,480,0,480'/></Event>")
                + Ev(4000, 4000) + "</Track>");
            // Cells are handed out along rows in turn. The first event's two keyframes take cells
            // (0,0) and (1,0), so the second event gets (0,1). Border choice 0 adds no effect.
            Tools(vegas).MakeWall("2", "2", false, 0, true, false, false, "", "", false);
            Assert.Equal(new[] { 0f, 0f, 1440f, 960f }, Box(Key(Event(vegas, 0, 0), 0)));
            Assert.Equal(new[] { -720f, 0f, 720f, 960f }, Box(Key(Event(vegas, 0, 0), 1)));
            Assert.Equal(new[] { 0f, -480f, 1440f, 480f }, Box(Key(Event(vegas, 0, 1), 0)));
            Assert.Empty(Event(vegas, 0, 0).Effects.Cast<Effect>());
        }

        [Fact]
        public void VideoWallKeepingTrackPositionGivesEachVideoTrackOneCellUntilTheGridIsFull()
        {
            Vegas vegas = Open("<Track>" + Ev(0, 4000) + Ev(4000, 4000) + "</Track><Track Type='Audio'>" + Ev(0, 4000) + "</Track>"
                + "<Track>" + Ev(0, 4000, false) + "</Track><Track>" + Ev(0, 4000) + "</Track>");
            // A 2x1 grid is used, with each video track keeping one cell. The audio track is
            // skipped and takes no cell.
            Tools(vegas).MakeWall("2", "1", false, 4, false, true, false, "", "", false);
            // Outside the safe area: cells 1.2 frames large, shifted a tenth of the frame per cell.
            foreach (int i in new[] { 0, 1 }) {
                // The cell is 1728 wide (2·720·1.2) and 576 high; −144 and −48 are 2 tenths of the
                // frame width and 1 tenth of its height.
                Assert.Equal(new[] { -144f, -48f, 1584f, 528f }, Box(Key(Event(vegas, 0, i), 0)));
                Assert.Equal("Reset to None", Event(vegas, 0, i).Effects.Cast<Effect>().Single().Preset);
            }
            // The empty third track used cell (1,0); the grid was full for the last track.
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(Event(vegas, 3, 0), 0)));
            Assert.Empty(Event(vegas, 3, 0).Effects.Cast<Effect>());
        }

        [Fact]
        public void RoundEdgePipSkipsClipsOnItsOwnTracksAndNegativeBorder()
        {
            Vegas vegas = Open("<Track Name='Main'>" + Ev(0, 4000) + "</Track><Track Name='BG'>" + Ev(0, 4000) + "</Track>");
            // The border text is "-1" and blur is on, with black-and-white off.
            Harness.Answer(() => Tools(vegas).RP("50", "50", "-1", "0", "0", false, true));
            // The clip already on BG is refused with this message while the Main clip is still
            // processed.
            Assert.Equal(new[] { "You cannot apply this effect to a clip on the 'Background' or 'Border' track. Please move this clip to a higher track." }, Harness.Messages);
            Assert.Equal(new[] { "Main", "BG", "Border" }, vegas.Project.Tracks.Cast<Track>().Select(t => t.Name));
            // A negative border leaves the new Border track empty.
            Assert.Empty(vegas.Project.Tracks[2].Events.Cast<TrackEvent>());
            Assert.Equal(1440, Width(Key(Event(vegas, 0, 0), 1)), 2);
            // The BG track holds its own clip, untouched, and the blurred copy of the Main clip.
            Assert.Equal(2, vegas.Project.Tracks[1].Events.Count);
            Assert.Equal("Medium Blur", vegas.Project.Tracks[1].Events.Cast<VideoEvent>().SelectMany(e => e.Effects.Cast<Effect>()).Single().Preset);
        }

        [Fact]
        public void PipInSelectionAreaRampsInAndOutAndNeedsTwiceTheTransitionTime()
        {
            // The event runs from 1000 to 9000, and the 1500 ms selection is shorter than two 1 s
            // ramps.
            Vegas vegas = Open("<Track>" + Ev(1000, 8000) + "</Track>");
            vegas.SelectionStart = new Timecode(2000.0);
            vegas.SelectionLength = new Timecode(1500.0);
            Harness.Answer(() => Tools(vegas).DoPIP("25", 8, 1, true, "00:00:01:00"));
            Assert.Equal(new[] { "The current selection area is too small" }, Harness.Messages);
            // The refused run adds no keyframes.
            Assert.Single(Event(vegas, 0, 0).VideoMotion.Keyframes);

            vegas.SelectionLength = new Timecode(4000.0);
            Tools(vegas).DoPIP("25", 8, 1, true, "00:00:01:00");
            VideoEvent ev = Event(vegas, 0, 0);
            // Positions are relative to the event start at 1000: 1000 and 2000 are the ramp in
            // from 2000 to 3000, and 4000 to 5000 is the ramp out ending at the selection end of
            // 6000.
            Assert.Equal(new[] { 0, 1000, 2000, 4000, 5000.0 }, ev.VideoMotion.Keyframes.Cast<VideoMotionKeyframe>().Select(k => k.Position.ToMilliseconds()));
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(ev, 1)));
            // Location 8 puts the right edge at 720 and the bottom at 480, so the picture sits in
            // the lower right.
            Assert.Equal(new[] { -2160f, -1440f, 720f, 480f }, Box(Key(ev, 2)));
            Assert.Equal(new[] { 0f, 0f, 720f, 480f }, Box(Key(ev, 4)));
            // Border choice 1 adds no effect.
            Assert.Empty(ev.Effects.Cast<Effect>());
        }

        [Theory]
        [InlineData(1, 9000, 8000, 7000, 60, -172.8, 40)]
        [InlineData(2, 10000, 10000, 10000, 23, -864, 23)]
        public void MultiPipMixedSizesRunToTheEndAndSlidingMovesAtTheEnd(int style, double left, double centre, double right, double rightSize, double rightMove, double centreSize)
        {
            Vegas vegas = Open("<Track>" + Ev(0, 10000) + "</Track>");
            Tools(vegas).MultiPIP(style);
            // The clips keep their staggered starts. In style 1 each runs to the end (9000, 8000,
            // 7000); in style 2 all three are 10000 long.
            Assert.Equal(new[] { left, centre, right }, new[] { Event(vegas, 1, 0), Event(vegas, 0, 0), Event(vegas, 2, 0) }.Select(e => e.Length.ToMilliseconds()));
            VideoMotionKeyframes rk = Event(vegas, 2, 0).VideoMotion.Keyframes;
            VideoMotionKeyframe moved = rk[rk.Count - 1];
            // The right copy's last keyframe is at 0 in style 1 and at the event end in style 2,
            // where it slides a full 864 sideways.
            Assert.Equal(style == 2 ? 10000 : 0, moved.Position.ToMilliseconds());
            Assert.Equal(360 - 720 / (rightSize / 100) / 2 + rightMove, moved.TopLeft.X, 2);
            Assert.Equal(720 / (centreSize / 100), Width(Key(Event(vegas, 0, 0), 0)), 2);
        }

        [Theory]
        [InlineData(0, 1, 1)]
        [InlineData(1, 0, 1)]
        [InlineData(2, -1, 1)]
        [InlineData(3, 1, 0)]
        [InlineData(4, 0, 0)]
        [InlineData(5, -1, 0)]
        [InlineData(6, 1, -1)]
        [InlineData(7, 0, -1)]
        [InlineData(8, -1, -1)]
        [InlineData(9, 0, 0)]
        public void MoveKeyframePlacesTheInsetLikeAKeypad(int pos, int x, int y)
        {
            Vegas vegas = Open("<Track>" + Ev(0, 1000) + "</Track>");
            VideoMotionKeyframe k = Key(Event(vegas, 0, 0), 0);
            // Positions 0–8 are read row by row like a keypad, with x and y each 1, 0 or −1.
            // Position 9 leaves the keyframe centred, and at 50 % one step is half the frame: 360
            // across, 240 down.
            new Common(vegas).MoveKeyframe(k, pos, 50);
            // At 50 percent the offset is half the frame each way.
            Assert.Equal(new[] { 360f * x, 240f * y }, new[] { k.TopLeft.X, k.TopLeft.Y });
        }
    }
}
