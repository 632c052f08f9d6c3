/*
 * Tests the video effects panel and the VidEff class: stuttering-video copies, strobe cutting, and
 * adding or removing effect presets. Harness.Open builds each project together with the media
 * files it names. Tests then drive VidEffForm through Harness.InWindow and its named controls, run
 * the toolbar scripts with Harness.Run, or call VidEff directly. Afterwards they read track names
 * and order, take offsets, fade-in gains, event starts and lengths, and effect chains. Messages
 * come from calls inside Harness.Answer and are read from Harness.Messages.
 */
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using VidEffForm = global::Excalibur.VidEff.VidEffForm;

namespace Excalibur.Tests
{
    public class VidEffTests
    {
        // 25 fps; a selected 3 s clip (take offset 2 s) and an unselected one on a second track.
        const string Project = "<Project><Video FrameRate='25'/>" +
            "<Track Name='main'><Event Start='1000' Length='3000' Selected='true'><Take Media='a.avi' Offset='2000'/></Event></Track>" +
            "<Track><Event Start='0' Length='3000'><Take Media='b.avi'/></Event></Track></Project>";

        /// <summary>
        /// The take offset is the media position shown at the event's start; stutter copies and
        /// strobe pieces are told apart by it.
        /// </summary>
        static double Ms(TrackEvent e) { return e.ActiveTake.Offset.ToMilliseconds(); }

        [Fact]
        public void StutteringVideoFromTheWindowLayersDelayedSeeThroughCopiesOnTopTracks()
        {
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            Harness.InWindow<VidEffForm>(vegas, p => {
                // The shift is in frames, and the two opacities are percentages for the middle and
                // top copies.
                Harness.Find<TextBox>(p, "txtsvShift").Text = "10";
                Harness.Find<NumericUpDown>(p, "numsvOpacMid").Value = 60;
                Harness.Find<NumericUpDown>(p, "numsvOpacTop").Value = 20;
                Harness.Click(p, "btnStutter");
            });
            Tracks tracks = vegas.Project.Tracks;
            // Two new tracks go above the original: "svt" on top, then "svm", then "main"; the
            // unnamed track stays last.
            Assert.Equal(new[] { "svt", "svm", "main", "" }, tracks.Cast<Track>().Select(t => t.Name));
            TrackEvent top = tracks[0].Events.Cast<TrackEvent>().Single(), mid = tracks[1].Events.Cast<TrackEvent>().Single();
            TrackEvent orig = tracks[2].Events[0];
            // 10 frames = 400 ms: the original keeps 2000 (>= 800), the copies show 800 and 400 ms earlier media
            Assert.Equal(new[] { 2000.0, 1600.0, 1200.0 }, new[] { Ms(orig), Ms(mid), Ms(top) });
            // The opacities 60 and 20 become fade-in gains of 0.6 and 0.2.
            Assert.Equal(new[] { 0.6f, 0.2f }, new[] { mid.FadeIn.Gain, top.FadeIn.Gain });
            // Both copies cover exactly the original's 1000–4000 ms span.
            Assert.All(new[] { top, mid }, e => Assert.Equal(new[] { 1000.0, 3000.0 }, new[] { e.Start.ToMilliseconds(), e.Length.ToMilliseconds() }));
            // The original and its copies are all left unselected.
            Assert.False(orig.Selected || top.Selected || mid.Selected);
            // The unselected clip on the last track keeps offset 0 and gets no copies.
            Assert.Equal(0.0, Ms(tracks[3].Events.Cast<TrackEvent>().Single()));
        }

        [Fact]
        public void StutterFromTheWindowSavesItsShiftForTheToolbarScript()
        {
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            Harness.InWindow<VidEffForm>(vegas, p => {
                Harness.Find<TextBox>(p, "txtsvShift").Text = "6";
                Harness.Click(p, "btnStutter");
            }, saveDefaults: true);
            vegas = Harness.Open(Project, "a.avi", "b.avi");
            Harness.Run(vegas, "Ind/Vid-Eff/StutteringVideo.js");
            // 6 frames = 240 ms: the copies on top show 480 and 240 ms earlier media than the original
            Assert.Equal(new[] { 1520.0, 1760.0, 2000.0 }, vegas.Project.Tracks.Cast<Track>().Take(3).Select(t => Ms(t.Events[0])));
        }

        [Fact]
        public void StutterRaisesASmallOffsetBeforeCopyingAndRefusesClipsOnItsOwnTracks()
        {
            // With an offset of only 40 ms, two copies 200 ms apart would need media from before
            // the clip's start.
            Vegas vegas = Harness.Open(Project.Replace("Offset='2000'", "Offset='40'"), "a.avi", "b.avi");
            var fx = new global::Excalibur.VidEff.VidEff(vegas);
            // Arguments are shift, then the two opacities, as text.
            Harness.Answer(() => fx.StutterVideo("5", "50", "30"));
            // 5 frames = 200 ms: the original is raised to 400 ms, the copies then play 200 and 0 ms
            Assert.Equal(new[] { 0.0, 200.0, 400.0 }, vegas.Project.Tracks.Cast<Track>().Take(3).Select(t => Ms(t.Events[0])));
            Assert.Empty(Harness.Messages);
            // Selecting a copy on the top stutter track makes the tool refuse it.
            vegas.Project.Tracks[0].Events[0].Selected = true;
            Harness.Answer(() => fx.StutterVideo("5", "50", "30"));
            Assert.Contains("cannot apply this effect", Harness.Messages.Single());
            // After the refusal, each stutter track still holds its single copy.
            Assert.Equal(new[] { 1, 1 }, new[] { vegas.Project.Tracks[0].Events.Count, vegas.Project.Tracks[1].Events.Count });
            // A second argument that is not a number throws FormatException instead of showing a
            // message.
            Assert.Throws<System.FormatException>(() => fx.StutterVideo("5", "half", "30"));
        }

        [Fact]
        public void StrobeScriptCutsTheSelectedClipIntoOnAndOffPieces()
        {
            // 25 fps, the default ON 15 frames (600 ms) and OFF 1 s, starting ON, OFF pieces kept
            Vegas vegas = Harness.Open(Project.Replace("Length='3000' Selected", "Length='3200' Selected"), "a.avi", "b.avi");
            Harness.Run(vegas, "Ind/Vid-Eff/Strobe.js");
            TrackEvent[] pieces = vegas.Project.Tracks[0].Events.Cast<TrackEvent>().ToArray();
            // Pieces alternate ON 600 and OFF 1000 from 1000 ms; the last OFF piece ends at 4200,
            // exactly covering the 3200 ms clip.
            Assert.Equal(new[] { 1000.0, 1600.0, 2600.0, 3200.0 }, pieces.Select(e => e.Start.ToMilliseconds()));
            Assert.Equal(new[] { 600.0, 1000.0, 600.0, 1000.0 }, pieces.Select(e => e.Length.ToMilliseconds()));
            // ON pieces have a fade-in gain of 1 and OFF pieces a gain of 0.
            Assert.Equal(new[] { 1f, 0f, 1f, 0f }, pieces.Select(e => e.FadeIn.Gain));
            // Each piece's offset advances with its start, so the media stays continuous: 2000 +
            // (start − 1000).
            Assert.Equal(new[] { 2000.0, 2600.0, 3600.0, 4200.0 }, pieces.Select(Ms));
            // The unselected clip on the second track is not cut.
            Assert.Single(vegas.Project.Tracks[1].Events);
        }

        [Theory]
        [InlineData(true, false, "0 1000 1500 2500 3000", "1 0 1 0 1")]
        [InlineData(true, true, "0 1500 3000", "1 1 1")]
        [InlineData(false, false, "0 500 1500 2000 3000", "0 1 0 1 0")]
        [InlineData(false, true, "500 2000", "1 1")]
        public void StrobeStartsOnOrOffAndDeletesTheOffPiecesWhenAsked(bool startOn, bool delete, string starts, string gains)
        {
            // 24 fps: ON 1 s, OFF 0.5 s over a selected 3.5 s clip; the unselected clip at 4 s stays whole
            Vegas vegas = Harness.Open("<Project><Video FrameRate='24'/><Track><Event Start='0' Length='3500' Selected='true'><Take Media='a.avi'/></Event>" +
                "<Event Start='4000' Length='1000'><Take Media='a.avi'/></Event></Track></Project>", "a.avi");
            // At 24 fps, 12 frames is 500 ms. Starting ON gives 0–1000 on, 1000–1500 off,
            // 1500–2500 on, 2500–3000 off and 3000–3500 on; starting OFF moves each ON piece 500
            // ms later. Deleting keeps only the ON pieces.
            new global::Excalibur.VidEff.VidEff(vegas).Strobe("00:00:01:00", "00:00:00:12", startOn, delete);
            TrackEvent[] pieces = vegas.Project.Tracks[0].Events.Cast<TrackEvent>().ToArray();
            // The unselected clip at 4000 comes last, whole and with gain 1, in every case.
            Assert.Equal(starts + " 4000", string.Join(" ", pieces.Select(e => e.Start.ToMilliseconds())));
            Assert.Equal(gains + " 1", string.Join(" ", pieces.Select(e => e.FadeIn.Gain)));
        }

        [Fact]
        public void StrobeWithNothingSelectedSaysSo()
        {
            Vegas vegas = Harness.Open(Project.Replace(" Selected='true'", ""), "a.avi", "b.avi");
            Harness.Answer(() => new global::Excalibur.VidEff.VidEff(vegas).Strobe("00:00:01:00", "00:00:01:00", true, true));
            // Nothing is selected, so the message is shown and the clip is left unsplit.
            Assert.Equal("No events were selected", Harness.Messages.Single());
            Assert.Single(vegas.Project.Tracks[0].Events);
        }

        [Fact]
        public void EffectListFromTheWindowAddsTheChosenPresetsToTheSelectedVideoEvents()
        {
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            string[] chosen = null;
            Harness.InWindow<VidEffForm>(vegas, p => {
                ListBox presets = Harness.Find<ListBox>(p, "cmbAEEffect");
                // Presets are written as "Effect:Preset"; btnAdd copies the chosen ones into the
                // cmbVidEff list.
                presets.SelectedItems.Add("Sony Sepia:Light Sepia");
                presets.SelectedItems.Add("Sony Gaussian Blur:Heavy Blur");
                Harness.Click(p, "btnAdd");
                chosen = Harness.Find<ListBox>(p, "cmbVidEff").Items.Cast<string>().ToArray();
                // radAdd chooses adding effects instead of removing them.
                Harness.Find<RadioButton>(p, "radAdd").Checked = true;
                Harness.Click(p, "btnApplyEffects");
            });
            // Sorted first, so the check does not depend on the order btnAdd used.
            Assert.Equal(new[] { "Sony Gaussian Blur:Heavy Blur", "Sony Sepia:Light Sepia" }, chosen.OrderBy(x => x));
            VideoEvent v = (VideoEvent)vegas.Project.Tracks[0].Events[0];
            // The selected event's chain follows the cmbVidEff list order exactly.
            Assert.Equal(chosen, v.Effects.Cast<Effect>().Select(e => e.PlugIn.Name + ":" + e.Preset));
            // The unselected event on the other track gets no effects.
            Assert.Empty(((VideoEvent)vegas.Project.Tracks[1].Events[0]).Effects);
        }
    
        [Fact]
        public void EffectWizardAddsOrRemovesOnEventsOrSelectedTracksByItsRules()
        {
            // track 0 (selected): a.avi with two Sepias, b.avi; track 1: a.avi; all events selected
            Vegas vegas = Harness.Open("<Project><Track Selected='true'><Event Start='0' Length='1000' Selected='true'><Take Media='a.avi'/>" +
                "<Effect PlugIn='Sony Sepia'/><Effect PlugIn='Sony Sepia' Preset='Default'/></Event>" +
                "<Event Start='1000' Length='1000' Selected='true'><Take Media='b.avi'/></Event></Track>" +
                "<Track><Event Start='0' Length='1000' Selected='true'><Take Media='a.avi'/></Event></Track></Project>", "a.avi", "b.avi");
            var fx = new global::Excalibur.VidEff.VidEff(vegas);
            // Only the Items collection of a new ListBox is used, as the list AEWizard reads.
            var list = new ListBox().Items;
            // Joins "Effect:Preset" for each effect on an event, in chain order; an effect without
            // a preset shows as "Effect:".
            System.Func<int, int, string> chain = (t, e) => string.Join(",", ((VideoEvent)vegas.Project.Tracks[t].Events[e]).Effects.Cast<Effect>().Select(x => x.PlugIn.Name + ":" + x.Preset));
            // "Effect:Preset" entries; a name shorter than 2 is skipped; only the same media as the first selected event with AESame
            list.AddRange(new object[] { "Sony Border:Bevel", "X:Y" });
            // Arguments are add, list, same media only, and track mode, in that order.
            fx.AEWizard(true, list, true, false);
            // Border is appended after the two existing effects on the first a.avi event, and is
            // also added to the a.avi event on track 1. The b.avi event gets nothing, and "X:Y"
            // adds nothing.
            Assert.Equal(new[] { "Sony Sepia:,Sony Sepia:Default,Sony Border:Bevel", "", "Sony Border:Bevel" }, new[] { chain(0, 0), chain(0, 1), chain(1, 0) });
            // removing takes the first effect of that name from every selected event
            list.Clear();
            list.AddRange(new object[] { "Sony Sepia", "Sony Border" });
            fx.AEWizard(false, list, false, false);
            // Only the preset-less first Sepia is removed, and Border is removed wherever it was.
            Assert.Equal(new[] { "Sony Sepia:Default", "", "" }, new[] { chain(0, 0), chain(0, 1), chain(1, 0) });
            // track mode: the selected video track's own chain; a one-character preset is not applied
            list.Clear();
            list.AddRange(new object[] { "Sony Sepia:Light Sepia", "Sony Gaussian Blur:H" });
            fx.AEWizard(true, list, false, true);
            // "H" is too short to be applied, so Gaussian Blur is added with no preset.
            Assert.Equal(new[] { "Sony Sepia:Light Sepia", "Sony Gaussian Blur:" }, vegas.Project.Tracks[0].Effects.Cast<Effect>().Select(x => x.PlugIn.Name + ":" + x.Preset));
            // Track 1 is not selected, so its own chain stays empty.
            Assert.Empty(vegas.Project.Tracks[1].Effects);
            // Track mode leaves the event chains as they were.
            Assert.Equal("Sony Sepia:Default", chain(0, 0));
        }
    }
}
