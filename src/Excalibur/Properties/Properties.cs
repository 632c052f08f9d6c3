/*
 * Applies one set of property choices to every selected event in the open Vegas project, with one
 * method for video events and one for audio events. Each method walks all tracks, keeps only
 * tracks of its kind and, within them, only selected events, then writes the choices onto each
 * event. For video, most values go on the event itself, while alpha, field order and pixel aspect
 * go on the event's active media stream, looked up through Common. Video values paired with a
 * Change or Set flag are written only when that flag is true.
 */
using System;

namespace Excalibur.Properties
{
    public class Properties
    {
        /// <summary>
        /// Host application whose current project is edited; it is set once by the constructor.
        /// </summary>
        private Sony.Vegas.Vegas Vegas;

        public Properties(Sony.Vegas.Vegas vegas)
        {
            Vegas = vegas;
        }

        public void SetVideo(bool VMute, bool VLock, bool VLoop, bool VAspect, bool VInterlace, bool ChangePB, string PBRate, bool ChangeUS, string USRate, bool SetAlpha, int AlphaType, bool SetResample, int ResampleType, bool SetFO, int FOType, bool SetPA, string PixelAspectString)
        {
            Common utils = new Common(Vegas);
            // All three texts are parsed before the loop under the current culture, even when
            // their flag is false, so text that cannot be parsed throws here before any event has
            // been changed.
            Single playbackRate = Convert.ToSingle(PBRate);
            Single underSampleRate = Convert.ToSingle(USRate);
            Double pixelAspect = Convert.ToDouble(PixelAspectString);
            foreach (Sony.Vegas.Track track in Vegas.Project.Tracks)
            {
                if (track.IsVideo())
                {
                    foreach (Sony.Vegas.TrackEvent trackEvent in track.Events)
                    {
                        if (trackEvent.Selected)
                        {
                            // Mute, lock and loop are always written, replacing each selected
                            // event's own values with the same choice.
                            trackEvent.Mute = VMute;
                            trackEvent.Locked = VLock;
                            trackEvent.Loop = VLoop;
                            if (ChangePB)
                            {
                                // The playback rate is set through Common rather than directly on
                                // the event.
                                utils.SetPBRate(trackEvent, playbackRate);
                            }
                            // The direct cast relies on the event coming from a video track, which
                            // the track check above ensures.
                            Sony.Vegas.VideoEvent videoEvent = (Sony.Vegas.VideoEvent)trackEvent;
                            videoEvent.MaintainAspectRatio = VAspect;
                            videoEvent.ReduceInterlace = VInterlace;
                            if (ChangeUS)
                            {
                                videoEvent.UnderSampleRate = underSampleRate;
                            }
                            if (SetAlpha)
                            {
                                // AlphaType is the list index: 0 None, 1 Straight, 2 Premultiplied;
                                // any other value leaves Undefined.
                                Sony.Vegas.VideoAlphaType al = Sony.Vegas.VideoAlphaType.Undefined;
                                if (AlphaType == 0)
                                {
                                    al = Sony.Vegas.VideoAlphaType.None;
                                }
                                if (AlphaType == 1)
                                {
                                    al = Sony.Vegas.VideoAlphaType.Straight;
                                }
                                if (AlphaType == 2)
                                {
                                    al = Sony.Vegas.VideoAlphaType.Premultiplied;
                                }
                                // Alpha, field order and pixel aspect belong to the media stream
                                // rather than the event, so each of these blocks looks up the
                                // event's active stream again through Common.
                                Sony.Vegas.MediaStream vs = utils.GetActiveMediaStream(trackEvent);
                                Sony.Vegas.VideoStream vw = vs as Sony.Vegas.VideoStream;
                                vw.AlphaChannel = al;
                            }
                            if (SetResample)
                            {
                                // Smart is the fallback: ResampleType 1 gives Force, 2 gives
                                // Disable, and 0 or any other value keeps Smart.
                                Sony.Vegas.VideoResampleMode rs = Sony.Vegas.VideoResampleMode.Smart;
                                if (ResampleType == 1)
                                {
                                    rs = Sony.Vegas.VideoResampleMode.Force;
                                }
                                if (ResampleType == 2)
                                {
                                    rs = Sony.Vegas.VideoResampleMode.Disable;
                                }
                                videoEvent.ResampleMode = rs;
                            }
                            if (SetFO)
                            {
                                // FOType is the list index: 0 lower first, 2 progressive, 3
                                // unspecified; any other value gives upper field first.
                                Sony.Vegas.VideoFieldOrder vfo = Sony.Vegas.VideoFieldOrder.UpperFieldFirst;
                                if (FOType == 0)
                                {
                                    vfo = Sony.Vegas.VideoFieldOrder.LowerFieldFirst;
                                }
                                if (FOType == 2)
                                {
                                    vfo = Sony.Vegas.VideoFieldOrder.ProgressiveScan;
                                }
                                if (FOType == 3)
                                {
                                    vfo = Sony.Vegas.VideoFieldOrder.Unspecified;
                                }
                                // For example, FOType 1 matches none of the checks above, so the
                                // stream gets UpperFieldFirst.
                                Sony.Vegas.MediaStream ms = utils.GetActiveMediaStream(trackEvent);
                                Sony.Vegas.VideoStream vs = ms as Sony.Vegas.VideoStream;
                                vs.FieldOrder = vfo;
                            }
                            if (SetPA)
                            {
                                Sony.Vegas.MediaStream msp = utils.GetActiveMediaStream(trackEvent);
                                Sony.Vegas.VideoStream vsp = msp as Sony.Vegas.VideoStream;
                                // The double parsed before the loop is written unchanged to each
                                // selected event's stream.
                                vsp.PixelAspectRatio = pixelAspect;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same walk as SetVideo, limited to audio tracks; all five values are written to
        /// each selected event without any per-setting flags.
        /// </summary>
        public void SetAudio(bool AMute, bool ALock, bool ALoop, bool AInvert, bool ANormal)
        {
            foreach (Sony.Vegas.Track track in Vegas.Project.Tracks)
            {
                if (track.IsAudio())
                {
                    foreach (Sony.Vegas.TrackEvent trackEvent in track.Events)
                    {
                        if (trackEvent.Selected)
                        {
                            trackEvent.Mute = AMute;
                            trackEvent.Locked = ALock;
                            trackEvent.Loop = ALoop;
                            // The cast relies on the event coming from an audio track, which the
                            // track check above ensures.
                            Sony.Vegas.AudioEvent audioEvent = (Sony.Vegas.AudioEvent)trackEvent;
                            audioEvent.InvertPhase = AInvert;
                            audioEvent.Normalize = ANormal;
                        }
                    }
                }
            }
        }
    }
}
