/*
 * Speeds up a video event by keeping one frame out of each fixed interval and deleting the rest.
 * It splits the event into one-frame slices laid end to end from the event's original start. Audio
 * events are left untouched and get the whole rate back, so the caller sees it as unapplied. Every
 * other path returns 1.0, meaning no rate remains. The caller must pass a rate of at least 2,
 * which is asserted.
 */
using System;

using Sony.Vegas;
using QuanoDor.VUExcal;
using QuanoDor.Controls.Diags;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
    class SliceAdjuster : IAdjustLength
    {
        public SliceAdjuster()
        {
            
        }

      public double AdjustLength(TrackEvent trackEvent, double rate)
      {
        Tracer.Entering();
        Tracer.Assert((rate >= 2), "Slowdown requested for SliceAdjuster");

        if (trackEvent.IsAudio())
        {
          Tracer.Exiting();          
          return rate;
        }
        
        Track track = trackEvent.Track;
        long currentFrames = trackEvent.Length.FrameCount;
        // Convert.ToInt64 rounds to nearest. With 100 frames at rate 3, 33.33 gives 33 frames to
        // keep.
        long desiredFrames = Convert.ToInt64(currentFrames/rate);
      
        // A 1-frame event at rate 2 gives 0.5, which rounds to 0, so the whole event is removed
        // and reported as fully adjusted.
        if (desiredFrames == 0)
        {
          Tracer.WriteLine("SliceSpeedup Event: " + trackEvent.ActiveTake.Name + 
            " deleted since desired frames was zero");
          track.Events.Remove(trackEvent);
          Tracer.Exiting();
          return 1.0;
        }

        // There are no frames to drop, so the event is left as is.
        if (desiredFrames == currentFrames)
        {
          Tracer.WriteLine("SliceSpeedup Event: " + trackEvent.ActiveTake.Name + 
            " nothing changed since currentFrames and desiredFrames were the same");
          Tracer.Exiting();
          return 1.0;
        }

        // The interval is floored: 100 / 33 = 3.03 gives 3, so one frame in every 3 is kept.
        long frameInterval = Convert.ToInt64(Math.Floor(Convert.ToDouble(currentFrames)/Convert.ToDouble(desiredFrames)));
        Timecode oneFrame = new Timecode();
        oneFrame.FrameCount = 1;
        Tracer.WriteLine("SliceSpeedup desiredFrames=" + desiredFrames.ToString() + " currentFrames=" + currentFrames.ToString() + 
                         " frameInterval=" + frameInterval);
        Timecode frameStepper = new Timecode();
        frameStepper.FrameCount = frameInterval;
        TrackEvent trackEventToAdjust = trackEvent;
        // On each pass, trackEventToAdjust is the unprocessed tail, and it begins where the
        // previous kept frame ends.
        for (long frame = 0; frame < desiredFrames; frame++)
        {
          Tracer.WriteLine("SliceSpeedup Frame=" + frame);
          Tracer.WriteLine("StartingEvent Start=" + trackEventToAdjust.Start + " Length=" + trackEventToAdjust.Length);          
          // Splits after interval minus one frames, so the kept frame is the last frame of each
          // interval. An interval of one frame keeps the event's first frame with no split.
          TrackEvent eventSlice = frameInterval > 1 ? trackEventToAdjust.Split(frameStepper - oneFrame) : trackEventToAdjust;
          // If the split fails, the loop stops, and the tail is deleted after the loop.
          if (eventSlice == null)
          {
            break;
          }
          Tracer.WriteLine("eventSlice Start=" + eventSlice.Start + " Length=" + eventSlice.Length);
          Tracer.WriteLine("After split StartingEvent Start=" + trackEventToAdjust.Start + " Length=" + trackEventToAdjust.Length);          
          // The slice is cut down to the single kept frame, and nextEvent holds the rest of the
          // tail.
          TrackEvent nextEvent = eventSlice.Split(oneFrame);
          Tracer.WriteLine("After split eventSlice Start=" + eventSlice.Start + " Length=" + eventSlice.Length);
          // Moves the kept frame back to where the discarded part started, which closes the gap; its
          // take offset stays, so it keeps showing the frame it was cut at.
          eventSlice.AdjustStartLength(trackEventToAdjust.Start, eventSlice.Length, false);
          Tracer.WriteLine("After Adjust eventSlice Start=" + eventSlice.Start + " Length=" + eventSlice.Length);
          // When the interval is 1, the slice is the tail itself, so nothing is removed. Otherwise
          // the leading interval-minus-one frames are discarded.
          if (eventSlice != trackEventToAdjust)
          {
            track.Events.Remove(trackEventToAdjust);
          }
          if (nextEvent == null)
          {
            trackEventToAdjust = null;
            break;
          }
          Tracer.WriteLine("nextEvent Start=" + nextEvent.Start + " Length=" + nextEvent.Length);
          // The rest is moved to sit right after the kept frame, so the next split measures from
          // there.
          nextEvent.AdjustStartLength(eventSlice.Start + eventSlice.Length, nextEvent.Length, false);
          Tracer.WriteLine("After Adjust nextEvent Start=" + nextEvent.Start + " Length=" + nextEvent.Length);
          trackEventToAdjust = nextEvent;
        }
        // Frames beyond desiredFrames times the interval are removed here. In the 100 / 33
        // example, the last frame goes.
        if (trackEventToAdjust != null)
        {
          track.Events.Remove(trackEventToAdjust);
        }
 
        Tracer.Exiting();
        return 1.0;
      }
    }
}
