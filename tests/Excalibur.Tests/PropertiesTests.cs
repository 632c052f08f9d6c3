/*
 * Tests for the event properties feature: each opens a harness project, works the properties
 * window or calls the Properties class directly, then reads the timeline events back. The first
 * test applies video settings from the window. The second saves audio options as defaults, then
 * runs the audio script. The others check list indices and playback rate handling. Saved defaults
 * persist across tests, so a test that saves them restores them before it ends.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Sony.Vegas;
using Xunit;
using PropertiesForm = global::Excalibur.Properties.PropertiesForm;

namespace Excalibur.Tests
{
    public class PropertiesTests
    {
        // Two video events (the first selected) playing one clip, and two audio events (the second selected).
        const string Project = "<Project>" +
            "<Track><Event Start='0' Length='4000' Selected='true'><Take Media='a.avi' Offset='1000'/></Event>" +
            "<Event Start='4000' Length='2000'><Take Media='b.avi'/></Event></Track>" +
            "<Track Type='Audio'><Event Start='0' Length='3000'><Take Media='a.wav'/></Event>" +
            "<Event Start='3000' Length='3000' Selected='true' Mute='true'><Take Media='a.wav'/></Event></Track></Project>";

        /// <summary>
        /// Tracks[0] is the video track and Tracks[1] the audio track, following the order in
        /// Project; the casts fail if that order changes.
        /// </summary>
        static VideoEvent Video(Vegas vegas, int i) { return (VideoEvent)vegas.Project.Tracks[0].Events[i]; }
        static AudioEvent Audio(Vegas vegas, int i) { return (AudioEvent)vegas.Project.Tracks[1].Events[i]; }

        [Fact]
        public void VideoPropertiesFromTheWindowSetTheChosenPropertiesOnSelectedVideoEvents()
        {
            // The media files named here are the ones the Project takes refer to.
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            Harness.InWindow<PropertiesForm>(vegas, p => {
                // Each checkbox turns on one property, and its paired control supplies the value;
                // a property whose box stays unchecked is expected to keep its value.
                Harness.Find<CheckBox>(p, "chkVMute").Checked = true;
                Harness.Find<CheckBox>(p, "chkVLock").Checked = true;
                Harness.Find<CheckBox>(p, "chkVLoop").Checked = false;
                Harness.Find<CheckBox>(p, "chkVAspect").Checked = false;
                Harness.Find<CheckBox>(p, "chkPBRate").Checked = true;
                Harness.Find<NumericUpDown>(p, "numVpbRate").Value = 2;
                Harness.Find<CheckBox>(p, "chkUSRate").Checked = true;
                Harness.Find<NumericUpDown>(p, "numVUnderSample").Value = 0.5m;
                Harness.Find<CheckBox>(p, "chkAlpha").Checked = true;
                Harness.Find<ComboBox>(p, "cmbAlpha").SelectedItem = "Straight";
                Harness.Find<CheckBox>(p, "chkVResample").Checked = true;
                Harness.Find<ComboBox>(p, "cmbResample").SelectedItem = "Disable Resample";
                Harness.Find<CheckBox>(p, "chkFieldOrder").Checked = true;
                Harness.Find<ComboBox>(p, "cmbFieldOrder").SelectedItem = "Lower Field First";
                Harness.Find<CheckBox>(p, "chkPA").Checked = true;
                Harness.Find<ComboBox>(p, "cmbPixelAspect").SelectedItem = "1.2121";
                // Only this click applies the settings; changing the controls alone leaves the
                // events as they are.
                Harness.Click(p, "btnVideo");
            });
            VideoEvent v = Video(vegas, 0), other = Video(vegas, 1);
            // The values are Mute, Locked, Loop, MaintainAspectRatio and ReduceInterlace, in that
            // order; Loop and MaintainAspectRatio start true and are turned off.
            Assert.Equal(new[] { true, true, false, false, true }, new[] { v.Mute, v.Locked, v.Loop, v.MaintainAspectRatio, v.ReduceInterlace });
            Assert.Equal(2, v.PlaybackRate);
            // Rate 2 halves the 4000 ms event to 2000 ms and the 1000 ms take offset to 500 ms, so
            // the same media is covered.
            Assert.Equal(2000, v.Length.ToMilliseconds(), 3);
            Assert.Equal(500, v.ActiveTake.Offset.ToMilliseconds(), 3);
            Assert.Equal(0.5, v.UnderSampleRate);
            Assert.Equal(VideoResampleMode.Disable, v.ResampleMode);
            // Alpha, field order and pixel aspect are stored on the take's media stream, not on
            // the event.
            VideoStream s = (VideoStream)v.ActiveTake.MediaStream;
            Assert.Equal(VideoAlphaType.Straight, s.AlphaChannel);
            Assert.Equal(VideoFieldOrder.LowerFieldFirst, s.FieldOrder);
            Assert.Equal(1.2121, s.PixelAspectRatio);
            // the unselected event and the audio events are untouched
            Assert.True(!other.Mute && !other.Locked && other.Loop && other.MaintainAspectRatio && other.PlaybackRate == 1);
            // The unselected event plays b.avi, so its stream is separate and keeps alpha
            // Undefined.
            Assert.Equal(VideoAlphaType.Undefined, ((VideoStream)other.ActiveTake.MediaStream).AlphaChannel);
            Assert.False(Audio(vegas, 0).Locked);
        }

        [Fact]
        public void AudioPropertiesScriptAppliesTheSavedAudioOptionsToSelectedAudioEvents()
        {
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            // the options the user saved from the window (and only saved: no event changes then)
            Harness.InWindow<PropertiesForm>(vegas, p => {
                Harness.Find<CheckBox>(p, "chkAMute").Checked = false;
                Harness.Find<CheckBox>(p, "chkALock").Checked = true;
                Harness.Find<CheckBox>(p, "chkALoop").Checked = false;
                Harness.Find<CheckBox>(p, "chkAInvert").Checked = true;
                Harness.Find<CheckBox>(p, "chkANormal").Checked = true;
            }, saveDefaults: true);
            // Saving from the window alone leaves the selected audio event muted and unlocked.
            Assert.True(Audio(vegas, 1).Mute && !Audio(vegas, 1).Locked);
            // The script reads the saved options, not the window, and applies them to the selected
            // audio event only.
            Harness.Run(vegas, "Ind/Properties/AudioProperties.js");
            AudioEvent a = Audio(vegas, 1), other = Audio(vegas, 0);
            // Mute is cleared because the saved chkAMute was unchecked, even though the event
            // started muted.
            Assert.True(!a.Mute && a.Locked && !a.Loop && a.InvertPhase && a.Normalize);
            Assert.True(!other.Locked && other.Loop && !other.InvertPhase && !other.Normalize);
            Assert.False(Video(vegas, 0).Locked);
            // back to the defaults for the other tests
            Harness.InWindow<PropertiesForm>(vegas, p => {
                Harness.Find<CheckBox>(p, "chkALock").Checked = false;
                Harness.Find<CheckBox>(p, "chkALoop").Checked = true;
                Harness.Find<CheckBox>(p, "chkAInvert").Checked = false;
                Harness.Find<CheckBox>(p, "chkANormal").Checked = false;
            }, saveDefaults: true);
        }

        [Theory]
        [InlineData(0, VideoAlphaType.None, VideoFieldOrder.LowerFieldFirst, VideoResampleMode.Smart)]
        [InlineData(1, VideoAlphaType.Straight, VideoFieldOrder.UpperFieldFirst, VideoResampleMode.Force)]
        [InlineData(2, VideoAlphaType.Premultiplied, VideoFieldOrder.ProgressiveScan, VideoResampleMode.Disable)]
        [InlineData(3, VideoAlphaType.Undefined, VideoFieldOrder.Unspecified, VideoResampleMode.Smart)]
        public void VideoListIndicesGiveTheTypesTheWindowListsShow(int index, VideoAlphaType alpha, VideoFieldOrder order, VideoResampleMode resample)
        {
            Vegas vegas = Harness.Open(Project, "a.avi", "b.avi");
            // The window is bypassed; the same index selects the alpha, field order and resample
            // lists at once, and the rows give the type each position maps to.
            new global::Excalibur.Properties.Properties(vegas).SetVideo(false, false, true, true, true, false, "1", false, "1",
                true, index, true, index, true, index, false, "1.0000");
            VideoStream s = (VideoStream)Video(vegas, 0).ActiveTake.MediaStream;
            Assert.Equal(new object[] { alpha, order, resample }, new object[] { s.AlphaChannel, s.FieldOrder, Video(vegas, 0).ResampleMode });
        }

        [Fact]
        public void PlaybackRateIsSetFromRateOneAndABadNumberChangesNothing()
        {
            // Only the selected video event matches this pattern, because the selected audio
            // event's tag goes on with Mute before closing, so the video event alone starts at
            // rate 2.
            Vegas vegas = Harness.Open(Project.Replace("Selected='true'>", "Selected='true' PlaybackRate='2'>"), "a.avi", "b.avi");
            var props = new global::Excalibur.Properties.Properties(vegas);
            // any of the three numbers unparsable (the pixel aspect even when not set): nothing changes
            foreach (string[] bad in new[] { new[] { "x", "1", "1" }, new[] { "1", "x", "1" }, new[] { "1", "1", "x" } })
                Assert.Throws<FormatException>(() => props.SetVideo(true, true, true, true, true, true, bad[0], true, bad[1], false, 0, false, 0, false, 0, false, bad[2]));
            // Mute stays false, so the strings are parsed before any event is changed.
            Assert.False(Video(vegas, 0).Mute);
            // rate 2 -> 4: back to rate 1 (8 s, offset 2 s), then divided by 4
            props.SetVideo(false, false, true, true, true, true, "4", false, "1", false, 0, false, 0, false, 0, false, "1");
            VideoEvent v = Video(vegas, 0);
            Assert.Equal(new[] { 4.0, 2000, 500 }, new[] { v.PlaybackRate, v.Length.ToMilliseconds(), v.ActiveTake.Offset.ToMilliseconds() });
        }
    }
}
