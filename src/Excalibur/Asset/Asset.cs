/*
 * Produces batch output from a Vegas project: full-project and per-region renders plus
 * command-marker snapshots (ACWizard), storyboard stills or short AVI clips taken at markers,
 * regions or fixed intervals (StoryBoardWizard), and an end-to-end import of a file list with
 * optional companion audio (RIImport). Each of the three wizard methods builds a Common helper
 * around the shared Vegas handle and hands it rendering, numbering, renaming and file adding.
 * Output names are built from a directory string, a label or base name, an optional counter or
 * timecode, and an extension. The storyboard names pass through CkFilename first. Snapshot paths
 * force best, full-size, progressive preview settings and put the saved values back afterwards.
 */
using System;
using Excalibur;
using Sony.Vegas;
using Excalibur.EventTools;

namespace Excalibur.Asset
{
    public class Asset
    {
        #region Render Tools
        /// <summary>
        /// Host handle set once by the constructor. Every Common and EventTools helper in this
        /// class is built from it, so all work targets the same open project.
        /// </summary>
        Vegas Vegas;
        public Asset(Vegas vegas)
        {
            Vegas = vegas;
        }

        /// <summary>
        /// Runs up to four independent passes in a fixed order: full video, full audio, one render
        /// per region, then one JPEG per command marker. A render pass runs only when its count
        /// (FVR, FAR, RR) is above zero, and the snapshot pass runs only when ACSnapshot is set.
        /// ACRendDir is joined to the name with no separator, so it must already end with one. Each
        /// renderer's FileExtension must be at least five characters long, or Substring(1, 4)
        /// throws. For an extension string such as "*.avi", that call yields ".avi".
        /// </summary>
        public void ACWizard(Renderer FullVRenderer, RenderTemplate FullVTemplate, int FVR,
            Renderer FullARenderer, RenderTemplate FullATemplate, int FAR,
            Renderer RegionRenderer, RenderTemplate RegionTemplate, int RR,
            string ACRendDir, bool ACRegLabel, bool ACSnapshot, bool SeqNum,
            string FullName, bool IncMarkers,bool SetStretch)
        {
            Common Common = new Common(Vegas);
            string RFName = "";
            string _diskname = ACRendDir;

            if (FVR > 0) {
                // The full-project passes always start at zero and last for Vegas.Project.Length,
                // so each covers the whole timeline. Video and audio get separate names only if
                // their extensions differ.
                RFName = _diskname + FullName + FullVRenderer.FileExtension.Substring(1, 4);
                Common.DoRender(RFName, FullVRenderer, FullVTemplate, new Timecode("00:00:00:00"), Vegas.Project.Length, IncMarkers, SetStretch);
            }
            if (FAR > 0) {
                RFName = _diskname + FullName + FullARenderer.FileExtension.Substring(1, 4);
                Common.DoRender(RFName, FullARenderer, FullATemplate, new Timecode("00:00:00:00"), Vegas.Project.Length, IncMarkers, SetStretch);
            }

            if (RR > 0) {
                // REGNUM starts at 1 and advances once per region, whichever naming branch is
                // taken. The storyboard counters start at 0.
                int REGNUM = 1;
                foreach (Region RGN in Vegas.Project.Regions) {
                    Timecode START = RGN.Position;
                    Timecode LENGTH = RGN.Length;
                    // With ACRegLabel on and SeqNum off, the name is only the label. Two regions
                    // that share a label therefore get the same path.
                    if (ACRegLabel) {
                        if (SeqNum) {
                            RFName = _diskname + RGN.Label + Common.LeadingZero(REGNUM) + RegionRenderer.FileExtension.Substring(1, 4);
                        }
                        else {
                            RFName = _diskname + RGN.Label + RegionRenderer.FileExtension.Substring(1, 4);
                        }
                    }
                    else {
                        // Without labels, the name is "Region", the padded number, and the
                        // project's file name including its own extension, followed by the render
                        // extension. For region 3 of "Show.veg", that gives "Region" +
                        // LeadingZero(3) + "Show.veg" + extension.
                        RFName = _diskname + "Region" + Common.LeadingZero(REGNUM) + System.IO.Path.GetFileName(Vegas.Project.FilePath) + RegionRenderer.FileExtension.Substring(1, 4);
                    }
                    Common.DoRender(RFName, RegionRenderer, RegionTemplate, START, LENGTH,IncMarkers,SetStretch);
                    REGNUM++;
                }
            }

            if (ACSnapshot) {
                // Snapshots follow the preview settings, so the current four values are saved here
                // and forced below. They are written back after the marker loop.
                VideoRenderQuality VSAVEQUALITY = Vegas.Project.Preview.RenderQuality;
                Boolean VSAVEHIGH = Vegas.Project.Preview.FullSize;
                VideoFieldOrder VSAVEFIELD = Vegas.Project.Video.FieldOrder;
                VideoDeinterlaceMethod VSAVEINTERLACE = Vegas.Project.Video.DeinterlaceMethod;

                Vegas.Project.Preview.RenderQuality = VideoRenderQuality.Best;
                Vegas.Project.Preview.FullSize = true;
                Vegas.Project.Video.FieldOrder = VideoFieldOrder.ProgressiveScan;
                Vegas.Project.Video.DeinterlaceMethod = VideoDeinterlaceMethod.InterpolateFields;

                // Only command markers are captured here, not ordinary markers. They are numbered
                // from 1 in the same way as regions.
                int CMKRNUM = 1;
                foreach (CommandMarker BSMRK in Vegas.Project.CommandMarkers) {
                    Timecode ACPOSITION = BSMRK.Position;
                    if (ACRegLabel) {
                        if (SeqNum) {
                            RFName = _diskname + BSMRK.Label + Common.LeadingZero(CMKRNUM) + ".jpg";
                        }
                        else {
                            RFName = _diskname + BSMRK.Label + ".jpg";
                        }
                    }
                    else {
                        RFName = _diskname + "SnapShot" + Common.LeadingZero(CMKRNUM) + System.IO.Path.GetFileName(Vegas.Project.FilePath) + ".jpg";
                    }
                    // A status other than Complete only skips the UI refresh. The loop and the
                    // counter still move on to the next marker.
                    if (Vegas.SaveSnapshot(RFName, ImageFileFormat.JPEG, ACPOSITION) == RenderStatus.Complete) {
                        Vegas.UpdateUI();
                    }
                    CMKRNUM++;
                }
                Vegas.Project.Preview.RenderQuality = VSAVEQUALITY;
                Vegas.Project.Preview.FullSize = VSAVEHIGH;
                Vegas.Project.Video.FieldOrder = VSAVEFIELD;
                Vegas.Project.Video.DeinterlaceMethod = VSAVEINTERLACE;
            }
        }

        /// <summary>
        /// SBType picks the mode: 0 saves one still at the cursor, 1 saves stills at markers,
        /// regions or fixed steps, and 2 or 3 render AVI clips with the NTSC or PAL template. Any
        /// other value only saves and restores values. SSType 0 writes JPEG, and any other value
        /// writes PNG. When MSMP is set, each produced file is added to the root media bin. SBLen
        /// and SBFreq are timecode strings parsed with new Timecode.
        /// </summary>
        public void StoryBoardWizard(Renderer AVIRenderer, RenderTemplate NTSCTemplate, RenderTemplate PALTemplate,
            Int32 SBType, bool SBMarker, bool SBRegion, string SBFreq,
            string SBBaseFile, string SBLen, string SBDir,
            Int32 SSType, bool MName, bool AddTimecode, bool SeqNum,
            bool MSMP) {
            Common Common = new Common(Vegas);
            string SBTargetFilename="";
            int SBCounter = 0;
            RenderTemplate SBTemplate=null;

            // This is the length of every AVI clip, parsed once. It is unused in the still modes.
            Timecode AVILENGTH = new Timecode(SBLen);
            Renderer SBrend = AVIRenderer;
            VideoRenderQuality VSAVEQUALITY = Vegas.Project.Preview.RenderQuality;
            Boolean VSAVEHIGH = Vegas.Project.Preview.FullSize;
            VideoFieldOrder VSAVEFIELD = Vegas.Project.Video.FieldOrder;
            VideoDeinterlaceMethod VSAVEINTERLACE = Vegas.Project.Video.DeinterlaceMethod;
        
            // The cursor is saved along with the preview settings. It is written back only in
            // modes 0 and 1, together with those settings.
            Timecode VSAVECURSOR = Vegas.Cursor;
            // Imported stills and clips go straight into the root bin, not into a sub-bin.
            MediaBin SBIMportbin = Vegas.Project.MediaPool.RootMediaBin;

            //change quality of rendered video
            if (SBType < 2) {
                // Only the still modes change these settings. The AVI modes leave the preview
                // settings as the user had them.
                Vegas.Project.Preview.RenderQuality = VideoRenderQuality.Best;
                Vegas.Project.Preview.FullSize = true;
                Vegas.Project.Video.FieldOrder = VideoFieldOrder.ProgressiveScan;
                Vegas.Project.Video.DeinterlaceMethod = VideoDeinterlaceMethod.InterpolateFields;
            }
           
            // The directory is joined with no separator, so SBDir must end with one.
            string _diskname = SBDir;

            //selected time jpegs
            if (SBType == 0) {
                SBTargetFilename = SBBaseFile;
                if (AddTimecode) {
                    // Any ':' in the cursor's timecode text becomes '-' in the CkFilename call
                    // below.
                    SBTargetFilename = SBTargetFilename + "-" + Vegas.Cursor.ToString();
                }
                // Only the name part is cleaned. The directory is prepended afterwards, so its
                // drive colon and backslashes survive.
                SBTargetFilename = _diskname + CkFilename(SBTargetFilename);
                if (SSType == 0) {
                    SBTargetFilename = SBTargetFilename + ".jpg";
                    if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.JPEG, Vegas.Cursor) == RenderStatus.Complete) {
                        Vegas.UpdateUI();
                        if (MSMP) {
                            Media _mi = new Media(SBTargetFilename);
                            SBIMportbin.Add(_mi);
                        }
                    }
                }
                else {
                    SBTargetFilename = SBTargetFilename + ".png";
                    if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.PNG, Vegas.Cursor) == RenderStatus.Complete) {
                        Vegas.UpdateUI();
                        if (MSMP) {
                            Media _mi = new Media(SBTargetFilename);
                            SBIMportbin.Add(_mi);
                        }
                    }
                }
            }

            #region JPegs
            //create jpegs
            if (SBType == 1) {
                // One counter runs across markers and then regions. With three markers, the first
                // region gets LeadingZero(3), so region names never reuse marker numbers.
                SBCounter = 0;
                if (SBMarker) { //markers JPegs
                    foreach (Marker CURRENTMARKER in Vegas.Project.Markers) { //markers
                        Timecode TARGETTIME = CURRENTMARKER.Position;
                        //check if make marker JPegs
                        if (MName && CURRENTMARKER.Label.Length > 0) {
                            SBTargetFilename = CURRENTMARKER.Label;
                        }
                        else {
                            SBTargetFilename = SBBaseFile;
                        }
                        if (AddTimecode) {
                            SBTargetFilename = SBTargetFilename + "-" + TARGETTIME.ToString();
                        }
                        else {
                            // The counter is appended when the base name is in use, since that
                            // name repeats for every marker, or when SeqNum asks for it. Example:
                            // MName on, label "Intro", SeqNum off gives "Intro". An empty label
                            // gives SBBaseFile + LeadingZero(n). With AddTimecode set, the
                            // timecode tells names apart instead.
                            if (!(MName && (CURRENTMARKER.Label.Length > 0)) || SeqNum) {
                                SBTargetFilename = SBTargetFilename + Common.LeadingZero(SBCounter);
                            }
                        }
                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename);
                        if (SSType == 0) {
                            SBTargetFilename = SBTargetFilename + ".jpg";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.JPEG, TARGETTIME) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }
                        }
                        else {
                            SBTargetFilename = SBTargetFilename + ".png";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.PNG, TARGETTIME) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }

                        }
                        // The counter advances even when the save did not complete, so the
                        // numbering follows marker order, not success.
                        SBCounter++;
                    }
                }
                // Names are built exactly as in the marker loop above. Only the positions come
                // from regions, and each still is taken at the region's start.
                if (SBRegion) { //regions
                    foreach (Region CURRENTREGION in Vegas.Project.Regions) {
                        Timecode TARGETTIME = CURRENTREGION.Position;
                        //check if make region JPegs
                        if (MName && CURRENTREGION.Label.Length > 0) {
                            SBTargetFilename = CURRENTREGION.Label;
                        }
                        else {
                            SBTargetFilename = SBBaseFile;
                        }
                        if (AddTimecode) {
                            SBTargetFilename = SBTargetFilename + "-" + TARGETTIME.ToString();
                        }
                        else {
                            if (!(MName && (CURRENTREGION.Label.Length > 0)) || SeqNum) {
                                SBTargetFilename = SBTargetFilename + Common.LeadingZero(SBCounter);
                            }
                        }
                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename);
                        if (SSType == 0) {
                            SBTargetFilename = SBTargetFilename + ".jpg";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.JPEG, TARGETTIME) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }
                        }
                        else {
                            SBTargetFilename = SBTargetFilename + ".png";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.PNG, TARGETTIME) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }
                        }
                        SBCounter++;
                    }
                }
                // Without markers or regions, the stills step from zero by SBFreq while the
                // position is below the project length. With a length of 10 seconds and a step of
                // 2 seconds, that gives stills at 0, 2, 4, 6 and 8 seconds, numbered 0 to 4.
                // SBFreq must parse to a positive length, because i only grows by it.
                if (!SBMarker && !SBRegion) { //neither chosen
                    Timecode i = new Timecode("00:00:00:00");
                    while (i < Vegas.Project.Length) {
                        if (AddTimecode) {
                            SBTargetFilename = SBBaseFile + "-" + i.ToString();
                        }
                        else {
                            SBTargetFilename = SBBaseFile + Common.LeadingZero(SBCounter);
                        }
                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename);

                        if (SSType == 0) {
                            SBTargetFilename = SBTargetFilename + ".jpg";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.JPEG, i) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }
                        }
                        else {
                            SBTargetFilename = SBTargetFilename + ".png";
                            if (Vegas.SaveSnapshot(SBTargetFilename, ImageFileFormat.PNG, i) == RenderStatus.Complete) {
                                Vegas.UpdateUI();
                                if (MSMP) {
                                    Media _mi = new Media(SBTargetFilename);
                                    SBIMportbin.Add(_mi);
                                }
                            }
                        }
                        // SBFreq is re-parsed on every step. A string Timecode cannot read fails
                        // here on the first step, after one still has been saved.
                        i += new Timecode(SBFreq);
                        SBCounter++;
                    }
                }
            }
            #endregion

            #region AVIList
            //create avilist
            if ((SBType == 2) | (SBType == 3)) {
                // NTSCTemplate is used for type 2 and PALTemplate for type 3. The same AVIRenderer
                // serves both.
                SBTemplate = NTSCTemplate;
                if (SBType == 3) {
                    SBTemplate = PALTemplate;
                }
                // Numbering and naming follow the still modes, but ".avi" is added after
                // CkFilename, and each clip is rendered for AVILENGTH from its position.
                SBCounter = 0;
                if (SBMarker) { // markers
                    foreach (Marker CURRENTMARKER in Vegas.Project.Markers) {
                        Timecode TARGETTIME = CURRENTMARKER.Position;
                        if (MName && CURRENTMARKER.Label.Length > 0) {
                            SBTargetFilename = CURRENTMARKER.Label;
                        }
                        else {
                            SBTargetFilename = SBBaseFile;
                        }
                        if (AddTimecode) {
                            SBTargetFilename = SBTargetFilename + "-" + TARGETTIME.ToString();
                        }
                        else {
                            if (!(MName && (CURRENTMARKER.Label.Length > 0)) || SeqNum) {
                                SBTargetFilename = SBTargetFilename + Common.LeadingZero(SBCounter);
                            }
                        }
                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename) + ".avi";
                        // Passes true and false in the positions where ACWizard passes IncMarkers
                        // and SetStretch. Unlike the still paths, the file is added to the bin
                        // without checking any result.
                        Common.DoRender(SBTargetFilename, SBrend, SBTemplate, TARGETTIME, AVILENGTH,true,false);
                        if (MSMP) {
                            Media _mi = new Media(SBTargetFilename);
                            SBIMportbin.Add(_mi);
                        }
                        SBCounter++;
                    }
                }
                if (SBRegion) { //regions
                    foreach (Region CURRENTREGION in Vegas.Project.Regions) {
                        Timecode TARGETTIME = CURRENTREGION.Position;
                        if (MName && CURRENTREGION.Label.Length > 0) {
                            SBTargetFilename = CURRENTREGION.Label;
                        }
                        else {
                            SBTargetFilename = SBBaseFile;
                        }
                        if (AddTimecode) {
                            SBTargetFilename = SBTargetFilename + "-" + TARGETTIME.ToString();
                        }
                        else {
                            if (!(MName && (CURRENTREGION.Label.Length > 0)) || SeqNum) {
                                SBTargetFilename = SBTargetFilename + Common.LeadingZero(SBCounter);
                            }
                        }

                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename) + ".avi";

                        // Each region clip starts at the region's position but lasts AVILENGTH,
                        // not the region's own length.
                        Common.DoRender(SBTargetFilename, SBrend, SBTemplate, TARGETTIME, AVILENGTH,true,false);
                        if (MSMP) {
                            Media _mi = new Media(SBTargetFilename);
                            SBIMportbin.Add(_mi);
                        }
                        SBCounter++;
                    }
                }
                // Clips start every SBFreq. When AVILENGTH is longer than SBFreq, neighbouring
                // clips cover overlapping time.
                if (!SBMarker && !SBRegion) { //neither chosen
                    Timecode i = new Timecode("00:00:00:00");
                    while (i < Vegas.Project.Length) {
                        if (AddTimecode) {
                            SBTargetFilename = SBBaseFile + "-" + i.ToString();
                        }
                        else {
                            SBTargetFilename = SBBaseFile + Common.LeadingZero(SBCounter);
                        }
                        SBTargetFilename = _diskname + CkFilename(SBTargetFilename) + ".avi";
                        Common.DoRender(SBTargetFilename, SBrend, SBTemplate, i, AVILENGTH,true,false);
                        if (MSMP) {
                            Media _mi = new Media(SBTargetFilename);
                            SBIMportbin.Add(_mi);
                        }
                        i += new Timecode(SBFreq);
                        SBCounter++;
                    }
                }
            }
            #endregion

            //Return Vegas to Original Values
            if (SBType < 2) {
                // These values are restored only in the modes that changed them.
                Vegas.Project.Preview.RenderQuality = VSAVEQUALITY;
                Vegas.Project.Preview.FullSize = VSAVEHIGH;
                Vegas.Project.Video.FieldOrder = VSAVEFIELD;
                Vegas.Project.Video.DeinterlaceMethod = VSAVEINTERLACE;
                Vegas.Cursor = VSAVECURSOR;
            }
        }

        /// <summary>
        /// Places each file in filearray on the timeline, one after another, starting at the
        /// cursor. The order of the array is kept. Each file goes in as "V" through AddFile, whose
        /// returned length sets where the next file starts. chk1Aud adds one companion file from
        /// RenameFile with an empty suffix on "A1". chk4Aud adds four companion files with suffixes
        /// A1 to A4 on matching targets. If both are set, "A1" receives two adds per file.
        /// </summary>
        public void RIImport(bool chk1Aud, bool chk4Aud,
            bool chkAdjHeight, string[] filearray){

            Common Common = new Common(Vegas);
            // Deselecting first means the height pass below, which acts only on selected events,
            // does not reach events that were selected before the import.
            Common.DeselectAllEvents();
            Timecode StartPosition = Vegas.Cursor;
            Timecode EventLength = new Timecode(0);


            foreach (string s in filearray) {
                string RIFileName = s;
                // Only the video add's length moves the position, and the audio adds' return
                // values are ignored. A null length is treated as zero, so the next file starts at
                // the same spot.
                EventLength = Common.AddFile("V", RIFileName);
                if (EventLength is null) {
                    EventLength = new Timecode(0);
                }
                if (chk1Aud) {
                    string AudName = Common.RenameFile(RIFileName, "");
                    Common.AddFile("A1", AudName);
                }
                if (chk4Aud) {
                    string AudName = Common.RenameFile(RIFileName, "A1");
                    Common.AddFile("A1", AudName);

                    AudName = Common.RenameFile(RIFileName, "A2");
                    Common.AddFile("A2", AudName);

                    AudName = Common.RenameFile(RIFileName, "A3");
                    Common.AddFile("A3", AudName);

                    AudName = Common.RenameFile(RIFileName, "A4");
                    Common.AddFile("A4", AudName);
                }
                // Starting at a cursor of 10 seconds with a 5-second file, StartPosition and the
                // cursor both become 15 seconds before the next file is added. The cursor is left
                // after the last file.
                StartPosition += EventLength;
                Vegas.Cursor = StartPosition;
            }
            // After MatchAspect, every video-motion keyframe of each selected video event is
            // moved. Keyframes are visited from last to first.
            if (chkAdjHeight) {
                EventTools.EventTools ET = new EventTools.EventTools(Vegas);
                ET.MatchAspect();
                foreach (Track TRK in Vegas.Project.Tracks) {
                    if (TRK.IsVideo().Equals(true)) {
                        foreach (TrackEvent EVNT in TRK.Events) {
                            if (EVNT.Selected.Equals(true)) {
                                VideoEvent VEVENT = EVNT as VideoEvent;
                                VideoMotionKeyframes KEYFRAMES = VEVENT.VideoMotion.Keyframes;
                                for (int g = KEYFRAMES.Count - 1; g >= 0; g--) {
                                    VideoMotionKeyframe keyframe = KEYFRAMES[g];
                                    // The vertex moves each keyframe by zero on X and by minus one
                                    // on Y.
                                    VideoMotionVertex v = new VideoMotionVertex(0, -1);
                                    keyframe.MoveBy(v);
                                }
                            }
                        }
                    }
                }
            }
                // The UI is refreshed once, after all adds and any keyframe moves.
                Vegas.UpdateUI();
        }
        #endregion

        #region CheckName
        /// <summary>
        /// Checks CamName for Prohibited Filename Characters and replaces them
        /// </summary>
        /// <param name="CamName">String containing filename to check</param>
        /// <returns>String with filename with prohibited characters replaced</returns>
        public string CkFilename(string CamName) {
            // Builds the name one character at a time. Shifted digit-row symbols become their
            // digits, and path, separator, angle bracket and double quote characters become '-'.
            // For example, "A&B: 50%" becomes "A7B- 505". All other characters, spaces included,
            // pass through unchanged.
            // An empty string comes back empty, and null throws at CamName.Length.
            string newcamname = "";
            for (int i = 0; i < CamName.Length; i++) {
                // One UTF-16 unit is taken at a time. A character outside the basic plane passes
                // through as its two units, in order and unchanged.
                string smallstring = CamName.Substring(i, 1);
                switch (smallstring) {
                    case "!":
                        newcamname = newcamname + "1";
                        break;
                    case "@":
                        newcamname = newcamname + "2";
                        break;
                    case "#":
                        newcamname = newcamname + "3";
                        break;
                    case "$":
                        newcamname = newcamname + "4";
                        break;
                    case "%":
                        newcamname = newcamname + "5";
                        break;
                    case "^":
                        newcamname = newcamname + "6";
                        break;
                    case "&":
                        newcamname = newcamname + "7";
                        break;
                    case "*":
                        newcamname = newcamname + "8";
                        break;
                    // ':' and '\\' are in this list, so a full path passed in would lose its drive
                    // colon and folder separators. StoryBoardWizard therefore adds the directory
                    // after the call.
                    case ":":
                    case ";":
                    case "?":
                    case "/":
                    case "\\":
                    case "|":
                    case "<":
                    case ">":
                    case "\"":
                        newcamname = newcamname + "-";
                        break;
                    default:
                        newcamname = newcamname + CamName.Substring(i, 1);
                        break;
                }
            }
            // The result always has the same length as the input, because each character maps to
            // exactly one character.
            return newcamname;
        }
        #endregion
    }
}
