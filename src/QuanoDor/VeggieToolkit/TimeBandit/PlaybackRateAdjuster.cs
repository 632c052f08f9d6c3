/*
 * Stretches or shrinks a track event by changing its playback rate, kept within 0.25 to 4.0, and
 * resizes the event to match while its start stays put. The part of the requested change that the
 * clamp blocked is returned, so a caller can apply it another way.
 */
using Sony.Vegas;
using QuanoDor.Controls.Diags;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
    class PlaybackRateAdjuster : IAdjustLength
    {
        #region IAdjustLength Members

        internal const double MAX_PLAYBACK_RATE = 4.0;
        internal const double MIN_PLAYBACK_RATE = 0.25;        

        /// <summary>
        /// For example, a current rate of 2 with rate 3 asks for 6, which is clamped to 4, so 3 × 2
        /// / 4 = 1.5 is returned. A rate of 0 clamps to 0.25 and returns 0.
        /// </summary>
        public double AdjustLength(TrackEvent trackEvent, double rate)
        {
            Tracer.Entering();
            // A return value of 1.0 means the whole requested factor was applied here.
            double remainingRate = 1.0;
            double currentRate = trackEvent.PlaybackRate;
            double desiredRate = currentRate * rate;

            Timecode newLength;
            Tracer.WriteLine("PlaybackAdjust Event: " + trackEvent.ActiveTake.Name + " Original Length: " + trackEvent.Length.ToString() + " Requested Rate: " + rate);

            if (desiredRate > MAX_PLAYBACK_RATE) // Maximum allowed playback rate is 4
            {
                desiredRate = MAX_PLAYBACK_RATE;
                remainingRate = rate * currentRate / desiredRate;
            }

            // This check runs after the upper clamp, but a rate already set to 4 cannot trip it.
            if (desiredRate < MIN_PLAYBACK_RATE) // Miminum allowed playback rate is 0.25
            {
                desiredRate = MIN_PLAYBACK_RATE;
                remainingRate = rate * currentRate / desiredRate;
            }

            Tracer.WriteLine("PlaybackAdjust Event: " + trackEvent.ActiveTake.Name + " Playback Rate: " + desiredRate.ToString() + " Remainding Rate: " + remainingRate.ToString());
            // The rate is set before the new length is worked out from the part of the clamped
            // rate applied here, and the start stays in place.
            trackEvent.AdjustPlaybackRate(desiredRate, true);
            // This is the ratio of the new rate to the old one, which is 4 / 2 = 2 in the example
            // above.
            newLength = EventAdjuster.ApplyRate(trackEvent.Length, desiredRate / currentRate);
            trackEvent.AdjustStartLength(trackEvent.Start, newLength, true);
            Tracer.WriteLine("PlaybackAdjust Event: " + trackEvent.ActiveTake.Name + " New Desired Length: " + newLength.ToString() + " New Actual Length: " + trackEvent.Length.ToString());
            Tracer.Exiting();

            return remainingRate;
        }

        #endregion
    }
}
