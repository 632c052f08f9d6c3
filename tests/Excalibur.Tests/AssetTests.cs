/*
 * Runs the Asset wizards and the shared Common name helpers on projects built from XML, checking
 * the files they write to disk and the project state they leave. Most tests build the same project
 * through Show and call a wizard once or more, each time into a fresh temp folder. They then
 * compare the sorted folder listing and read rendered files back through Media (length, video or
 * audio, template line) and stills through System.Drawing for their size. The first test runs its
 * wizard from a compiled user script through UserScript.Run, and the others call the class
 * directly. Times are compared as milliseconds rounded to 0.1, so frame-based values such as 1001
 * compare exactly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Sony.Vegas;
using Xunit;
using AssetTools = Excalibur.Asset.Asset;

namespace Excalibur.Tests
{
    public class AssetTests
    {
        /// <summary>
        /// Only names are kept, sorted ordinally, so the order the file system lists them in does
        /// not matter; ordinal order puts capitals first, which is why "a.avi" ends the first list,
        /// and '.' sorts before '0', so "Intro.avi" comes before "Intro0001.avi".
        /// </summary>
        static string[] Files(string dir) { return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray(); }
        /// <summary>
        /// Frame-based times give long fractions in ms, so rounding keeps comparisons exact: 30
        /// frames at 30000/1001 fps is 10,010,000 nanos, which reads as 1001.0.
        /// </summary>
        static double Ms(Timecode t) { return Math.Round(t.ToMilliseconds(), 1); }

        /// <summary>What a rendered file reads back as: length, whether it has video, and its template.</summary>
        static string Rendered(string file)
        {
            var m = new Media(file);
            // The tests expect the last line of a rendered file to be its template line, so a
            // result reads like "4000 video Template=PAL DV".
            return Ms(m.Length) + (m.HasVideo() ? " video " : " audio ") + File.ReadAllLines(file).Last();
        }

        /// <summary>
        /// Image.FromFile keeps the file open until the image is disposed, hence the using block.
        /// </summary>
        static Size Still(string file) { using (Image i = Image.FromFile(file)) return i.Size; }

        static Vegas Show(string media)
        {
            // Cursor at 2000 ms, one 10 s event, regions Intro (0–4 s) and Main (4–10 s), two
            // command markers both labelled Shot at 1 s and 5 s, and plain markers "Cut: One" at 1
            // s and an unlabelled one at 3 s; the wizard tests take their file names and counts
            // from these.
            return Harness.Open($@"<Project Cursor='2000'><Track><Event Start='0' Length='10000'><Take Media='{media}'/></Event></Track>
  <Region Position='0' Length='4000' Label='Intro'/><Region Position='4000' Length='6000' Label='Main'/>
  <CommandMarker Position='1000' Parameter='x' Label='Shot'/><CommandMarker Position='5000' Parameter='y' Label='Shot'/>
  <Marker Position='1000' Label='Cut: One'/><Marker Position='3000' Label=''/></Project>");
        }

        /// <summary>
        /// Put in front of a script body so that avi and wav name the renderers found by these
        /// names; each stays null if no renderer has that name.
        /// </summary>
        const string Renderers = "Renderer avi = null, wav = null;\n foreach (Renderer r in vegas.Renderers) { if (r.Name == \"Video for Windows\") avi = r; if (r.Name == \"Wave (Microsoft)\") wav = r; }\n ";

        [Fact]
        public void UserScriptACWizardRendersProjectAudioRegionsAndSnapshots()
        {
            string dir = Harness.TempDir() + "/";
            Vegas vegas = Show(Harness.Clip(dir, "a.avi", 720, 480, 10000));
            // The clip is made in the output folder here, so a.avi is among the files listed
            // below; the other tests make their clip in a separate folder.
            UserScript.Run(vegas, Renderers + "new Asset(vegas).ACWizard(avi, avi.Templates[0], 1, wav, wav.Templates[0], 1, avi, avi.Templates[1], 1, @\""
                + dir + "\", false, true, false, \"Full\", false, false);");
            // The number after each template switches its renderer group on: group one gives
            // Full.avi, group two Full.wav, group three one file per region; the two snapshots
            // come from the two command markers, and region and snapshot names carry a four-digit
            // counter followed by "project.xml".
            Assert.Equal(new[] { "Full.avi", "Full.wav", "Region0001project.xml.avi", "Region0002project.xml.avi", "SnapShot0001project.xml.jpg",
                "SnapShot0002project.xml.jpg", "a.avi" }, Files(dir));
            // Templates[0] of the video renderer reads back as NTSC DV and Templates[1] as PAL DV;
            // the full renders cover the whole 10 s event.
            Assert.Equal("10000 video Template=NTSC DV", Rendered(dir + "Full.avi"));
            Assert.Equal("10000 audio Template=44,100 Hz, 16 Bit, Stereo, PCM", Rendered(dir + "Full.wav"));
            // Each region file is as long as its region: Intro 0 to 4 s, Main 4 to 10 s.
            Assert.Equal("4000 video Template=PAL DV", Rendered(dir + "Region0001project.xml.avi"));
            Assert.Equal("6000 video Template=PAL DV", Rendered(dir + "Region0002project.xml.avi"));
            // The snapshot has the clip's own 720x480 size.
            Assert.Equal(new Size(720, 480), Still(dir + "SnapShot0002project.xml.jpg"));
            // The snapshot settings are put back.
            Assert.Equal(VideoFieldOrder.LowerFieldFirst, vegas.Project.Video.FieldOrder);
            Assert.Equal(VideoRenderQuality.Preview, vegas.Project.Preview.RenderQuality);
        }

        [Fact]
        public void ACWizardNamesRegionsAndSnapshotsByLabelWithOrWithoutNumbers()
        {
            string dir = Harness.TempDir() + "/";
            // The clip is made in another temp folder, so dir holds only what the wizard writes.
            Vegas vegas = Show(Harness.Clip(Harness.TempDir(), "a.avi", 720, 480, 10000));
            Renderer avi = vegas.Renderers[0];
            var asset = new AssetTools(vegas);
            // Render counts of 0 switch off the full video and audio renders, so only regions and
            // snapshots are written; the first flag after the folder names them by label, and the
            // third adds the counter (regions and Shot markers each counted from 0001).
            asset.ACWizard(avi, avi.Templates[0], 0, avi, avi.Templates[0], 0, avi, avi.Templates[1], 1, dir, true, true, true, "Full", false, false);
            Assert.Equal(new[] { "Intro0001.avi", "Main0002.avi", "Shot0001.jpg", "Shot0002.jpg" }, Files(dir));
            // Without numbers the two "Shot" markers write the same file; a render file already there is replaced.
            File.WriteAllText(dir + "Main.avi", "old");
            // The same call with the counter off and the region template set to Templates[0]; the
            // numbered files from the first call stay beside the new ones.
            asset.ACWizard(avi, avi.Templates[0], 0, avi, avi.Templates[0], 0, avi, avi.Templates[0], 1, dir, true, true, false, "Full", false, false);
            Assert.Equal(new[] { "Intro.avi", "Intro0001.avi", "Main.avi", "Main0002.avi", "Shot.jpg", "Shot0001.jpg", "Shot0002.jpg" }, Files(dir));
            // NTSC DV and 6000 ms show that Main.avi was rendered again over the "old" text file.
            Assert.Equal("6000 video Template=NTSC DV", Rendered(dir + "Main.avi"));
        }

        [Fact]
        public void StoryBoardWizardSavesStillsAtTheCursorMarkersRegionsOrIntervals()
        {
            string dir = Harness.TempDir() + "/";
            Vegas vegas = Show(Harness.Clip(Harness.TempDir(), "a.avi", 720, 480, 5000));
            Renderer avi = vegas.Renderers[0];
            var asset = new AssetTools(vegas);
            // Cursor 2000 ms is 60 frames, printed "00:00:02:00", so the expected still is
            // "still-00-00-02-00.jpg".
            string tc = vegas.Cursor.ToString().Replace(':', '-');
            // Markers and regions off and this mode: one still at the cursor, named by the base
            // name and the cursor timecode; the 0 after the folder gives .jpg, and the 1 in the
            // next call gives .png.
            asset.StoryBoardWizard(avi, avi.Templates[0], avi.Templates[1], 0, false, false, "00:00:01:00", "still", "00:00:01:00", dir, 0, false, true, false, true);
            Assert.Equal(new[] { "still-" + tc + ".jpg" }, Files(dir));
            // The still is also added to the media pool's root bin, exactly once.
            Assert.Single(vegas.Project.MediaPool.RootMediaBin.Items, m => m.FilePath == dir + "still-" + tc + ".jpg");
            Assert.Equal(VideoRenderQuality.Preview, vegas.Project.Preview.RenderQuality);
            // The cursor ends where the project put it, 2000 ms.
            Assert.Equal(2000, Ms(vegas.Cursor));

            // Markers then regions share one counter; a label is cleaned and used, an empty one takes the base name.
            dir = Harness.TempDir() + "/";
            // "Cut: One" becomes "Cut- One" by the CkFilename rules tested below; the unlabelled
            // marker at 3 s is the second marker, so with the counter starting at 0000 it gets
            // sb0001.
            asset.StoryBoardWizard(avi, avi.Templates[0], avi.Templates[1], 1, true, true, "00:00:01:00", "sb", "00:00:01:00", dir, 1, true, false, false, false);
            Assert.Equal(new[] { "Cut- One.png", "Intro.png", "Main.png", "sb0001.png" }, Files(dir));
            Assert.Equal(new Size(720, 480), Still(dir + "Intro.png"));

            // Neither: one still every SBFreq from zero up to the project end (10 s here: 0, 4, 8 s).
            dir = Harness.TempDir() + "/";
            // Interval names count from 0000, not from 0001 as the label counters do.
            asset.StoryBoardWizard(avi, avi.Templates[0], avi.Templates[1], 1, false, false, "00:00:04:00", "int", "00:00:01:00", dir, 0, true, false, true, false);
            Assert.Equal(new[] { "int0000.jpg", "int0001.jpg", "int0002.jpg" }, Files(dir));
        }

        [Fact]
        public void StoryBoardWizardRendersClipsWithTheNtscOrPalTemplate()
        {
            string dir = Harness.TempDir() + "/";
            Vegas vegas = Show(Harness.Clip(Harness.TempDir(), "a.avi", 720, 480, 5000));
            Renderer avi = vegas.Renderers[0];
            var asset = new AssetTools(vegas);
            // The 3 renders clips instead of stills, with avi.Templates[1] (PAL DV); only regions
            // are on, and in this mode names carry the region's start timecode instead of its
            // label.
            asset.StoryBoardWizard(avi, avi.Templates[0], avi.Templates[1], 3, false, true, "00:00:01:00", "clip", "00:00:01:00", dir, 0, false, true, false, true);
            // Timecode(0) prints "00:00:00:00" and Timecode(4000) prints "00:00:04:00" (120 frames
            // at a nominal 30 per second), the starts of Intro and Main.
            string intro = "clip-" + new Timecode(0).ToString().Replace(':', '-') + ".avi";
            Assert.Equal(new[] { intro, "clip-" + new Timecode(4000).ToString().Replace(':', '-') + ".avi" }, Files(dir));
            // The clip lasts for the third timecode argument, 30 frames = 1001 ms, not for the
            // whole region.
            Assert.Equal("1001 video Template=PAL DV", Rendered(dir + intro));
            // Both rendered clips are added to the media pool.
            Assert.Equal(2, vegas.Project.MediaPool.RootMediaBin.Items.Count);

            dir = Harness.TempDir() + "/";
            // Neither markers nor regions: a clip every 4 s from zero (0, 4, 8 s), each 60 frames
            // = 2002 ms long, rendered with NTSC DV because of the 2.
            asset.StoryBoardWizard(avi, avi.Templates[0], avi.Templates[1], 2, false, false, "00:00:04:00", "clip", "00:00:02:00", dir, 0, false, false, false, false);
            Assert.Equal(new[] { "clip0000.avi", "clip0001.avi", "clip0002.avi" }, Files(dir));
            Assert.Equal("2002 video Template=NTSC DV", Rendered(dir + "clip0002.avi"));
        }

        /// <summary>
        /// Writes a file in the text layout the rendered files in these tests have, with Length in
        /// 100 ns units (ms × 10000) and Audio=1, so it serves as an audio file of that length.
        /// </summary>
        static string Audio(string dir, string name, double ms)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "Sony.Vegas stand-in render\nLength=" + (long)(ms * 10000) + "\nAudio=1\n");
            return path;
        }

        [Fact]
        public void RIImportPlacesEachFileAfterTheLastWithItsAudioAndAdjustsHeight()
        {
            string dir = Harness.TempDir();
            string wide = Harness.Clip(dir, "wide.avi", 1920, 1080, 3000), a = Harness.Clip(dir, "a.avi", 720, 480, 2000);
            // Beside each clip is a .WAV with the same base name, the RenameFile rule tested at
            // the end.
            Audio(dir, "wide.WAV", 3000);
            Audio(dir, "a.WAV", 2000);
            // Track V holds one selected 500 ms event at 0, and the cursor at 1 s is where the
            // first import goes.
            Vegas vegas = Harness.Open($"<Project Cursor='1000'><Track Name='V'><Event Start='0' Length='500' Selected='true'><Take Media='{a}'/></Event></Track></Project>");
            // missing.avi does not exist and is skipped without leaving a gap.
            new AssetTools(vegas).RIImport(true, false, true, new[] { wide, Path.Combine(dir, "missing.avi"), a });
            TrackEvent[] v = UserScript.Events(vegas, 0), aud = UserScript.Events(vegas, 1);
            Assert.Equal("A1", vegas.Project.Tracks[1].Name);
            // wide.avi (3 s) goes in at the cursor, 1000 ms, and a.avi follows at its end, 4000
            // ms.
            Assert.Equal(new[] { 0, 1000, 4000.0 }, v.Select(e => Ms(e.Start)));
            // An audio track A1 is added, and each WAV starts with its video.
            Assert.Equal(new[] { 1000, 4000.0 }, aud.Select(e => Ms(e.Start)));
            Assert.Equal(new[] { Path.Combine(dir, "wide.WAV"), Path.Combine(dir, "a.WAV") }, aud.Select(e => e.ActiveTake.MediaPath));
            // The event selected before is deselected, and the imported ones are left selected.
            Assert.Equal(new[] { false, true, true }, v.Select(e => e.Selected));
            // Matched to the output aspect, then moved up by one.
            Assert.Equal(new[] { 1620.0, 1080, 960, 539 }, UserScript.Box(((VideoEvent)v[1]).VideoMotion.Keyframes[0]));
            // The event that was already there keeps its keyframes at the top edge.
            Assert.Empty(((VideoEvent)v[0]).VideoMotion.Keyframes.Where(k => k.TopLeft.Y != 0));
        }

        [Fact]
        public void RIImportWithFourAudioFilesFillsTracksA1ToA4()
        {
            string dir = Harness.TempDir();
            string clip = Harness.Clip(dir, "cam.avi", 720, 480, 3000);
            // cam.A1.WAV to cam.A4.WAV, numbered audio files beside the clip.
            for (int i = 1; i <= 4; i++) Audio(dir, "cam.A" + i + ".WAV", 3000);
            Vegas vegas = Harness.Open("<Project/>");
            // Starting from an empty project, the import makes the V track and one A track for
            // each numbered WAV.
            new AssetTools(vegas).RIImport(false, true, false, new[] { clip });
            Assert.Equal(new[] { "V", "A1", "A2", "A3", "A4" }, vegas.Project.Tracks.Cast<Track>().Select(t => t.Name));
            // Track 3 is A3 and holds cam.A3.WAV only.
            Assert.Equal(Path.Combine(dir, "cam.A3.WAV"), UserScript.Events(vegas, 3).Single().ActiveTake.MediaPath);
        }

        [Theory]
        [InlineData("A&B: 50%", "A7B- 505")]
        [InlineData("!@#$%^&*x", "12345678x")]
        [InlineData("a/b\\c|d?e;f", "a-b-c-d-e-f")]
        [InlineData("", "")]
        public void CkFilenameReplacesCharactersNotAllowedInFileNames(string name, string expected)
        {
            // ! @ # $ % ^ & * become 1 to 8 in that order; ':', '/', '\', '|', '?' and ';' become
            // '-'; other characters, spaces included, stay; an empty name stays empty.
            Assert.Equal(expected, new AssetTools(new Vegas()).CkFilename(name));
        }

        [Fact]
        public void CommonNameRulesUsedForRenderAndImportFiles()
        {
            var c = new Common(new Vegas());
            // Pads to four digits and leaves longer numbers whole.
            Assert.Equal(new[] { "0007", "12345" }, new[] { c.LeadingZero(7), c.LeadingZero(12345) });
            // The extension is swapped for .WAV; a suffix goes before it after a dot.
            Assert.Equal(new[] { "/m/cam.WAV", "/m/cam.A2.WAV" }, new[] { c.RenameFile("/m/cam.avi", ""), c.RenameFile("/m/cam.avi", "A2") });
            // The expected exceptions are pinned here: ArgumentOutOfRangeException for a name with
            // no extension, and NullReferenceException for CkFilename on null.
            Assert.Throws<ArgumentOutOfRangeException>(() => c.RenameFile("ab", ""));
            Assert.Throws<NullReferenceException>(() => new AssetTools(new Vegas()).CkFilename(null));
        }
    }
}
