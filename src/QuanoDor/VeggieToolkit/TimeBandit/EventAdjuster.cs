/*
 * Changes the length of a time selection by moving the events inside it and changing their own
 * lengths by the same rate. Callers set SelectionStart and SelectionLength and then call
 * AdjustEvents with the new length. The rate is the old length over the new one, so a value above
 * 1 shortens. Each event's start is rescaled from the selection start. Its length is then scaled
 * by IAdjustLength strategies picked by AdjustmentMode, and audio is always handled by playback
 * rate. The static QuantizeToFrames flag is shared by every caller of ApplyRate, and it decides
 * frame snapping and how IsMore compares lengths.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Sony.Vegas;

using QuanoDor.Controls.Diags;
using QuanoDor.VUExcal;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
	internal class EventAdjuster
	{
         /// <summary>
         /// Origin and old length of the selection. Event starts are scaled relative to the start,
         /// and the rate is computed from the length.
         /// </summary>
         private Timecode selectionStart;
         private Timecode selectionLength;
         private Vegas vegas;

         /// <summary>
         /// Static, so it affects every EventAdjuster and the conversions in AdjustmentType that
         /// call ApplyRate.
         /// </summary>
         private static bool quantizeToFrames = true;

         internal Timecode SelectionStart
         {
           get
           {
             return selectionStart;
           }

           set
           {
             selectionStart = value;
           }
         }
         
         internal Timecode SelectionLength
         {
           get
           {
             return selectionLength;
           }
           
           set
           {
             selectionLength = value;
           }
         }

        static internal bool QuantizeToFrames
        {
            set
            {
              quantizeToFrames = value;
            }
            get
            {
              return quantizeToFrames;
            }
        }

        internal EventAdjuster(Vegas vegas)
        {
          Tracer.Entering();
          this.vegas = vegas;
          Tracer.Exiting();
        }

        /// <summary>
        /// Adjust the lengths of the events to have a new length.
        /// </summary>
        /// <param name="newLength">New Length of the selected events.</param>
        /// <param name="mode">Adjustment mode to use.</param>
        /// <param name="selectedOnly">Apply to only Selected events or all events.</param>
        /// <param name="videoOnly">Apply only to Video events.</param>
        /// <returns>A status object on the success of the operation</returns>
        internal AdjustmentStatus AdjustEvents(Timecode newLength,
                                               AdjustmentMode mode,
                                               bool selectedOnly,
                                               bool videoOnly) 
        {
          Tracer.Entering();
          // For example, a 10 s selection with a new length of 5 s gives a rate of 2.0.
          // CalculateRate clamps rates below 0.01.
          double rate = CalculateRate(SelectionLength, newLength);
          Tracer.WriteLine("Rate: " + rate);
          AdjustmentStatus status = new AdjustmentStatus();
          
          //If the new length is the same as the old length, then no adjustment needs to happen.
          if (rate == 1.0)
          {
            // The empty status reports NoAdjustmentMade because no event was counted.
            return status;
          }
          
          foreach (Track track in vegas.Project.Tracks)
          {
            // With videoOnly, any track that is not video is skipped entirely, audio included.
            if (videoOnly && !track.IsVideo())
            {
              continue;
            }
            // The events are looked up in the selection range, limited to selected events when
            // selectedOnly is true.
            ArrayList events = VUExcal.VegasInfo.ProjectInfo.FindEvents(track,
                                                                        SelectionStart,
                                                                        SelectionLength,
                                                                        selectedOnly);
            foreach (TrackEvent trackEvent in events)
            {
              // The start is scaled by its distance from the selection start. An event 4 s into
              // the selection, at rate 2, moves to 2 s into it.
              Timecode scaledStart = trackEvent.Start - SelectionStart;
              scaledStart = ApplyRate(scaledStart, rate);
              // The take offset is saved and restored around the move, so the event still shows
              // the same media whatever the move did to the offset.
              Timecode oldOffset = trackEvent.ActiveTake.Offset;
              trackEvent.AdjustStartLength(scaledStart + this.SelectionStart, trackEvent.Length, true);
              trackEvent.ActiveTake.Offset = oldOffset;
              Tracer.WriteLine("Adjusted Start: " + trackEvent.ActiveTake.Name + 
                " Old Start: " + (scaledStart + this.SelectionStart) + " New Start: " +
                trackEvent.Start + " Length: " + trackEvent.Length);
              // The event is counted once it has moved, even if its length change later falls
              // short.
              status.AdjustedEvent();
              
              // Audio ignores the mode and uses only the playback rate. Any rate left over marks
              // the event as maxed.
              if (trackEvent.IsAudio())
              {
                IAdjustLength playbackRateAdjuster = new PlaybackRateAdjuster();
                double remainingRate = playbackRateAdjuster.AdjustLength(trackEvent, rate);
                if (IsMore(trackEvent, remainingRate))
                {
                  Tracer.WriteLine("Audio Event: " + trackEvent.ActiveTake.Name + " could not be adjusted to the extent requested.");
                  status.AddMaxedEvent(trackEvent);
                }
              }
              else
              {
                //Do the adjustment
                switch (mode)
                {
                  // Rates above 12 go to the slicer even in this mode. Otherwise the velocity
                  // envelope goes first, and playback rate takes any remainder.
                  case AdjustmentMode.VelocityFirst:
                    if (rate > 12)
                    {
                      Tracer.WriteLine("Using Slicer since rate > 12: " + rate);
                      IAdjustLength sliceAdjuster = new SliceAdjuster();
                      double remainingRate = sliceAdjuster.AdjustLength(trackEvent, rate);
                      Tracer.Assert((remainingRate == 1.0), "Slicer ended up with a remainding Rate");
                    }
                    else
                    {
                      IAdjustLength velocityAdjuster = new VelocityAdjuster();
                      double remainingRate = velocityAdjuster.AdjustLength(trackEvent, rate);
                      if (IsMore(trackEvent, remainingRate))
                      {
                        Tracer.WriteLine("VelocityFirst remaindingRate: " + remainingRate);
                        IAdjustLength playbackRateAdjuster = new PlaybackRateAdjuster();
                        remainingRate = playbackRateAdjuster.AdjustLength(trackEvent, remainingRate);
                        Tracer.Assert((!IsMore(trackEvent, remainingRate)), "VelocityFirst ended up with a remainding Rate: " + remainingRate);
                      }
                    }
                    break;
                  case AdjustmentMode.Slicing:
                    // The slicer is used only from rate 2 up, which matches SliceAdjuster's
                    // assertion. Below 2, only the velocity envelope is tried, and any leftover
                    // marks the event as maxed.
                    if (rate >= 2)
                    {
                      IAdjustLength sliceAdjuster = new SliceAdjuster();
                      double remainingRate = sliceAdjuster.AdjustLength(trackEvent, rate);
                      Tracer.Assert((remainingRate == 1.0), "Slicing ended up with a remainding Rate");
                    }
                    else
                    {
                      IAdjustLength velocityAdjuster = new VelocityAdjuster();
                      double remainingRate = velocityAdjuster.AdjustLength(trackEvent, rate);
                      if (IsMore(trackEvent, remainingRate))
                      {
                        Tracer.Warn("Not possible to adjust the rate to this extent with only the Velocity Envelope Adjuster.");
                        status.AddMaxedEvent(trackEvent);
                      }
                    }
                    break;
                  // This mirrors VelocityFirst with the order reversed: the slicer above 12,
                  // otherwise playback rate and then the velocity envelope for the remainder.
                  case AdjustmentMode.PlaybackRateFirst:
                    if (rate > 12)
                    {
                      Tracer.WriteLine("Using Slicer since rate > 12: " + rate);
                      IAdjustLength sliceAdjuster = new SliceAdjuster();
                      double remainingRate = sliceAdjuster.AdjustLength(trackEvent, rate);
                      Tracer.Assert((remainingRate == 1.0), "Slicer ended up with a remainding Rate");
                    }
                    else
                    {
                      IAdjustLength playbackRateAdjuster = new PlaybackRateAdjuster();
                      double remainingRate = playbackRateAdjuster.AdjustLength(trackEvent, rate);
                      if (IsMore(trackEvent, remainingRate))
                      {
                        Tracer.WriteLine("PlaybackRateFirst remaindingRate: " + remainingRate);
                        IAdjustLength velocityAdjuster = new VelocityAdjuster();
                        remainingRate = velocityAdjuster.AdjustLength(trackEvent, remainingRate);
                        Tracer.Assert((!IsMore(trackEvent, remainingRate)), "PlaybackRateFirst ended up with a remainding Rate: " + remainingRate);
                      }
                    }
                    break;
                  // Playback rate alone. Whatever it cannot absorb is left unapplied and recorded
                  // as maxed.
                  case AdjustmentMode.PlaybackRateOnly:
                    IAdjustLength playbackAdjuster = new PlaybackRateAdjuster();
                    double remainderRate = playbackAdjuster.AdjustLength(trackEvent, rate);
                    if (IsMore(trackEvent, remainderRate))
                    {
                      Tracer.WriteLine("Not possible to adjust the rate to this extent with only the Playback Rate Adjuster.");
                      status.AddMaxedEvent(trackEvent);
                    }
                    break;
                  // Velocity envelope alone. Any remainder is likewise recorded as maxed.
                  case AdjustmentMode.VelocityOnly:
                    IAdjustLength velocityOnlyAdjuster = new VelocityAdjuster();
                    double velocityRemainderRate = velocityOnlyAdjuster.AdjustLength(trackEvent, rate);
                    if (IsMore(trackEvent, velocityRemainderRate))
                    {
                      Tracer.Warn("Not possible to adjust the rate to this extent with only the Velocity Envelope Adjuster.");
                      status.AddMaxedEvent(trackEvent);
                    }
                    break;
                }
              }
            }
          }
          Tracer.Exiting();
          return status;
        }

        /// <summary>
        /// Whether the specified rate is going more than the current
        /// 1:1, or less than 1:1 of the current trackEvent length.
        /// </summary>
        private bool IsMore(TrackEvent trackEvent,
                            double rate)
        {
          if (rate == 1.0)
          {
            return false;
          }
          Timecode newLength = ApplyRate(trackEvent.Length, rate);
          bool isEqual = true;
          if (quantizeToFrames)
          {
            // When quantizing, only whole-frame differences count.
            isEqual = (newLength.FrameCount == trackEvent.Length.FrameCount);
          }
          else
          {
            isEqual = (new VegasTimecode(newLength) == new VegasTimecode(trackEvent.Length));
          }
          if (isEqual)
          {
            return false;
          }
          return true;
        }
        
        /// <summary>
        /// Calculate the rate between two Timecodes.  The rate is ratio used to scale the
        /// oldTimecode by to arrive at the newTimecode.
        /// </summary>
        /// <param name="oldTimecode"></param>
        /// <param name="newTimecode"></param>
        /// <returns>A rate to use in calculating the scaled value of the oldTimecode</returns>
        internal static double CalculateRate(Timecode oldTimecode,
                                             Timecode newTimecode)
        {
          // The ratio is old nanos over new nanos, so 10 s to 5 s gives 2. A new length more than
          // 100 times the old is treated as exactly 100 times, through the 0.01 floor.
          double rate = ((double)new VegasTimecode(oldTimecode).Nanos) / ((double)new VegasTimecode(newTimecode).Nanos);
          if (rate < .01)
          {
            rate = .01;
          }
          Tracer.WriteLine("Rate: " + rate);
          return rate;
        }

        /// <summary>
        /// Apply a rate to a Timecode, yielding a new scaled Timecode.
        /// </summary>
        /// <param name="timecode"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        internal static Timecode ApplyRate(Timecode timecode,
                                           double rate)
        {
          // The clamp also covers rates passed in directly, such as from AdjustmentType's Rate
          // unit. Zero or negative rates become 0.01, so the result is at most 100 times the
          // input.
          if (rate < .01)
          {
            rate = .01;
          }
          // Dividing by the rate turns 10 s at rate 2 into 5 s. The result is then snapped to
          // frames when quantizing is on.
          double nanos = ((double)new VegasTimecode(timecode).Nanos) / rate;
          return Quantize(Timecode.FromNanos(Convert.ToInt64(nanos)));
        }

        /// <summary>
        /// Snaps only when the shared flag is set. Otherwise the timecode is returned unchanged.
        /// </summary>
        internal static Timecode Quantize(Timecode timecode)
        {
          if (QuantizeToFrames)
          {
            VegasTimecode.Quantize(timecode);
          }
          return timecode;
        }
    }
}
