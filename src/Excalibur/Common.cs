/*
 * Helpers for editing scripts in the Vegas video editor, all sharing one Vegas instance to reach
 * the open project, its tracks, markers, cursor and dialogs. Timeline helpers split, copy, pack
 * and stretch track events, add takes and transitions, and set envelope points; keyframe helpers
 * place pan/crop rectangles on a grid, scale, move, pan and match them to an output aspect. Some
 * methods chain: CopyTrack calls SmoothBlueCat and then rebuilds events from the cleaned envelope,
 * and AddFile reaches FindTrack through GetTrack. A trial check (creg) stores a coded string in
 * the current user's registry and calls dk, Full and CKS to create, check and renew it. Most
 * methods act on the live project directly and return nothing, so their effect is the change made
 * to the timeline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Sony.Vegas;
using Microsoft.Win32;

namespace Excalibur
{

    /// <summary>
    /// Stateless apart from the Vegas reference, so one instance can serve any number of calls in
    /// any order.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Set once by the constructor; every method that touches the project, cursor, generators,
        /// transitions or rendering goes through it.
        /// </summary>
        private Vegas Vegas;

        public Common(Vegas vegas)
        {
            Vegas = vegas;
        }


        /// <summary>
        /// Cuts the first event on the track that strictly spans currMark into two at the mark. The
        /// right-hand half is then replaced by a copy of itself at the same start, and the method
        /// stops there.
        /// </summary>
        public void SplitEvents(Track track, Timecode currMark)
        {

            Timecode tcl;
            Timecode split;
            TrackEvent ev2;
            Timecode tcl1;

            foreach (TrackEvent evnt in track.Events)
            {
                // Both ends are exclusive: a mark exactly at an event's start or end has nothing
                // to cut.
                if (evnt.Start < currMark && evnt.Start + evnt.Length > currMark)
                {
                    tcl = new Timecode(evnt.Start.ToMilliseconds());
                    // Split takes a time measured from the event's own start, not a timeline
                    // position: an event starting at 10 s with the mark at 12.5 s is split 2.5 s
                    // in.
                    split = currMark - tcl;
                    ev2 = evnt.Split(split);

                    tcl1 = new Timecode(ev2.Start.ToMilliseconds());

                    // The right-hand piece returned by Split is copied onto the same track at its
                    // own start time and the piece itself is then removed, so a copy stands where
                    // the split piece was.
                    ev2.Copy(track, tcl1);
                    track.Events.Remove(ev2);
                    // Leaving after the first cut means at most one event is split per call, and
                    // the loop never carries on over the collection it has just changed.
                    return;
                }
            }
        }


        /// <summary>
        /// Places a copy of MyEvent on DestTrack at the same timeline start and returns the copy;
        /// CopyEvent does the same thing.
        /// </summary>
        public TrackEvent DuplicateClip(TrackEvent MyEvent, Track DestTrack)
        {
            Timecode newStart = new Timecode(MyEvent.Start.ToMilliseconds());
            TrackEvent evnt = MyEvent.Copy(DestTrack, newStart);

            return evnt;
        }

        /// <summary>
        /// Slides events to the left so each one starts where the furthest end seen so far lies,
        /// less Overlap when Overlap is positive. Packing starts at time zero, or at the edit
        /// cursor when EGCCursor is set. Events that start before the running end are not moved,
        /// but their end still pushes the running end forward.
        /// </summary>
        public void DeGap(Track MyTrack, Timecode Overlap, bool EGCCursor)
        {
            Timecode End = new Timecode(0);
            Timecode Offset = new Timecode(0);
            Take MyTake;
            Timecode OrgOffset;
            double dbl = Overlap.ToMilliseconds();


            if (EGCCursor)
            {
                End = Vegas.Cursor;
            }
            // PackStart is the floor no moved event may start before; with EGCCursor off it is
            // zero.
            Timecode PackStart = End;

            foreach (TrackEvent evnt in MyTrack.Events)
            {
                // Only events at or after the running end move; an event that already overlaps the
                // one before it keeps its place.
                if (evnt.Start >= End)
                {
                    MyTake = evnt.ActiveTake;
                    OrgOffset = MyTake.Offset;
                    // Example with Overlap 1 s: End at 10 s and an event at 15 s give Offset 6 s,
                    // so the event moves to 9 s and overlaps the previous end by 1 s. A zero or
                    // negative Overlap takes the plain branch.
                    if (dbl > 0)
                    {
                        Offset = evnt.Start - (End - Overlap);
                        // No clip starts before the point where the packing starts.
                        if (evnt.Start - Offset < PackStart) Offset = evnt.Start - PackStart;
                    }
                    else
                    {
                        // Without overlap the event moves to start exactly at End; an event
                        // already there gets an offset of zero.
                        Offset = evnt.Start - End;
                    }
                    evnt.Start = evnt.Start - Offset;
                    // The take offset read before the move is written back after it, so the event
                    // keeps its original offset into its media whatever the Start setter does to
                    // it.
                    MyTake.Offset = OrgOffset;
                }

                // End only grows, so a short event inside a longer one never pulls the packing
                // point back.
                if (evnt.Start + evnt.Length > End)
                {
                    End = evnt.Start + evnt.Length;
                }
            }

        }


        /// <summary>
        /// Sets the keyframe rectangle to vwWidth frames wide and vwHeight frames tall, shifted
        /// left by cWidth frame widths and up by cHeight frame heights. When ISA is false the
        /// rectangle is made 20% larger but stays centred on the same spot.
        /// </summary>
        public void PositionKeyframe(VideoMotionKeyframe keyframe, int cWidth, int cHeight, int vwWidth, int vwHeight, Boolean ISA)
        {
            float vidWidth = Vegas.Project.Video.Width;
            float vidHeight = Vegas.Project.Video.Height;

            // The cell shift uses the project frame size before the 20% enlargement below, so it
            // is the same in both modes.
            float adjWidth = cWidth * vidWidth;
            float adjHeight = cHeight * vidHeight;

            float vOffset = 0;
            float hOffset = 0;

            // The extra width is 0.2 × vwWidth × frame width, and hOffset is half of it, so the
            // enlargement spreads equally to both sides. With a width of 1920 and vwWidth 2: the
            // span grows from 3840 to 4608 and each edge moves out by 384.
            if (!ISA)
            {
                vidWidth = (float)(Vegas.Project.Video.Width * 1.2);
                vidHeight = (float)(Vegas.Project.Video.Height * 1.2);
                double dbl = vwWidth / 10.0;
                hOffset = (float)(Vegas.Project.Video.Width * dbl);
                dbl = vwHeight / 10.0;
                vOffset = (float)(Vegas.Project.Video.Height * dbl);
            }

            // The corners are copied from the keyframe only to build a bounds object; every
            // coordinate is overwritten below, and nothing takes effect until the bounds are
            // assigned back to the keyframe.
            VideoMotionBounds bounds = new VideoMotionBounds(
                keyframe.TopLeft,
                keyframe.TopRight,
                keyframe.BottomRight,
                keyframe.BottomLeft);

            // Example with ISA true and a 1920 × 1080 project, vwWidth 2, vwHeight 2, cWidth 1,
            // cHeight 0: X runs from −1920 to 1920 and Y from 0 to 2160.
            bounds.TopLeft.X = -adjWidth - hOffset;
            bounds.TopRight.X = vidWidth * vwWidth - adjWidth - hOffset;

            bounds.BottomLeft.X = -adjWidth - hOffset;
            bounds.BottomRight.X = vidWidth * vwWidth - adjWidth - hOffset;

            bounds.TopLeft.Y = -adjHeight - vOffset;
            bounds.TopRight.Y = -adjHeight - vOffset;

            bounds.BottomLeft.Y = vidHeight * vwHeight - adjHeight - vOffset;
            bounds.BottomRight.Y = vidHeight * vwHeight - adjHeight - vOffset;

            keyframe.Bounds = bounds;
        }


        /// <summary>
        /// Like PositionKeyframe, but the cell shift uses the clip's own size, and the width is
        /// corrected by waddjpp toward the clip height at the project's aspect ratio. When ISA is
        /// false, waddjpp and vOffset are replaced by the same tenths-of-frame offsets
        /// PositionKeyframe uses.
        /// </summary>
        public void PositionKeyframe2(VideoMotionKeyframe keyframe, int cWidth, int cHeight, int vwWidth, int vwHeight, Boolean ISA, int clipWidth, int clipHeight)
        {
            float vidWidth = Vegas.Project.Video.Width;
            float vidHeight = Vegas.Project.Video.Height;

            float adjWidth = cWidth * clipWidth;
            float adjHeight = cHeight * clipHeight;

            // Example with a 1920 × 1080 project, a 1440 × 1080 clip and vwWidth 2: 1080 × 1920 /
            // 1080 = 1920, minus 1440 is 480, divided by 2 gives 240.
            float waddjpp = ((clipHeight * vidWidth / vidHeight) - clipWidth) / vwWidth;

            float vOffset = 0;

            // Width and height are both scaled by 1.2, so the vidWidth / vidHeight ratio, the only
            // way they are used below, stays the same.
            if (!ISA)
            {
                vidWidth = (float)(Vegas.Project.Video.Width * 1.2);
                vidHeight = (float)(Vegas.Project.Video.Height * 1.2);
                double dbl = vwWidth / 10.0;
                waddjpp = (float)(Vegas.Project.Video.Width * dbl);
                dbl = vwHeight / 10.0;
                vOffset = (float)(Vegas.Project.Video.Height * dbl);
            }

            VideoMotionBounds bounds = new VideoMotionBounds(
                keyframe.TopLeft,
                keyframe.TopRight,
                keyframe.BottomRight,
                keyframe.BottomLeft);

            bounds.TopLeft.X = -adjWidth - waddjpp;
            bounds.TopRight.X = clipHeight * vwWidth * vidWidth / vidHeight - adjWidth - (waddjpp * vwWidth) - (waddjpp * cWidth);

            bounds.BottomLeft.X = -adjWidth - waddjpp;
            bounds.BottomRight.X = clipHeight * vwWidth * vidWidth / vidHeight - adjWidth - (waddjpp * vwWidth) - (waddjpp * cWidth);

            bounds.TopLeft.Y = -adjHeight - vOffset;
            bounds.TopRight.Y = -adjHeight - vOffset;

            // Here the bottom edge adds vOffset while the top edge subtracts it, so when ISA is
            // false the height grows by twice vOffset.
            bounds.BottomLeft.Y = (clipHeight * vwHeight) - adjHeight + vOffset;
            bounds.BottomRight.Y = (clipHeight * vwHeight) - adjHeight + vOffset;



            keyframe.Bounds = bounds;
        }

        /// <summary>
        /// Walks the project tracks in order and returns the first one that matches. "Current"
        /// matches the first selected track, "Previous" returns the track listed just before the
        /// first selected one, and any other text matches a track with exactly that name. Returns
        /// null if nothing matches.
        /// </summary>
        public Track FindTrack(string WhichTrack)
        {
            Track prevTrack = null;
            
            foreach (Track pTrack in Vegas.Project.Tracks)
            {
                // prevTrack always holds the track before the current one, and it is seeded with the
                // first track so "Previous" never returns null when the selected track is first.
                if (prevTrack == null)
                {
                    prevTrack = pTrack;
                }
                // The special words are tested before names, so a track that happens to be called
                // "Current" or "Previous" is found only if it is also selected.
                if (WhichTrack == "Current" && pTrack.Selected)
                {
                    return pTrack;
                }
                if (WhichTrack == "Previous" && pTrack.Selected)
                {
                    return prevTrack;
                }
                if (pTrack.Name == WhichTrack)
                {
                    return pTrack;
                }
                prevTrack = pTrack;
            }

            return null;

        }

        /// <summary>
        /// Same lookup as FindTrack, but only tracks of the asked type take part, which also
        /// changes what "Previous" means. With tracks V1, A1 and a selected V2, the video search
        /// returns V1 for "Previous", where FindTrack would return A1.
        /// </summary>
        public Track FindTrackType(String WhichTrack, Boolean vidtrack)
        {
            Track prevTrack = null;

            foreach (Track pTrack in Vegas.Project.Tracks)
            {
                if ((vidtrack && pTrack.IsVideo()) || (!vidtrack && pTrack.IsAudio()))
                {
                    if (prevTrack == null)
                    {
                        prevTrack = pTrack;
                    }
                    if (WhichTrack == "Current" && pTrack.Selected)
                    {
                        return pTrack;
                    }
                    if (WhichTrack == "Previous" && pTrack.Selected)
                    {
                        return prevTrack;
                    }
                    if (pTrack.Name == WhichTrack)
                    {
                        return pTrack;
                    }
                    prevTrack = pTrack;
                }
            }

            return null;

        }

        /// <summary>
        /// Returns the first bus track whose Description equals the text exactly, or null.
        /// </summary>
        public BusTrack FindBusTrack(String WhichTrack)
        {

            foreach (BusTrack pTrack in Vegas.Project.BusTracks)
            {
                if (pTrack.Description == WhichTrack)
                {
                    return pTrack;
                }
            }

            return null;
        }

        /// <summary>
        /// Places a copy of MyEvent on TargetTrack at its existing start time and returns the copy.
        /// </summary>
        public TrackEvent CopyEvent(TrackEvent MyEvent, Track TargetTrack)
        {
            Timecode newStart = new Timecode(MyEvent.Start.ToMilliseconds());
            TrackEvent evnt = MyEvent.Copy(TargetTrack, newStart);

            return evnt;
        }

        /// <summary>
        /// Copies a track's events to destTrack. When BlueCat is set and the source has a matching
        /// envelope, no events are copied; instead the envelope is cleaned by SmoothBlueCat and a
        /// new audio event is built for each span where it sits at 0. Those events play the
        /// source's first event's media from the matching point.
        /// </summary>
        public void CopyTrack(Track sourceTrack, Track destTrack, Boolean BlueCat, decimal BCSen)
        {

            Boolean bluecatexists = false;
            Envelope bluecatenv = null;

            if (BlueCat)
            {
                foreach (Envelope env in sourceTrack.Envelopes)
                {
                    if ((int)env.Type == 301)
                    {
                        // The name must be longer than the eight-character prefix, so a name that
                        // is exactly "Blue Cat" does not match; if several envelopes match, the
                        // last one in the list wins.
                        if (env.Name.Length > 8)
                        {
                            if (env.Name.Substring(0, 8) == "Blue Cat")
                            {
                                bluecatexists = true;
                                bluecatenv = env;
                            }
                        }
                    }
                }
            }

            // This path also runs when BlueCat is true but no matching envelope was found.
            if (!bluecatexists)
            {
                foreach (TrackEvent evnt in sourceTrack.Events)
                {
                    CopyEvent(evnt, destTrack);
                }
            }
            else
            {
                // The envelope is rewritten in place, so after this call the source track's
                // envelope holds only 0 and −60 values.
                SmoothBlueCat(bluecatenv, BCSen);

                // OrgVal starts at −60, so leading points at −60 count as no change and open
                // nothing; only a step up to 0 starts a span.
                double OrgVal = -60;
                TrackEvent SrcEvnt = sourceTrack.Events[0];
                Timecode OrgStart = new Timecode(0);
                // Example after smoothing, with points at 0 s (−60), 2 s (0), 5 s (−60), 8 s (0)
                // and 9 s (−60): events are made from 2 s to 5 s and from 8 s to 9 s. A span still
                // open at the last point gets no event. Envelope X values are used directly as
                // timeline positions.
                foreach (EnvelopePoint epoint in bluecatenv.Points)
                {
                    if (epoint.Y != OrgVal)
                    {
                        OrgVal = epoint.Y;
                        // SmoothBlueCat leaves only 0 or −60, so any other change here is a step
                        // down, which closes the span opened at OrgStart.
                        if (epoint.Y == 0)
                        {
                            OrgStart = epoint.X;
                        }
                        else
                        {
                            /*
                             * get the media of the source event
                             */
                            Media media = SrcEvnt.ActiveTake.Media;

                            /*
                             * find the first (and, in the case of a WAV, only) audio stream.
                             */
                            MediaStream stream = media.Streams.GetItemByMediaType(MediaType.Audio, 0);
                            // The event is added to the track before its take is attached, and its
                            // length is the distance from the span's start to the closing point.
                            TrackEvent evt = new AudioEvent(OrgStart, epoint.X - OrgStart);
                            destTrack.Events.Add(evt);
                            /*
                             * add a take (representing the stream) to the event
                             */

                            Take take = new Take(stream);
                            evt.Takes.Add(take);
                            // The take plays the media from where the source event has it at
                            // OrgStart, so the new events stay in sync with the source.
                            take.Offset = SrcEvnt.ActiveTake.Offset + (OrgStart - SrcEvnt.Start);

                        }

                    }
                }
            }
        } //End CopyTrack


        /// <summary>
        /// Scales the keyframe by 100 / szChange on both axes, then rotates it by rotAngle degrees.
        /// An szChange of 50 gives a factor of 2 and 200 gives 0.5. Because this is float division,
        /// 0 gives infinity rather than an exception.
        /// </summary>
        public void ScaleKeyframe(VideoMotionKeyframe keyframe, float szChange, float rotAngle)
        {
            float ratio = 1 / (szChange / 100);
            /*
             * Create a "VideoMotionVertex", which essentially is a float "coordinate set"
             * that's used to set a keyframe corner coordinates (used only to hold the
             * X and Y-coordinates to resize by)
             */
            VideoMotionVertex zoomCoords = new VideoMotionVertex(ratio, ratio);
            /*
             * resize the keyframe corners by calling the ScaleBy method
             * and passing a reference to this "VideoMotionVertex" object
             */
            keyframe.ScaleBy(zoomCoords);
            /*
             * rotate the keyframe by rotAngle, converted from degrees to radians
             */
            keyframe.RotateBy(rotAngle * (Math.PI / 180));
        } //End ScaleKeyframe

        /// <summary>
        /// Builds media from a named generator plug-in and preset.
        /// </summary>
        public Media CreateGeneratedMedia(String generatorName, String presetName)
        {
            /*
             * find the specific generator we want to use from the
             * collection of installed video generators
             */

            PlugInNode generatorPlugIn = Vegas.Generators.GetChildByName(generatorName);

            /*
             * use the plugIn object to create a new (generated) Media object
             */
            Media media = new Media(generatorPlugIn, presetName);

            // Invalid media only raises a message; the object is still returned, so callers must
            // test IsValid themselves.
            if (!media.IsValid())
            {
                MessageBox.Show("failed to create media; " + generatorName + " (" + presetName + ")");
            }
            return media;
        }// End CreateGeneratedMedia

        /// <summary>
        /// Moves a picture-in-picture keyframe to one of nine grid spots in rows of three. pos is
        /// zero-based on entry; after the increment, spots 1, 4 and 7 move one way on X and 3, 6
        /// and 9 the other. Spots 1–3 and 7–9 move the two ways on Y. Spot 5, or any value outside
        /// 1–9, leaves the keyframe where it is.
        /// </summary>
        public void MoveKeyframe(VideoMotionKeyframe keyframe, int pos, float pipsz)
        {
            float vidWidth = Vegas.Project.Video.Width;
            float vidHeight = Vegas.Project.Video.Height;

            //currently centered at middle of picture
            float hOffset = vidWidth / 2 * ((1 / pipsz * 100) - 1);
            // 1 / pipsz * 100 is 100 / pipsz. At 50% size on a 1920-wide project, hOffset = 960 ×
            // (2 − 1) = 960; at 100% both offsets are zero.
            float vOffset = vidHeight / 2 * ((1 / pipsz * 100) - 1);

            float xCoord = 0;
            float yCoord = 0;

            // After this step pos 0 becomes spot 1 and pos 8 becomes spot 9.
            pos = pos + 1;
            if (pos == 3 || pos == 6 || pos == 9)
            {
                xCoord = -hOffset;
            }

            if (pos == 1 || pos == 4 || pos == 7)
            {
                xCoord = hOffset;
            }

            if (pos == 7 || pos == 8 || pos == 9)
            {
                yCoord = -vOffset;
            }

            if (pos == 1 || pos == 2 || pos == 3)
            {
                yCoord = vOffset;
            }


            VideoMotionVertex offsetCoords = new VideoMotionVertex(xCoord, yCoord);

            /*
             * move the corners of the V motion keyframe by calling "MoveBy" and passing
             * a reference to the just created "VideoMotionVertex" object to offset by
             */
            keyframe.MoveBy(offsetCoords);

        }// End MoveKeyframe

        /// <summary>
        /// Counts the selected events across every track whose media type equals mediaType; returns
        /// zero when none are selected.
        /// </summary>
        public int GetSelectionCount(MediaType mediaType)
        {
            int retVal = 0;

            /*
             * step through each track in the active project
             */
            foreach (Track track in Vegas.Project.Tracks)
            {
                /*
                 * check to see if the media type of the track matches our target.
                 */
                {
                    if (track.MediaType == mediaType)
                    {
                        /*
                         * step through all of the events on the track.
                         */
                        foreach (TrackEvent trackEvent in track.Events)
                        {
                            /*
                             * if the event is selected, increment our counter.
                             */
                            if (trackEvent.Selected)
                            {
                                retVal++;
                            }
                        }
                    }
                }
            }

            /*
             * return the total number of selected events. 
             */
            return retVal;

        }

        /// <summary>
        /// Returns the video stream that the event's active take points to, looked up by the take's
        /// media path in the project's media pool. Any failure, including a missing take or missing
        /// media, shows the exception message and returns null.
        /// </summary>
        public MediaStream GetActiveMediaStream(TrackEvent trackEvent)
        {

            try
            {
                /*
                 * verify that the take is valid
                 */
                if (!trackEvent.ActiveTake.IsValid())
                {
                    throw new ArgumentException("empty or invalid take");
                }

                // The media is found again through the pool by path rather than read from the
                // take, so media that has left the pool counts as missing.
                Media media = Vegas.Project.MediaPool.Find(trackEvent.ActiveTake.MediaPath);
                if (media == null)
                {
                    MessageBox.Show("missing media");
                    throw new ArgumentException("missing media");
                }
                // The take's StreamIndex is used as the index among video streams, so this suits
                // events whose active take is a video stream.
                MediaStream stream = media.Streams.GetItemByMediaType(MediaType.Video, trackEvent.ActiveTake.StreamIndex);
                return stream;
            }
            catch (Exception e)
            {
                // Every exception from the block above ends here, so callers receive null instead
                // of an exception.
                MessageBox.Show(e.Message);
                return null;
            }

        }// End GetActiveMediaStream

        /// <summary>
        /// Shrinks one side of the keyframe about its centre so that the keyframe's aspect,
        /// corrected by the media pixel aspect, equals dAspectOut. Rotation is taken out first so
        /// the sides can be measured along the axes, then put back.
        /// </summary>
        public void MatchOutputAspect(VideoMotionKeyframe keyframe, double dMediaPixelAspect, double dAspectOut)
        {
            try
            {
                double rotation = keyframe.Rotation;

                // With the rotation removed, TopRight − TopLeft is the width and BottomLeft −
                // TopLeft is the height; measured while rotated, these would be slanted lengths.
                keyframe.RotateBy(-rotation);

                float kfWidth = Math.Abs(keyframe.TopRight.X - keyframe.TopLeft.X);
                float kfHeight = Math.Abs(keyframe.BottomLeft.Y - keyframe.TopLeft.Y);

                // Example with a 1920 × 1080 keyframe, pixel aspect 1.0 and output 4:3: 1.778 is
                // not below 1.333, so amt = 0.75 and the width shrinks to 1440 about the centre.
                double dAspectKeyframe = dMediaPixelAspect * kfWidth / kfHeight;

                float center_Y = keyframe.Center.Y;
                float center_X = keyframe.Center.X;

                double amt;

                VideoMotionBounds bounds = new VideoMotionBounds(keyframe.TopLeft, keyframe.TopRight, keyframe.BottomRight, keyframe.BottomLeft);
                // A keyframe narrower than the output gets a shorter height; otherwise it gets a
                // narrower width. Either way amt is at most 1, so the box only shrinks.
                if (dAspectKeyframe < dAspectOut)
                {
                    amt = dAspectKeyframe / dAspectOut;

                    bounds.TopLeft.Y = (bounds.TopLeft.Y - center_Y) * (float)amt + center_Y;
                    bounds.TopRight.Y = (bounds.TopRight.Y - center_Y) * (float)amt + center_Y;
                    bounds.BottomLeft.Y = (bounds.BottomLeft.Y - center_Y) * (float)amt + center_Y;
                    bounds.BottomRight.Y = (bounds.BottomRight.Y - center_Y) * (float)amt + center_Y;
                }
                else
                {
                    amt = dAspectOut / dAspectKeyframe;

                    bounds.TopLeft.X = (bounds.TopLeft.X - center_X) * (float)amt + center_X;
                    bounds.TopRight.X = (bounds.TopRight.X - center_X) * (float)amt + center_X;
                    bounds.BottomLeft.X = (bounds.BottomLeft.X - center_X) * (float)amt + center_X;
                    bounds.BottomRight.X = (bounds.BottomRight.X - center_X) * (float)amt + center_X;
                }
                keyframe.Bounds = bounds;

                // The saved angle is applied again after the new bounds, so the final keyframe has
                // its old rotation.
                keyframe.RotateBy(rotation);

            }
            catch
            {
                // The keyframe keeps whatever edits were made before the failure.
            }

        }// End MatchOutputAspect

        /// <summary>
        /// Sets an event's playback rate while keeping the same stretch of media in view. Any
        /// existing rate is undone first (length and take offset multiplied by it, rate set to 1),
        /// then the new rate is applied by dividing both. Example: length 10 s at rate 2 with
        /// offset 4 s becomes 20 s and 8 s; at rate 0.5 it then becomes 40 s and 16 s.
        /// </summary>
        public void SetPBRate(TrackEvent evnt, float PBRate)
        {
            double dbl;
            Timecode tcl = null;
            // The undo step runs only for a rate other than 1, since at rate 1 multiplying would
            // change nothing.
            if (evnt.PlaybackRate != 1)
            {
                dbl = evnt.Length.ToMilliseconds();
                dbl *= evnt.PlaybackRate;
                evnt.Length = new Timecode(dbl);
                tcl = new Timecode(evnt.ActiveTake.Offset.ToMilliseconds() * evnt.PlaybackRate);
                evnt.PlaybackRate = 1;
                evnt.ActiveTake.Offset = tcl;
            }
            // In both steps the new take offset is written after the rate is set, using the value
            // computed beforehand.
            dbl = evnt.Length.ToMilliseconds();
            dbl /= PBRate;
            evnt.Length = new Timecode(dbl);
            tcl = new Timecode(evnt.ActiveTake.Offset.ToMilliseconds() / PBRate);
            evnt.PlaybackRate = PBRate;
            evnt.ActiveTake.Offset = tcl;
        }

        /// <summary>
        /// Returns true only when the stored string is at least 28 characters long, has a 3 at
        /// index 8 and a 2 at index 20, and its characters 24–27 equal CKS of its first 23
        /// characters. Null, short or non-numeric input ends in the catch and returns false.
        /// </summary>
        public Boolean Full(String krate)
        {
            try
            {
                if (krate.Length >= 28 && krate.Substring(8, 1) == "3" && krate.Substring(20, 1) == "2")
                {
                    // The checksum is computed over the first 23 characters, which stops just
                    // before the separator at index 23.
                    string checkkrate = CKS(krate.Substring(0, 23));
                    if (krate.Substring(24, 4) == checkkrate)
                    {
                        //good
                        return true;
                    }
                    else
                    {
                        //bad
                        return false;
                    }
                }
                else
                {
                    //bad
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Adds the five three-digit numbers found at indexes 8–22, masks the sum with one of two
        /// constants chosen by the digit at index 8, and returns the result as four digits.
        /// Non-numeric groups make Convert throw a FormatException, and strings shorter than 23
        /// characters throw in Substring.
        /// </summary>
        public String CKS(String csum)
        {
            int cksum = 0;
            cksum += Convert.ToInt32(csum.Substring(8, 3));
            cksum += Convert.ToInt32(csum.Substring(11, 3));
            cksum += Convert.ToInt32(csum.Substring(14, 3));
            cksum += Convert.ToInt32(csum.Substring(17, 3));
            cksum += Convert.ToInt32(csum.Substring(20, 3));

            int retnum = 0;
            if (csum.Substring(8, 1) == "3")
            {
                retnum = cksum & 9765;
            }
            else
            {
                retnum = cksum & 2656;
            }

            // The three tests add up, so 7 gets three zeros ("0007"), 42 gets two ("0042") and 512
            // gets one ("0512"); both masks keep the result below 10000, so four digits always
            // suffice.
            String key = "";

            if (retnum < 10)
            {
                key += "0";
            }
            if (retnum < 100)
            {
                key += "0";
            }
            if (retnum < 1000)
            {
                key += "0";
            }
            key += Convert.ToString(retnum);

            return key;
        } // End CKS

        /// <summary>
        /// Builds a trial string of 28 characters. With null or empty input it builds a new one:
        /// prefix, random digits, then the current date written into two places. With existing
        /// input it keeps the parts that hold the first date, puts today's date into the other
        /// places, and recomputes the checksum.
        /// </summary>
        public String dk(String ok)
        {
            String retstr = "";
            DateTime dt = System.DateTime.Now;
            String sstr = "";
            if (ok == "" || ok == null)
            {
                // Layout of the fresh string: prefix at 0–3, three random digits at 4–6, a dash at
                // 7, a digit at 8, year at 9–10, a 9 at 11, month at 12–13, year at 14–15, day at
                // 16–17, month at 18–19, a 1 at 20, day at 21–22, a dash at 23 and the checksum at
                // 24–27.
                retstr = "JET-";
                Random r = new Random();
                sstr = Convert.ToString((Convert.ToInt32(r.Next()) * 8) + 1).Substring(1, 1);
                retstr += sstr;
                sstr = Convert.ToString((Convert.ToInt32(r.Next()) * 8) + 1).Substring(1, 1);
                retstr += sstr;
                sstr = Convert.ToString((Convert.ToInt32(r.Next()) * 8) + 1).Substring(1, 1);
                retstr += sstr + "-";
                sstr = Convert.ToString((Convert.ToInt32(r.Next()) * 8) + 1).Substring(1, 1);
                // A digit of 3 or 4 at this position is replaced with 0. Full looks for a 3 at
                // position 8, so a freshly generated string never passes Full, and creg reads a 4
                // there as an expired trial.
                if (sstr == "3" || sstr == "4") { sstr = "0"; }
                retstr += sstr;
                // Convert.ToString(dt.Year).Substring(2, 2) keeps the last two digits of a
                // four-digit year; month and day are padded with a leading zero to two digits.
                retstr += Convert.ToString(dt.Year).Substring(2, 2);
                retstr += "9";
                if (dt.Month < 10)
                {
                    retstr += "0" + Convert.ToString(dt.Month);
                }
                else
                {
                    retstr += Convert.ToString(dt.Month);
                }
                retstr += Convert.ToString(dt.Year).Substring(2, 2);
                if (dt.Day < 10)
                {
                    retstr += "0" + Convert.ToString(dt.Day);
                }
                else
                {
                    retstr += Convert.ToString(dt.Day);
                }
                if (dt.Month < 10)
                {
                    retstr += "0" + Convert.ToString(dt.Month);
                }
                else
                {
                    retstr += Convert.ToString(dt.Month);
                }
                retstr += "1";
                if (dt.Day < 10)
                {
                    retstr += "0" + Convert.ToString(dt.Day);
                }
                else
                {
                    retstr += Convert.ToString(dt.Day);
                }
                retstr += "-";
                sstr = CKS(retstr);
                retstr += sstr;
                return retstr;
            }
            // Renewal keeps indexes 0–11 and the day and month at 16–19, so the date in the year,
            // day and month fields at 9–10 and 16–19 stays as it was first written. Only the month
            // and year at 12–15 and the day at 21–22 are set to today.
            retstr = ok.Substring(0, 12);
            if (dt.Month < 10)
            {
                retstr += "0";
            }
            retstr += Convert.ToString(dt.Month) + Convert.ToString(dt.Year).Substring(2, 2);
            // These five characters carry over the old day, old month and the 1 at index 20, which
            // keeps the 2-at-index-20 shape that Full tests.
            retstr += ok.Substring(16, 5);
            if (dt.Day < 10)
            {
                retstr += "0";
            }
            retstr += Convert.ToString(dt.Day) + "-";
            sstr = CKS(retstr);
            retstr += sstr;
            return retstr;
        }

        /// <summary>
        /// Deselects every track, then selects named video tracks except those named MasterOverlay,
        /// MasterTally, MasterTally2 or Master, and also selects every audio track unless NoAud is
        /// set.
        /// </summary>
        public void selectNamedVideoTracks(Boolean NoAud)
        {
            foreach (Track pTrack in Vegas.Project.Tracks)
            {
                // Clearing first means the resulting selection depends only on the rules below,
                // not on what was selected before.
                pTrack.Selected = false;

                if ((pTrack.Name != null))
                {
                    if ((!pTrack.Name.Equals("")) && (pTrack.MediaType == MediaType.Video))
                    {
                        pTrack.Selected = true;
                    }
                    if (pTrack.Name.Equals("MasterOverlay"))
                    {
                        pTrack.Selected = false;
                    }
                    if (pTrack.Name.Equals("MasterTally"))
                    {
                        pTrack.Selected = false;
                    }
                    if (pTrack.Name.Equals("MasterTally2"))
                    {
                        pTrack.Selected = false;
                    }
                    if (pTrack.Name.Equals("Master"))
                    {
                        pTrack.Selected = false;
                    }
                }

                // This test runs apart from the name checks, so with NoAud false an audio track is
                // selected even when it has no name or a Master name.
                if ((!NoAud) && (pTrack.MediaType == MediaType.Audio))
                {
                    pTrack.Selected = true;
                }

            }

        }// End selectNamedVideoTracks


        /// <summary>
        /// Clears the Selected flag on every event on every track; DeselectAllEvents and
        /// SelectAllEvents touch only events whose flag needs to change.
        /// </summary>
        public void DeselectAllEvents()
        {
            foreach (Track pTrack in Vegas.Project.Tracks)
            {
                foreach (TrackEvent pEvent in pTrack.Events)
                {
                    if (pEvent.Selected)
                    {
                        pEvent.Selected = false;
                    }

                }
            }

        }// End DeselectAllEvents


        public void SelectAllEvents()
        {
            foreach (Track pTrack in Vegas.Project.Tracks)
            {
                foreach (TrackEvent pEvent in pTrack.Events)
                {
                    if (!pEvent.Selected)
                    {
                        pEvent.Selected = true;
                    }

                }
            }

        }// End SelectAllEvents


        /// <summary>
        /// Copies MyEvent to Mtrack at its own start, cuts off anything before MasterStart, then
        /// sets the copy's take offset and length so it plays MyEvent's media from MasterStart for
        /// MasterLength. Example: an event starting at 4 s with offset 1 s and MasterStart 10 s is
        /// split 6 s in, and the kept piece gets offset 7 s.
        /// </summary>
        public TrackEvent DuplicateToMaster(TrackEvent MyEvent, Track Mtrack, Timecode MasterStart, Timecode MasterLength)
        {
            /*
             * copy the event onto the target track.  The Track Events collection will automatically update.
             */
            TrackEvent evnt = MyEvent.Copy(Mtrack, MyEvent.Start);

            // A MasterStart at or before the event's start gives zero or less and no split; the
            // copy then keeps its start and is only re-offset and resized.
            Timecode splitAt = MasterStart - MyEvent.Start;

            if (splitAt > (new Timecode(0)))
            {
                TrackEvent newEvnt = evnt.Split(splitAt);
                Mtrack.Events.Remove(evnt);
                evnt = newEvnt;
            }


            /*
            * adjust its start and length.  They are expressed in units of Timecode.
            */
            evnt.ActiveTake.Offset = MasterStart - MyEvent.Start + MyEvent.ActiveTake.Offset;
            evnt.Length = MasterLength;

            return evnt;

        }

        /// <summary>
        /// When RemPIP is set, removes every motion keyframe from the event and adds a single fresh
        /// keyframe at time zero. The event must be a VideoEvent, or the cast throws.
        /// </summary>
        public void RemovePIP(TrackEvent MyEvent, Boolean RemPIP)
        {
            VideoEvent mevnt = null;
            if (RemPIP)
            {
                //signal to remove pip
                mevnt = (VideoEvent)MyEvent;
                VideoMotionKeyframes mVideoMC = mevnt.VideoMotion.Keyframes;
                // Going from the last index down keeps each remaining index valid as items are
                // removed.
                for (int i = mVideoMC.Count - 1; i >= 0; i--)
                {
                    VideoMotionKeyframe pVideoMC = mVideoMC[i];
                    mVideoMC.Remove(pVideoMC);
                }

                // The fresh keyframe is built with only a time, so it takes the default pan/crop
                // of the event, not the removed framing.
                VideoMotionKeyframe newKeyframe = new VideoMotionKeyframe(new Timecode(0));
                mVideoMC.Add(newKeyframe);

            }
        }




        /// <summary>
        /// Trial gate run against the current user's registry. An empty value is created once,
        /// guarded by the "ic" flag; a value that passes Full is accepted outright. Otherwise the
        /// two stored dates decide: the run fails if the stored recent date lies ahead of now or
        /// more than 15 days have passed since the first date. Each later day renews the string
        /// through dk.
        /// </summary>
        public Boolean creg()
        {
            String rk = "";
            Boolean good = false;

            RegistryKey myKey = Registry.CurrentUser.CreateSubKey(@"Software\Sony Media Software\Vegas\Scripts\");
            rk = (string)myKey.GetValue("Excalibur5", "");
            // A value too short to hold the full layout is handled as if no value were stored.
            if (rk.Length < 28) { rk = ""; }

            if (rk == "" || rk == null)
            {
                String icheck = (string)myKey.GetValue("ic", "q");
                // "q" is the default returned when the flag is absent, so only a first install
                // takes this branch; the flag is written straight after.
                if (icheck == "q")
                {
                    rk = dk(rk);
                    myKey.SetValue("ic", "1");
                    myKey.SetValue("Excalibur5", rk);
                    Registry.LocalMachine.Flush();
                    MessageBox.Show("Thank you for testing Excalibur. It will continue to run for 15 more days.");
                    return true;
                }
                else
                {
                    MessageBox.Show("The demo has been previously installed and cannot be installed again. Please go to Help-About and enter the full registration code");                  
                    return false;
                }
            }
            else
            {
                // A value that passes Full skips everything below and good, now true, is returned
                // at the end.
                good = Full(rk);
                if (!good)
                {
                    DateTime instdate = System.DateTime.Now.AddDays(20);
                    DateTime lastrun = System.DateTime.Now.AddDays(20);
                    DateTime currdate = System.DateTime.Now;

                    System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
                    // A 4 at index 8 leaves both dates 20 days ahead, so the currdate < instdate
                    // test below is true and the run ends as expired.
                    if (rk.Substring(8, 1) != "4")
                    {
                        // Both dates are parsed as MM/dd/yy under en-US rules. instdate takes its
                        // fields from 12–13, 21–22 and 14–15, which dk rewrites on renewal;
                        // lastrun takes its fields from 18–19, 16–17 and 9–10, which keep the
                        // first date. A malformed date throws out of creg.
                        instdate = Convert.ToDateTime(rk.Substring(12, 2) + "/" + rk.Substring(21, 2) + "/" + rk.Substring(14, 2), enUS);
                        lastrun = Convert.ToDateTime(rk.Substring(18, 2) + "/" + rk.Substring(16, 2) + "/" + rk.Substring(9, 2), enUS);
                    }
                    // A recent date later than now sends the run down the expiry path.
                    if (currdate < instdate)
                    {
                        MessageBox.Show("The demo has expired. Please go to Help-About and enter the full registration code");
                        rk = "";
                        myKey.SetValue("Excalibur5", rk);
                        Registry.LocalMachine.Flush();
                        // Full of an empty string is false, so this path and the matching one
                        // below always return false.
                        good = Full(rk);
                        if (!good)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // lastrun is parsed at midnight, so the limit is midnight 15 days after
                        // the first date.
                        DateTime updateLimit = lastrun.AddDays(15);
                        if (currdate <= updateLimit)
                        {
                            if (instdate.Date != currdate.Date)
                            {
                                // Convert.ToInt32 rounds the remaining days, so 5.25 days left
                                // reads as 5. The string is renewed at most once per calendar day,
                                // since a run on the same date skips this block.
                                MessageBox.Show("Thank you for testing Excalibur. It will continue to run for " + Convert.ToInt32((updateLimit.Subtract(currdate).TotalDays)) + " more days.");
                                rk = dk(rk);
                                myKey.SetValue("Excalibur5", rk);
                                Registry.LocalMachine.Flush();
                            }
                            return true;
                        }
                        else
                        {
                            MessageBox.Show("The demo has expired. Please go to Help-About and enter the full registration code");
                            rk = "";
                            myKey.SetValue("Excalibur5", rk);
                            Registry.LocalMachine.Flush();
                            good = Full(rk);
                            if (!good)
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return good;

        } // End creg


        /// <summary>
        /// Reads a transition name, and an optional preset, from a marker text that holds "T:"
        /// after its first character, and sets that transition on the event's fade-in. A "T:" at
        /// index 0 is ignored because the search demands an index above zero. The shortcuts T:!,
        /// T:@, T:# and T:$ swap the text for the name held in t1 to t4.
        /// </summary>
        public void ProcessTransition(String MText, TrackEvent MyEvent, String t1, String t2, String t3, String t4)
        {
            String strMtext = MText;
            String transitionName = "";
            String presetName = "";
            // ToUpper is used only to find "T:"; names are taken from the original text, so their
            // case is kept.
            if (strMtext.ToUpper().IndexOf("T:") > 0)
            {
                //special case
                if (strMtext.ToUpper().IndexOf("T:!") > 0)
                {
                    // After a swap the text starts with "T:" at index 0, so later shortcut tests
                    // match only if the inserted name itself holds a shortcut after its first
                    // character.
                    strMtext = "T:" + t1.Substring(0) + ":";
                }
                if (strMtext.ToUpper().IndexOf("T:@") > 0)
                {
                    strMtext = "T:" + t2.Substring(0) + ":";
                }
                if (strMtext.ToUpper().IndexOf("T:#") > 0)
                {
                    strMtext = "T:" + t3.Substring(0) + ":";
                }
                if (strMtext.ToUpper().IndexOf("T:$") > 0)
                {
                    strMtext = "T:" + t4.Substring(0) + ":";
                }


                Boolean inLabel = true;
                // Characters up to the first ':' form the name and all the rest form the preset,
                // with every ':' dropped; "xT:Cross Fade:Smooth" gives the name "Cross Fade" and
                // the preset "Smooth".
                for (int ctr = strMtext.ToUpper().IndexOf("T:") + 2; ctr < strMtext.Length; ctr++)
                {
                    if (strMtext.Substring(ctr, 1) == ":")
                    {
                        //A : signals that the transition label is before the :, any text after the : is for a preset.
                        inLabel = false;
                    }
                    else if (inLabel)
                    {
                        transitionName = transitionName + strMtext.Substring(ctr, 1);
                    }
                    else
                    {
                        presetName = presetName + strMtext.Substring(ctr, 1);
                    }

                }

            }

            // Names of one character or none are skipped, so a bare "T:" does nothing.
            if (transitionName.Length > 1)
            {
                /*
                 * find the specific transition we want to use from the
                 * collection of installed transitions
                 */

                PlugInNode transitionPlugIn = Vegas.Transitions.GetChildByName(transitionName);

                /*
                 * use the plugIn object to create a new transition effect
                 */

                Effect desiredTransition = new Effect(transitionPlugIn);


                // The preset is applied after the effect is attached and only when it is longer
                // than one character; otherwise the transition's default preset stays.
                MyEvent.FadeIn.Transition = desiredTransition;
                if (presetName.Length > 1) { desiredTransition.Preset = presetName; }

            }

        } //End ProcessTransition


        /// <summary>
        /// Applies marker-driven fade removal and dissolves to an event and the event before it on
        /// the track. The character at index 1 picks the mode: D splits the overlap, B extends only
        /// this event, A extends only the previous one, and C or any other letter leaves both as
        /// they are. With no mode letter, AllowNoD, DefDis or a transition can insert D, B or A
        /// according to DissPos 0, 1 or 2.
        /// </summary>
        public void ProcessDissolve(String MText, TrackEvent MyEvent, bool AllowNoD, bool DefDis, Timecode DefaultDissolveLength, Int32 DissPos, String RemFade)
        {

            String strMtext = MText;
            Boolean hasTransition = false;
            // RemFade "B" clears both fades, "F" the fade-in and "E" the fade-out; any other value
            // leaves both.
            if (RemFade == "B")
            {
                MyEvent.FadeIn.Length = new Timecode(0);
                MyEvent.FadeOut.Length = new Timecode(0);
            }
            if (RemFade == "F")
            {
                MyEvent.FadeIn.Length = new Timecode(0);
            }
            if (RemFade == "E")
            {
                MyEvent.FadeOut.Length = new Timecode(0);
            }
            // Everything from "T:" on belongs to ProcessTransition and is cut off here, though a
            // transition still leads to a dissolve through hasTransition below.
            if (strMtext.ToUpper().IndexOf("T:") > 0)
            {
                hasTransition = true;
                strMtext = strMtext.Substring(0, strMtext.ToUpper().IndexOf("T:"));
            }

            // The mode letter goes right after the first character, so "x1:00" with DissPos 1
            // becomes "xB1:00"; DissPos values other than 0–2 leave the text alone.
            if (AllowNoD && strMtext.Length > 1 && !(strMtext.ToUpper().Substring(1, 1) == "D") && !(strMtext.ToUpper().Substring(1, 1) == "C") && !(strMtext.ToUpper().Substring(1, 1) == "A") && !(strMtext.ToUpper().Substring(1, 1) == "B"))
            {
                switch (DissPos)
                {
                    case 0:
                        strMtext = strMtext.Substring(0, 1) + "D" + strMtext.Substring(1);
                        break;
                    case 1:
                        strMtext = strMtext.Substring(0, 1) + "B" + strMtext.Substring(1);
                        break;
                    case 2:
                        strMtext = strMtext.Substring(0, 1) + "A" + strMtext.Substring(1);
                        break;
                    default:
                        break;
                }
            }


            // A one-character text becomes that character plus C, so it gets no dissolve; an empty
            // text throws in Substring.
            if (!(strMtext.Length > 1)) { strMtext = strMtext.Substring(0, 1) + "C"; }
            else
            {
                if ((DefDis || hasTransition) && !strMtext.ToUpper().Substring(1, 1).Equals("D") && !strMtext.ToUpper().Substring(1, 1).Equals("A") && !strMtext.ToUpper().Substring(1, 1).Equals("B") && !strMtext.ToUpper().Substring(1, 1).Equals("C"))
                {
                    switch (DissPos)
                    {
                        case 0:
                            strMtext = strMtext.Substring(0, 1) + "D" + strMtext.Substring(1);
                            break;
                        case 1:
                            strMtext = strMtext.Substring(0, 1) + "B" + strMtext.Substring(1);
                            break;
                        case 2:
                            strMtext = strMtext.Substring(0, 1) + "A" + strMtext.Substring(1);
                            break;
                        default:
                            break;
                    }
                }

            }

            // In all three modes the two events end up overlapping by twice dissolveMs, provided
            // the previous event ended where this one started. The modes differ only in which
            // event is extended.
            if (strMtext.ToUpper().Substring(1, 1).Equals("D") || strMtext.ToUpper().Substring(1, 1).Equals("B") || strMtext.ToUpper().Substring(1, 1).Equals("A"))
            {
                double orgStart = MyEvent.Start.ToMilliseconds();
                double orgLength = MyEvent.Length.ToMilliseconds();
                double dissolveMs = DefaultDissolveLength.ToMilliseconds();
                // Text after the mode letter is parsed as a timecode and halved, while the default
                // length is used whole.
                if (!strMtext.Substring(2).Equals(""))
                {
                    dissolveMs = new Timecode(strMtext.Substring(2)).ToMilliseconds() / 2;
                }

                // Example for D with dissolveMs 500: the start moves from 10000 to 9500 ms, the
                // length grows by 500, and the take offset drops by 500 so the media stays in
                // place; the previous event then grows by 500 to end at 10500.
                orgStart -= (dissolveMs);
                orgLength += (dissolveMs);

                Take swapTake = MyEvent.ActiveTake;
                Timecode swapOffset = new Timecode(swapTake.Offset.ToMilliseconds() - dissolveMs);
                // For B the left extension is doubled, to 9000 ms in the example, and the previous
                // event is left alone below.
                if (strMtext.ToUpper().Substring(1, 1).Equals("B"))
                {
                    orgStart -= (dissolveMs);
                    orgLength += (dissolveMs);
                    swapOffset = new Timecode(swapOffset.ToMilliseconds() - dissolveMs);
                }

                // In A mode this event is not moved at all; the whole overlap comes from
                // lengthening the previous event.
                if (!strMtext.ToUpper().Substring(1, 1).Equals("A"))
                {
                    MyEvent.AdjustStartLength(new Timecode(orgStart), new Timecode(orgLength), false);
                    swapTake.Offset = swapOffset;
                }

                // The first event on the track has no neighbour to extend, so only its own change
                // applies.
                if (MyEvent.Index > 0)
                {

                    TrackEvent prevEvent = null;
                    if (MyEvent.Index == 0)
                    {
                        prevEvent = null;
                    }
                    else
                    {
                        prevEvent = MyEvent.Track.Events[MyEvent.Index - 1];
                    }
                    if (prevEvent != null)
                    {

                        // The previous event keeps its start and only grows, by dissolveMs for D
                        // and twice that for A.
                        orgStart = prevEvent.Start.ToMilliseconds();
                        orgLength = prevEvent.Length.ToMilliseconds();
                        orgLength += (dissolveMs);
                        if (strMtext.ToUpper().Substring(1, 1).Equals("A"))
                        {
                            orgLength += (dissolveMs);
                        }
                        if (!strMtext.ToUpper().Substring(1, 1).Equals("B"))
                        {
                            prevEvent.AdjustStartLength(new Timecode(orgStart), new Timecode(orgLength), true);
                        }
                    }
                }
            }
        } //End ProcessDissolve

        /// <summary>
        /// Returns the first selected event found across tracks in project order, or null when none
        /// is selected.
        /// </summary>
        public TrackEvent FindSelectedEvent()
        {
            foreach (Track track in Vegas.Project.Tracks)
            {
                foreach (TrackEvent evnt in track.Events)
                {
                    if (evnt.Selected)
                    {
                        return evnt;
                    }
                }
            }//end for each
            return null;
        }

        /// <summary>
        /// Returns the event listed just before the first selected one, reading every track's
        /// events as one list, so it may lie on an earlier track. If the very first event is
        /// selected it is returned itself; with nothing selected the result is null.
        /// </summary>
        public TrackEvent FindPreviousEvent()
        {
            TrackEvent retval = null;

            foreach (Track track in Vegas.Project.Tracks)
            {
                foreach (TrackEvent evnt in track.Events)
                {
                    if (retval == null)
                    {
                        retval = evnt;
                    }
                    if (evnt.Selected)
                    {
                        return retval;
                    }
                    retval = evnt;
                }
            }//end for each
            return null;
        }


        /// <summary>
        /// For each marker after OrgCursor whose label does not start with '&gt;', finds the Mtrack
        /// event under the marker and adds takes to it from events on selected tracks under the
        /// same point. Each added take is lined up to the marker. Processing stops after the marker
        /// labelled "END", which is still handled itself.
        /// </summary>
        public void AddMCTakes(Track Mtrack, Timecode OrgCursor)
        {
            TrackEvent MyEvent = null;
            Boolean FoundEnd = false;
            foreach (Marker marker in Vegas.Project.Markers)
            {
                Timecode pos = marker.Position;
                // FoundEnd blocks only later markers; the '>' test reads the first character, so
                // an empty label throws.
                if (pos > OrgCursor && !FoundEnd && !marker.Label.Substring(0, 1).ToUpper().Equals(">"))
                {
                    Vegas.Cursor = pos;
                    String label = marker.Label;
                    // The cursor is moved to each marker as it is processed, so the cursor ends at
                    // the last handled marker.
                    if (label.Equals("END"))
                    {
                        FoundEnd = true;
                    }
                    MyEvent = null;
                    // If several Mtrack events cover the point, the last one listed wins; looping
                    // is turned off on each covering event, which must be a VideoEvent for the
                    // cast.
                    foreach (TrackEvent evnt in Mtrack.Events)
                    {
                        if (evnt.Start.ToMilliseconds() <= pos.ToMilliseconds() && (evnt.Start.ToMilliseconds() + evnt.Length.ToMilliseconds()) > pos.ToMilliseconds())
                        {
                            MyEvent = evnt;
                            ((VideoEvent)MyEvent).Loop = false;
                        }
                    }
                    if (MyEvent != null)
                    {
                        String mcpath = MyEvent.ActiveTake.MediaPath;
                        Boolean masterSeenVid = false;
                        // First pass: events with the master event's media path are skipped, and
                        // other events only add takes once such a match has been seen in track
                        // order, so this pass covers events after the first match.
                        foreach (Track currTrack in Vegas.Project.Tracks)
                        {
                            if (currTrack.Selected)
                            {
                                foreach (TrackEvent evt in currTrack.Events)
                                {
                                    if (evt.Start.ToMilliseconds() <= pos.ToMilliseconds() && (evt.Start.ToMilliseconds() + evt.Length.ToMilliseconds()) > pos.ToMilliseconds())
                                    {
                                        Take etake = evt.ActiveTake;
                                        String takeName = etake.Name;
                                       
                                        if (mcpath != etake.MediaPath)
                                        {
                                            // Each stream of the master event's media type adds
                                            // its own take, so media with several such streams
                                            // adds several takes.
                                            if (masterSeenVid)
                                            {
                                                Media media = new Media(etake.MediaPath);
                                                foreach (MediaStream stream in media.Streams)
                                                {
                                                    if (stream.MediaType == MyEvent.MediaType)
                                                    {
                                                        /*
                                                         * add a take (representing the media) to the event
                                                         */
                                                        Take take = new Take(stream, false, takeName);

                                                        MyEvent.Takes.Add(take);
                                                        Timecode tmpoffset = pos - MyEvent.Start;
                                                        // The new take offset is the source take offset plus
                                                        // the source's time to the marker, minus the Mtrack
                                                        // event's time to the marker. This keeps both takes
                                                        // aligned at pos.
                                                        take.Offset = etake.Offset - tmpoffset + (pos - evt.Start);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            masterSeenVid = true;
                                        }
                                    }
                                }
                            }
                        }
                        // Second pass: the same scan with the test reversed adds takes only before
                        // the first match is seen. With the first pass, every covering event whose
                        // path differs from the master's is used once; with no match, all of them
                        // come from this pass.
                        Boolean masterSeenAud = false;
                        foreach (Track currTrack in Vegas.Project.Tracks)
                        {
                            if (currTrack.Selected)
                            {
                                foreach (TrackEvent evt in currTrack.Events)
                                {
                                    if (evt.Start.ToMilliseconds() <= pos.ToMilliseconds() && (evt.Start.ToMilliseconds() + evt.Length.ToMilliseconds()) > pos.ToMilliseconds())
                                    {
                                        Take etake = evt.ActiveTake;
                                        String takeName = etake.Name;
                                        if (mcpath != etake.MediaPath)
                                        {
                                            if (!masterSeenAud)
                                            {
                                                Media media = new Media(etake.MediaPath);
                                                foreach (MediaStream stream in media.Streams)
                                                {
                                                    if (stream.MediaType == MyEvent.MediaType)
                                                    {
                                                        /*
                                                         * add a take (representing the media) to the event
                                                         */
                                                        Take take = new Take(stream, false, takeName);

                                                        MyEvent.Takes.Add(take);
                                                        // Example: master event at 100 s, marker at 130 s,
                                                        // source event at 120 s with take offset 5 s:
                                                        // tmpoffset 30 s gives an offset of 5 − 30 + 10 =
                                                        // −15 s. At the marker both takes then play media
                                                        // time 15 s.
                                                        Timecode tmpoffset = pos - MyEvent.Start;
                                                        take.Offset = etake.Offset - tmpoffset + (pos - evt.Start);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            masterSeenAud = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // MyEvent is cleared for each marker so one marker's event never carries over to
                // the next.
                MyEvent = null;
            }
           

        }

        /// <summary>
        /// Keeps markers whose label starts with '&gt;' and deletes all others; when LMark is false
        /// the leading '&gt;' is also stripped from the kept labels. An empty label throws on the
        /// first-character test.
        /// </summary>
        public void RemoveExtraMarkers(bool LMark)
        {
            Markers markers = Vegas.Project.Markers;

            // Walking from the last index down means a removal shifts only markers already
            // visited.
            for (int ctr = Vegas.Project.Markers.Count - 1; ctr >= 0; ctr--)
            {
                String firstChar = markers[ctr].Label.Substring(0, 1).ToUpper();
                if (firstChar.Equals(">"))
                {
                    if (!LMark) { markers[ctr].Label = markers[ctr].Label.Substring(1); }
                }
                else
                {
                    Vegas.Project.Markers.Remove(markers[ctr]);
                }
            }
        }//End RemoveExtraMarkers

        /// <summary>
        /// Returns the first envelope of the given type on the track, or null; FindBusEnvelope and
        /// FindVEEnvelope do the same for bus tracks and video events.
        /// </summary>
        public Envelope FindEnvelope(Track track, EnvelopeType etype)
        {
            foreach (Envelope env in track.Envelopes)
            {
                if (env.Type == etype)
                {
                    return env;
                }
            }
            return null;
        }

        public Envelope FindBusEnvelope(BusTrack track, EnvelopeType etype)
        {
            foreach (Envelope env in track.Envelopes)
            {
                if (env.Type == etype)
                {
                    return env;
                }
            }
            return null;
        }

        public Envelope FindVEEnvelope(VideoEvent mevnt, EnvelopeType etype)
        {
            foreach (Envelope env in mevnt.Envelopes)
            {
                if (env.Type == etype)
                {
                    return env;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets or adds a velocity point at markLoc on every selected video event that strictly
        /// contains it. The value is the label as a percentage, or the current envelope value when
        /// the label is empty. The ruler start is zeroed during the work and restored afterwards,
        /// also when a label that is not a number throws.
        /// </summary>
        public void SetVelocityPoint(Timecode markLoc, String markLabel)
        {
            /*
             * temporarily set the ruler start time to zero so we can locate
             * the event that contains our marker
             */
            Timecode origStartTime = Vegas.Project.Ruler.StartTime;
            Vegas.Project.Ruler.StartTime = new Timecode(0);
            try
            {
                foreach (Track track in Vegas.Project.Tracks)
                {
                    if (track.IsVideo())
                    {
                        foreach (TrackEvent trackEvent in track.Events)
                        {
                            if (trackEvent.Selected && trackEvent.Start.ToMilliseconds() < markLoc.ToMilliseconds() && (trackEvent.Start.ToMilliseconds() + trackEvent.Length.ToMilliseconds()) > markLoc.ToMilliseconds())
                            {
                                VideoEvent vEvent = (VideoEvent)trackEvent;
                                Envelope env = FindVEEnvelope(vEvent, EnvelopeType.Velocity);
                                if (env == null)
                                {
                                    env = new Envelope(EnvelopeType.Velocity);
                                    vEvent.Envelopes.Add(env);
                                }
                                // Envelope positions are relative to the event, so a marker at 12
                                // s on an event starting at 10 s gives a point at 2 s.
                                Timecode envtc = markLoc - trackEvent.Start;
                                double envSpeed;
                                // An empty label keeps the envelope's current value at that point,
                                // turning it into a fixed point; a label like "150" gives a speed
                                // of 1.5.
                                if (markLabel == "")
                                {
                                    envSpeed = (env.ValueAt(envtc));
                                }
                                else
                                {
                                    envSpeed = Convert.ToSingle(markLabel) / 100d;
                                }
                                // A point already at exactly this position has its value replaced,
                                // so calling again at the same mark does not add a duplicate.
                                EnvelopePoint ePoint = env.Points.GetPointAtX(envtc);
                                if (ePoint == null)
                                {
                                    ePoint = new EnvelopePoint(envtc, envSpeed);
                                    env.Points.Add(ePoint);
                                }
                                else
                                { ePoint.Y = envSpeed; }
                            }
                        }
                    }
                }
            }
            finally
            {
                Vegas.Project.Ruler.StartTime = origStartTime;
            }
        }//End SetVelocityPoint


        /// <summary>
        /// Stretches selected video events over currMark so the span since the previous mark takes
        /// the time it needs at the average of the two speed labels. All markers at or after
        /// currMark move by the same change. Example: speeds 100 and 50 over 3000 ms average 0.75,
        /// need 4000 ms, and everything from the mark moves 1000 ms later.
        /// </summary>
        public Timecode AdjustMarkers(Timecode prevMarkLoc, Timecode currMark, String prevMarkSpeed, String currLabel)
        {
            Double velocityAvg = 0;
            Timecode span = new Timecode("00:00:00:00");
            double stretchedMs = 0;
            // With no previous marker the span runs from each event's start at an assumed speed of
            // 100%, and it is computed per event; markers then move by the change of the last
            // event handled.
            if (prevMarkLoc == null)
            {
                //'adjust up to START
                foreach (Track track in Vegas.Project.Tracks)
                {
                    if (track.IsVideo())
                    {
                        foreach (TrackEvent trackEvent in track.Events)
                        {
                            if (trackEvent.Selected && trackEvent.Start.ToMilliseconds() < currMark.ToMilliseconds() && (trackEvent.Start.ToMilliseconds() + trackEvent.Length.ToMilliseconds()) > currMark.ToMilliseconds())
                            {
                                // Example: label 150 with the mark 2000 ms into the event averages
                                // 1.25, giving 1600 ms, so the event shortens by 400 ms. If no
                                // event covers the mark, span and stretchedMs stay zero and
                                // nothing moves.
                                velocityAvg = (100 + Convert.ToDouble(currLabel)) / 2 / 100;
                                span = currMark - trackEvent.Start;

                                stretchedMs = span.ToMilliseconds() / velocityAvg;
                                trackEvent.Length = new Timecode(trackEvent.Length.ToMilliseconds() + stretchedMs - span.ToMilliseconds());
                            }
                        }
                    }
                }
            }
            else
            {
                // Labels are percentages: speeds 50 and 150 average 1.0 and give no change, while
                // values above 100 shorten the span and below 100 lengthen it.
                velocityAvg = (Convert.ToDouble(prevMarkSpeed) + Convert.ToDouble(currLabel)) / 2 / 100;
                span = currMark - prevMarkLoc;
                stretchedMs = span.ToMilliseconds() / velocityAvg;
                foreach (Track track in Vegas.Project.Tracks)
                {
                    if (track.IsVideo())
                    {
                        foreach (TrackEvent trackEvent in track.Events)
                        {
                            if (trackEvent.Selected && trackEvent.Start.ToMilliseconds() < currMark.ToMilliseconds() && (trackEvent.Start.ToMilliseconds() + trackEvent.Length.ToMilliseconds()) > currMark.ToMilliseconds())
                            {
                                trackEvent.Length = new Timecode(trackEvent.Length.ToMilliseconds() + stretchedMs - span.ToMilliseconds());
                            }
                        }
                    }
                }
            }


            Timecode tmark = null;
            // Every marker at or after currMark moves, the first one too. The return value is
            // currMark's new time, whether or not a marker lies there.
            for (int i = Vegas.Project.Markers.Count - 1; i >= 0; i--)
            {
                Marker pMarker = Vegas.Project.Markers[i];
                if (pMarker.Position >= currMark)
                {
                    // A marker is rewritten only when its new time differs, so a zero change
                    // leaves all markers untouched.
                    tmark = new Timecode(pMarker.Position.ToMilliseconds() + stretchedMs - span.ToMilliseconds());
                    if (tmark.ToMilliseconds() != pMarker.Position.ToMilliseconds())
                    {
                        pMarker.Position = tmark;
                    }

                }
            }

            // The result is currMark plus the same change, which a caller can pass back as
            // prevMarkLoc for the next marker.
            return new Timecode(currMark.ToMilliseconds() + stretchedMs - span.ToMilliseconds());
        }

        /// <summary>
        /// Sets the point at PLoc to PVal, or adds one there, with the ruler start zeroed during
        /// the change; if anything in between throws, the ruler start is left at zero.
        /// </summary>
        public void SetPoint(Envelope menv, Timecode PLoc, double PVal)
        {
            Timecode origStartTime = Vegas.Project.Ruler.StartTime;
            Vegas.Project.Ruler.StartTime = new Timecode(0);
            EnvelopePoint ePoint = menv.Points.GetPointAtX(PLoc);
            if (ePoint == null)
            {
                ePoint = new EnvelopePoint(PLoc, PVal);
                menv.Points.Add(ePoint);
            }
            else
            {
                ePoint.Y = PVal;
            }
            Vegas.Project.Ruler.StartTime = origStartTime;
        }

        /// <summary>
        /// Lets the user pick a folder, starting in OrgSaveDir when it exists or at the C: drive
        /// root when OrgSaveDir is empty. Returns the chosen path with a trailing separator, or
        /// OrgSaveDir on cancel, with null turned into an empty string.
        /// </summary>
        public String GetSaveDir(String OrgSaveDir)
        {
            if (OrgSaveDir == null) { OrgSaveDir = ""; }
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Select the desired folder";
            dlg.ShowNewFolderButton = true;
            if (!OrgSaveDir.Equals(""))
            {
                string directory = OrgSaveDir;
                if (Directory.Exists(directory))
                {
                    dlg.SelectedPath = directory;
                }

            }
            else
            {
                dlg.SelectedPath = @"c:\";
            }


            // GetFullPath plus the separator lets callers append a file name directly.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                return Path.GetFullPath(dlg.SelectedPath) + Path.DirectorySeparatorChar;
            }
            return OrgSaveDir;

        }


        /// <summary>
        /// Pads to at least four digits: 7 gives "0007", 12345 stays "12345" and −5 gives "-0005".
        /// </summary>
        public String LeadingZero(Int32 count)
        {
            return String.Format("{0:d4}", count);
        }

        /// <summary>
        /// Renders the range start to start + length into fileName with the given template, first
        /// removing any existing file. If the file cannot be removed the render is skipped with a
        /// message; a cancel or failure also ends with a message.
        /// </summary>
        public void DoRender(String fileName, Renderer rndr, RenderTemplate rndrTemplate, Timecode start, Timecode length, Boolean IncMarkers, Boolean SetStretch)
        {

            if (File.Exists(fileName))
            {
                try { File.Delete(fileName); } catch { }
            }
            // A file still present after the first delete may be held by the media pool, so it is
            // removed from the pool and the UI refreshed before a second try.
            if (File.Exists(fileName))
            {
                try
                {
                    Vegas.Project.MediaPool.Remove(fileName);
                    Vegas.UpdateUI();
                    File.Delete(fileName);
                }
                catch { }

            }
            if (File.Exists(fileName))
            {
                MessageBox.Show("Could not delete: " + fileName);
                return;
            }

            /*
             * Create a RenderArgs object, which we'll pass to our project.
             * The RenderArgs object lets us specify the desired options
             * for a render operation.
             */
            RenderArgs args = new RenderArgs();

            //Set the output information
            args.OutputFile = fileName;
            args.RenderTemplate = rndrTemplate;

            //set start of rendering
            args.Start = start;
            //Set the length of video to render
            args.Length = length;
            args.IncludeMarkers = IncMarkers;

            args.StretchToFill = SetStretch;

            /*
             * Call the Render method to execute the render.
             */
            RenderStatus status = Vegas.Render(args);
            // A finished render returns quietly; rndr is used only to name the file type in the
            // failure message below.
            if (status == (RenderStatus.Complete))
            {
                return;
            }
            else if (status == (RenderStatus.Canceled))
            {
                MessageBox.Show("User canceled");
                return;
            }
            System.Text.StringBuilder sbErrMssg = new System.Text.StringBuilder("Render failed:\n");
            sbErrMssg.Append("\n file name: ");
            sbErrMssg.Append(fileName);
            sbErrMssg.Append("\n Renderer: ");
            sbErrMssg.Append(rndr.FileTypeName);
            sbErrMssg.Append("\n Template: ");
            sbErrMssg.Append(rndrTemplate.Name);
            sbErrMssg.Append("\n Start Time: ");
            sbErrMssg.Append(start.ToString());
            sbErrMssg.Append("\n Length: ");
            sbErrMssg.Append(length.ToString());
            MessageBox.Show(Convert.ToString(sbErrMssg));

        } //End DoRender


        /// <summary>
        /// Moves the keyframe so its centre ends at (width / 2 − xPos, height / 2 − yPos). Example
        /// on 1920 × 1080 with the centre at (960, 540) and xPos 100, yPos 0: it moves by (−100,
        /// 0), so the centre ends at (860, 540).
        /// </summary>
        public void PositionImage(VideoMotionKeyframe keyframe, float xPos, float yPos)
        {
            float frameWidth = Vegas.Project.Video.Width;
            float frameHeight = Vegas.Project.Video.Height;

            // Create a VideoMotionVertex object holding the offset that moves
            // the keyframe center to the requested position.
            VideoMotionVertex frameCoords = new VideoMotionVertex(frameWidth / 2 - xPos - keyframe.Center.X, frameHeight / 2 - yPos - keyframe.Center.Y);

            keyframe.MoveBy(frameCoords);
            return;
        }

        /// <summary>
        /// Shows a multi-select open dialog filtered by Restrict, which uses the WinForms
        /// "Description|*.ext" filter form. Returns all chosen paths, or null on cancel; the start
        /// folder follows the same rules as GetSaveDir.
        /// </summary>
        public String[] GetFileList(String OrgSaveDir, String Restrict)
        {
            if (OrgSaveDir == null) { OrgSaveDir = ""; }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Title = "Select file(s) to convert";
            dlg.Filter = Restrict;
            if (!OrgSaveDir.Equals(""))
            {
                string directory = OrgSaveDir;
                if (Directory.Exists(directory))
                {
                    dlg.InitialDirectory = directory;
                }

            }
            else
            {
                dlg.InitialDirectory = @"c:\";
            }


            if (DialogResult.OK == dlg.ShowDialog())
            {
                return dlg.FileNames;
            }
            return null;
        }

        /// <summary>
        /// Places the media file at the edit cursor on the track named by aTrack, creating that
        /// track if needed, and returns the stream's length. "V" takes the first video stream and
        /// any other name the first audio stream. Invalid media or a missing stream returns null
        /// and adds nothing.
        /// </summary>
        public Timecode AddFile(String aTrack, String aFile)
        {
            Track MyTrack = null;
            /*
             * create a media object for the selected file.
             */
            MediaStream newMediaStream = null;
            TrackEvent newEvent = null;

            Media media = new Media(aFile);
            if (!media.IsValid())
            {
                return null;
            }

            if (aTrack == "V")
            {
                newMediaStream = media.Streams.GetItemByMediaType(MediaType.Video, 0);
                if (newMediaStream == null)
                {
                    MessageBox.Show("media contains no video streams");
                    return null;
                }
                newEvent = new VideoEvent(Vegas.Cursor, newMediaStream.Length);
            }
            else
            {
                /*
                 * find the first (and, in the case of a WAV, only) audio stream.
                 */
                newMediaStream = media.Streams.GetItemByMediaType(MediaType.Audio, 0);
                if (newMediaStream == null)
                {
                    MessageBox.Show("media contains no audio streams");
                    return null;
                }
                newEvent = new AudioEvent(Vegas.Cursor, newMediaStream.Length);
            }

            Timecode retLength = newMediaStream.Length;

            // The track is looked up only after the stream checks pass, so failed files never
            // create an empty track.
            MyTrack = GetTrack(aTrack);

            // The event is placed on the track before its take is added; the new event is left
            // selected.
            MyTrack.Events.Add(newEvent);

            /*
             * add a take (representing the media) to the event
             */

            Take take = new Take(newMediaStream);
            newEvent.Takes.Add(take);
            newEvent.Selected = true;

            return retLength;
        }

        /// <summary>
        /// Replaces the last four characters, taken to be an extension such as ".avi", with ".WAV",
        /// placing audext in between when it is given: "clip.mp4" with "L" gives "clip.L.WAV".
        /// Names shorter than four characters throw.
        /// </summary>
        public String RenameFile(String ClipFile, String audext)
        {
            if (audext == "")
            {
                return (ClipFile.Substring(0, ClipFile.Length - 4) + ".WAV");
            }
            return (ClipFile.Substring(0, ClipFile.Length - 4) + "." + audext + ".WAV");
        }

        /// <summary>
        /// Finds a track through FindTrack, so "Current" and "Previous" keep their special meaning.
        /// Otherwise it creates a video track at index 0 when the name is "V" and an audio track at
        /// index 99 for any other name, adds it to the project, and returns it.
        /// </summary>
        private Track GetTrack(String WhichTrack)
        {
            Track retTrack = FindTrack(WhichTrack);
            if (Object.ReferenceEquals(null, retTrack))
            {
                if (WhichTrack == "V")
                {
                    retTrack = new VideoTrack(0, WhichTrack);
                    Vegas.Project.Tracks.Add(retTrack);
                }
                else
                {
                    retTrack = new AudioTrack(99, WhichTrack);
                    Vegas.Project.Tracks.Add(retTrack);
                }
            }
            return retTrack;
        }


        /// <summary>
        /// Moves the keyframe by PanDist along Y when updown is true, otherwise along X; the other
        /// axis stays put.
        /// </summary>
        public void PanKeyframe(VideoMotionKeyframe keyframe, float PanDist, Boolean updown)
        {
            float xCoord = 0;
            float yCoord = 0;

            if (updown)
            {
                yCoord = PanDist;
            }
            else
            {
                xCoord = PanDist;
            }

            VideoMotionVertex offsetCoords = new VideoMotionVertex(xCoord, yCoord);

            keyframe.MoveBy(offsetCoords);
        }


        /// <summary>
        /// Cleans a detection envelope in place into runs of 0 and −60 with short blips and short
        /// gaps removed, for CopyTrack to cut events from. An exception part way through is
        /// swallowed and leaves the envelope half cleaned.
        /// </summary>
        public void SmoothBlueCat(Envelope env, Decimal BCSen)
        {
            /*
            * blue cat silence detection is recorded in db from 0 to -60 db.
            * the points here are adjusted on the level of -60 (no sound/beep) or 0 (sound/muted)
            * from left to right.  If an event is of equal value of 0 to left and right, and its own
            * level is -60, then the event is removed.   If an event is of equal value of -60 on
            * the left and right (as you would want sound between sentences), then the 
            * curve is completely flattened to the y axis value of the surrounding points.
            * special case is the one where the middle middle point is 0, the left and right are -60
            * and the next right point is lessthan 2
            * final cleanup is any points surrounding a 2 min or less flat line is -60, are removed.
            */

            double threshold = System.Convert.ToDouble(BCSen);
            Timecode twoFrames = new Timecode("00:00:00:02");
            Timecode twentyFrames = new Timecode("00:00:00:20");

            try
            {
                foreach (EnvelopePoint point in env.Points)
                {
                    // Every point is forced to one of two levels: above BCSen it becomes 0, at or
                    // below it becomes −60.
                    if (point.Y > threshold) { point.Y = 0; } else { point.Y = -60; }
                }
                // First pass: a middle point is removed when its two neighbours agree and it
                // either matches them or sits less than two frames before the next point. Walking
                // from the end keeps lower indices valid after each removal.
                for (int x = env.Points.Count - 2; x > 0; x--)
                {
                    EnvelopePoint pt1 = env.Points[x - 1];
                    EnvelopePoint pt3 = env.Points[x + 1];
                    EnvelopePoint pt2 = env.Points[x];
                    if (pt1.Y == pt3.Y)
                    {
                        if (pt2.Y == pt3.Y || pt3.X - pt2.X < twoFrames)
                        {
                            env.Points.Remove(pt2);
                        }
                    }
                }
                // Second pass: any middle point that still lies on a flat run between two equal
                // neighbours is dropped, leaving only the points where the level changes.
                for (int x = env.Points.Count - 2; x > 0; x--)
                {
                    EnvelopePoint pt1 = env.Points[x - 1];
                    EnvelopePoint pt3 = env.Points[x + 1];
                    EnvelopePoint pt2 = env.Points[x];
                    if (pt1.Y == pt3.Y && pt2.Y == pt3.Y)
                    {
                        env.Points.Remove(pt2);
                    }
                }
                // Third pass: when the point two before and the point one after are both 0 and
                // less than 20 frames apart, the two points between are removed, which closes a
                // short −60 dip into one sound span.
                for (int x = env.Points.Count - 2; x > 1; x--)
                {
                    EnvelopePoint pt0 = env.Points[x - 2];
                    EnvelopePoint pt4 = env.Points[x + 1];
                    EnvelopePoint pt2 = env.Points[x];
                    EnvelopePoint pt1 = env.Points[x - 1];
                    if (pt0.Y == 0 && pt4.Y == 0 && pt4.X - pt0.X < twentyFrames)
                    {
                        env.Points.Remove(pt2);
                        env.Points.Remove(pt1);
                        // Two points are gone, so the index steps back past both.
                        x--;
                    }
                }
                // Final pass: removes points left mid-run by the third pass, so each remaining
                // point marks a change of level.
                for (int x = env.Points.Count - 2; x > 0; x--)
                {
                    EnvelopePoint pt1 = env.Points[x - 1];
                    EnvelopePoint pt3 = env.Points[x + 1];
                    EnvelopePoint pt2 = env.Points[x];
                    if (pt1.Y == pt3.Y)
                    {
                        if (pt2.Y == pt3.Y)
                        {
                            env.Points.Remove(pt2);
                        }
                    }
                }
            }
            catch
            { }
        }//End SmoothBlueCat


    }//End Class Common

}//End Namespace Excalibur
