/*
 * Applies three kinds of edit to a Vegas project. StutterVideo layers shifted, partly faded copies
 * of selected video events onto tracks named "svm" and "svt". Strobe cuts one selected event into
 * alternating ON and OFF pieces, silencing or removing the OFF ones through fade-in gain. AEWizard
 * adds or removes video FX plug-ins named by "effect:preset" strings, either on selected tracks or
 * on selected events. VidEff keeps the Vegas instance it was built with, and each method makes its
 * own Common helper for track lookup, copying and selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using Sony.Vegas;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.VidEff
{
    /// <summary>
    /// Settings record passed to SettingsBase under the name "PipTwirl"; numeric and time values
    /// are kept as strings with the defaults shown.
    /// </summary>
    class ConfigInfo : SettingsBase
    {
        public string cmbAEEffect;
        public string txtsvShift = "4";
        public string numsvOpacMid = "50";
        public string numsvOpacTop = "30";
        /// <summary>
        /// Both times use hours:minutes:seconds:frames text, the form Strobe hands to the Timecode
        /// constructor.
        /// </summary>
        public string timeON = "00:00:00:15";
        public string timeOFF = "00:00:01:00";
        public bool startON = true;
        public bool delOFF = false;
        public bool chkAESame = false;
        public bool chkAETracks = false;
        public bool radAdd = true;

        internal ConfigInfo(SettingsManager manager)
            : base(manager, "PipTwirl")
        { }
    }

    public class VidEff
    {
        Vegas Vegas;
        
        public VidEff(Vegas vegas)
        {
            this.Vegas = vegas;
        }

        public void StutterVideo(string svShift, string tsvOpacMid, string tsvOpacTop)
        {
            Common c = new Common(this.Vegas);
            // Convert.ToSingle parses with the current culture and throws on text that is not a
            // number; the values are percentages and are divided by 100 further down.
            float svOpacMid = Convert.ToSingle(tsvOpacMid);
            float svOpacTop = Convert.ToSingle(tsvOpacTop);
            Track tSVM;
            Track tSVT;
            TrackEvent topCopy;
            TrackEvent midCopy;
            Timecode ShiftOffset;
            Take tk;
            Timecode tcTemp;

            foreach (Track trk in Vegas.Project.Tracks)
            {
                if (trk.IsVideo())
                {
                    foreach (TrackEvent v in trk.Events)
                    {
                        if (v.Selected)
                        {
                            
                            // Looked up again for every selected event. A missing track is created
                            // at index 0, so it sits above the others, then fetched again by name
                            // so the variable holds the project's instance.
                            tSVM = c.FindTrack("svm");
                            if (tSVM == null)
                            {
                                tSVM = new VideoTrack(0, "svm");
                                Vegas.Project.Tracks.Add(tSVM);
                                tSVM = c.FindTrack("svm");
                            }

                            tSVT = c.FindTrack("svt");
                            if (tSVT == null)
                            {
                                tSVT = new VideoTrack(0, "svt");
                                Vegas.Project.Tracks.Add(tSVT);
                                tSVT = c.FindTrack("svt");
                            }

                            // Only track names are compared, with the non-short-circuit |, so both
                            // comparisons always run; each offending event gets its own message
                            // box.
                            if (v.Track.Name == tSVM.Name | v.Track.Name == tSVT.Name) {
                                System.Windows.Forms.MessageBox.Show("You cannot apply this effect to a clip on the 'svm' or 'svt' track. Please move this clip to a lower track.");
                               }
                            else
                            {
                            ShiftOffset = new Timecode(svShift);
                            //---Shift----
                            tk = v.ActiveTake;
                            // Example: with offset 0 the offset is raised to 2S, so the later
                            // subtraction of 2S leaves the svt copy at 0 rather than below the
                            // start of the media.
                            tcTemp = tk.Offset;
                            // Raises the original's take offset to at least twice the shift S,
                            // before the copies take it.
                            if (tcTemp < ShiftOffset + ShiftOffset)
                            { 
                                tcTemp = ShiftOffset + ShiftOffset;
                                tk.Offset = tcTemp;
                            }
                            // Copies are made after the offset is raised so they inherit it. They
                            // are deselected so that when the loop reaches the svm and svt tracks
                            // it does not treat them as new work.
                            topCopy = c.CopyEvent(v, tSVT);
                            topCopy.Selected = false;
                            midCopy = c.CopyEvent(v, tSVM);
                            midCopy.Selected = false;
                            // Gain is a fraction: the default top opacity of 30 gives 0.3 and the
                            // middle's 50 gives 0.5.
                            topCopy.FadeIn.Gain = svOpacTop / 100;
                            midCopy.FadeIn.Gain = svOpacMid / 100;

                            // The svt copy's take offset becomes the original's minus 2S and the
                            // svm copy's minus S, so at the same timeline point each layer shows
                            // earlier media than the one it came from.
                            tk = topCopy.ActiveTake;
                            tk.Offset = tk.Offset - ShiftOffset - ShiftOffset;
                            tk = midCopy.ActiveTake;
                            tk.Offset = tk.Offset - ShiftOffset;
                            }
                            // Deselected in both branches, so each event is handled once per call.
                            v.Selected = false;
                        }
                    }
                }
            }
            this.Vegas.UpdateUI();
        }

        public void Strobe(string timeON, string timeOFF, bool startON, bool delOFF)
        {
            Common c = new Common(this.Vegas);
            Timecode tcON = new Timecode(timeON);
            Timecode tcOFF = new Timecode(timeOFF);
            Timecode tmpLen;
            TrackEvent loopTE;
            // OnOff tells whether the piece being cut is an ON piece; tmpLen is the length of that
            // piece.
            Boolean OnOff = startON;

            if (OnOff)
            {
                tmpLen = tcON;
            }
            else
            {
                tmpLen = tcOFF;
            }

            // Only one event is processed; clearing every other selection matters because the
            // delete pass below acts on anything selected with zero gain.
            loopTE = c.FindSelectedEvent();
            if (loopTE == null)
            {
                System.Windows.Forms.MessageBox.Show("No events were selected");
                return;
            }
            c.DeselectAllEvents();
            loopTE.Selected = true;

            // Each pass splits off a piece of length tmpLen, keeping the left part as loopTE and
            // the remainder as addEvent. Example with length 100, ON 15, OFF 30: pieces of 15
            // (ON), 30 (OFF), 15 (ON), 30 (OFF), then 10 is left, which is not longer than 15, so
            // the loop stops. A remainder equal to tmpLen is not split.
            while (loopTE.Length > tmpLen)
            {
                TrackEvent addEvent = loopTE.Split(tmpLen);

                if (OnOff == false)
                {
                    // Zero fade-in gain is the mark for an OFF piece, both for how it plays and
                    // for the delete pass.
                    loopTE.FadeIn.Gain = 0;
                }
                loopTE = addEvent;
                // Every piece stays selected, which lets the delete pass find them.
                loopTE.Selected = true;
                OnOff = !(OnOff);
                if (OnOff)
                {
                    tmpLen = tcON;
                }
                else
                {
                    tmpLen = tcOFF;
                }
            }
            // The last remainder is only muted when it falls in an OFF phase.
            if (OnOff == false)
            { 
                loopTE.FadeIn.Gain = 0;
            }

            //Delete the OFF portion
            if (delOFF)
            {
                foreach (Track trk in Vegas.Project.Tracks)
                {
                    TrackEvents tes = trk.Events;
                    // Walks backwards so removing an event does not shift the indexes still to be
                    // visited.
                    for (int lp = tes.Count - 1; lp >= 0; lp--)
                    {
                        loopTE = tes[lp];
                        if (loopTE.FadeIn.Gain == 0 && loopTE.Selected)
                        {
                            trk.Events.Remove(loopTE);
                        }
                    }
                }
            }

        }
        
        /// <summary>
        /// AddEff picks adding or removing; AETracks picks selected video tracks or selected video
        /// events; AESame limits event edits to media matching the first selected event.
        /// </summary>
        public void AEWizard(Boolean AddEff, ListBox.ObjectCollection AEEffects, Boolean AESame, Boolean AETracks)
        {
            String tmpS;
            String tmpEff;
            String tmpPreset;
            Int32 ilp;
            Boolean inEffectName;
            String tmpEffName;
            String tmpPresetName;
            PlugInNode tRoot;
            PlugInNode tChld;
            Boolean AddTE;
            String MPath;
            Boolean FixPath;

            foreach (String EffL in AEEffects)
            {
                // The appended colon ends the last field. Characters before the first colon form
                // the effect name, and the rest, minus any further colons, form the preset:
                // "Glow:Soft" gives "Glow" and "Soft", and "Glow" gives an empty preset.
                tmpS = EffL + ":";
                tmpEff = "";
                tmpPreset = "";
                ilp = 0;
                inEffectName = true;

                while (ilp < tmpS.Length)
                {
                
                    if (tmpS.Substring(ilp, 1) == ":")
                    {
                        inEffectName = false;
                    }
                    else
                    {
                        if (inEffectName)
                        {
                            tmpEff += tmpS.Substring(ilp, 1);
                        }
                        else
                        {
                            if (tmpS.Substring(ilp, 1) == ":")
                            {
                                ilp = tmpS.Length ;
                            }
                            else
                            {
                                tmpPreset += tmpS.Substring(ilp, 1);
                            }
                        }
                    }
                    ilp++;
                }

                // Names of one character or less are ignored, and a preset is applied only when it
                // is longer than one character.
                if (tmpEff.Length > 1)
                {
                    tmpEffName = tmpEff;
                    tmpPresetName = tmpPreset;
                    tRoot = Vegas.VideoFX;
                    // The effect is looked up among the top-level video FX by the parsed name,
                    // once per list item, and is reused for every track or event.
                    tChld = tRoot.GetChildByName(tmpEffName);
                    AddTE = true;
                    MPath = "";
                    FixPath = false;

                    if (AETracks)
                    {


                        foreach (Track tTrk in Vegas.Project.Tracks)
                        {
                            if (tTrk.Selected & tTrk.IsVideo())
                            {
                                if (AddEff)
                                {
                                    Effect trackEffect = new Effect(tChld);
                                    tTrk.Effects.Add(trackEffect);
                                    if (tmpPresetName.Length > 1) {trackEffect.Preset = tmpPresetName;}
                                }
                                else
                                {
                                    // Only the first effect whose plug-in name matches is removed;
                                    // the break leaves the enumeration right after changing the
                                    // collection it walks.
                                    foreach (Effect tFX in tTrk.Effects)
                                    {
                                        if (tFX.PlugIn.Name == tmpEff)
                                        {
                                            tTrk.Effects.Remove(tFX);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        foreach (Track tTrk in Vegas.Project.Tracks)
                        {
                            foreach (TrackEvent tTE in tTrk.Events)
                            {
                                if (tTE.Selected & tTE.IsVideo())
                                {
                                    Take tmpTk = tTE.ActiveTake;
                                    // AddTE is true only until the first selected video event is
                                    // seen, so MPath holds that event's active-take media path for
                                    // the rest of this list item.
                                    if (AddTE)
                                    {
                                        MPath = tmpTk.MediaPath;
                                        AddTE = !(AddTE);
                                    }
                                    FixPath = false;
                                    if (AESame)
                                    {
                                        if (MPath == tmpTk.MediaPath)
                                        {
                                            FixPath = true;
                                        }
                                    }
                                    else
                                    {
                                        FixPath = true;
                                    }
                                    if (FixPath)
                                    {
                                        // The cast is needed to reach Effects; the IsVideo check
                                        // above makes sure the event is a video event.
                                        VideoEvent tVE = (VideoEvent)tTE;
                                        if (AddEff)
                                        {
                                            Effect tmpEff2;
                                            tmpEff2 = new Effect(tChld);
                                            tVE.Effects.Add(tmpEff2);
                                            if (tmpPresetName.Length > 1) { tmpEff2.Preset = tmpPresetName; }
                                        }
                                        else
                                        {
                                            foreach (Effect tFX in tVE.Effects)
                                            {
                                                if (tFX.PlugIn.Name == tmpEff)
                                                {
                                                    tVE.Effects.Remove(tFX);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
