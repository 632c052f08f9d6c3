using System;
using System.Windows.Forms;
using QuanoDor.Controls.Diags;
using Excalibur.Timeline;
using Sony.Vegas;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
    class VelocityAdjuster : IAdjustLength
    {
        /// <summary>
        /// This is the ceiling on any velocity envelope point after scaling, and 3.0 means three
        /// times normal speed.
        /// </summary>
        internal const double MAX_VELOCITY = 3.0000;

        public double AdjustLength(TrackEvent trackEvent, double rate)
        {
            Tracer.Entering();
            double remainder_rate = 1.0;
            double velocity_rate = rate;
            Tracer.WriteLine(
                "VelocityAdjust Event: " + 
                trackEvent.ActiveTake.Name + " Original Length: " + trackEvent.Length);
            if (trackEvent.MediaType == MediaType.Video)
            {
                /*
                 * Find a velocity envelope on the event and create one if
                 * none already exists (default value is 1.0)
                 */
                Envelope velocityenvelope = null;
                // A new envelope is added to the event before it is read, so the scaling below
                // always has an envelope to work on.
                if (!((VideoEvent)trackEvent).Envelopes.HasEnvelope(EnvelopeType.Velocity))
                {
                    velocityenvelope = new Envelope(EnvelopeType.Velocity);
                    ((VideoEvent)trackEvent).Envelopes.Add(velocityenvelope);
                }
                else
                    foreach (Envelope env in ((VideoEvent)trackEvent).Envelopes)
                    {
                        if (env.Type == EnvelopeType.Velocity)
                        {
                            velocityenvelope = env;
                            break;
                        }
                    }
                Tracer.Assert(velocityenvelope != null, "Velocity envelope was not found.");
                /*
                 * Find the maximum velocity envelope point in the event
                 */
                double max_velocity = 0.00;
                // Starting from 0.00 means an envelope with no points leaves max_velocity at zero.
                // The cap test then cannot trigger, and the full rate is applied.
                foreach (EnvelopePoint envpt in velocityenvelope.Points)
                    if (envpt.Y > max_velocity)
                        max_velocity = envpt.Y;
                /*
                 * Default action is to allow the sum of the velocity rate 
                 * and the remainder rate to be the same as the original
                 * atempted rate change.
                 */
                remainder_rate = 1.00;
                velocity_rate = rate;
                /*
                 * Check to see if we will exceed the maximum velocity when we adjust
                 * all velocity envelope points by the velocity rate. If we will then 
                 * set the velocity rate to only get the velocity equal to our 
                 * maximum. We will create a remainder rate for the left over change,
                 * and return the remainder rate to the chain of adjusters.
                 */
                if (max_velocity * velocity_rate > MAX_VELOCITY)
                {
                    // The cap holds the highest point at exactly MAX_VELOCITY. For example, a peak
                    // of 2.0 at rate 2.0 would reach 4.0, so velocity_rate becomes 1.5.
                    velocity_rate = MAX_VELOCITY / max_velocity;
                    // velocity_rate times remainder_rate always equals rate, so the next adjuster
                    // gets the unapplied part. With the numbers above, 2.0 / 1.5 gives about
                    // 1.333.
                    remainder_rate = rate / velocity_rate;
                }
                Tracer.WriteLine(
                    "VelocityAdjust Event: " + trackEvent.ActiveTake.Name +
                    " Velocity Rate: " + velocity_rate + " Remainding Rate: " + remainder_rate);
                /*
                 * Apply the velocity rate to every velocity envelope point on the clip.
                 */
                foreach (EnvelopePoint envpt in velocityenvelope.Points)
                    envpt.Y = envpt.Y * velocity_rate;
                /*
                 * Update clip length
                 */
                Timecode new_length = EventAdjuster.ApplyRate(trackEvent.Length, velocity_rate);
                // The start is passed back unchanged, so only the length moves to match the scaled
                // speed.
                trackEvent.AdjustStartLength(trackEvent.Start, new_length, true);
                Tracer.WriteLine(
                    "VelocityAdjust Video Event: " + trackEvent.ActiveTake.Name +
                    " New Length: " + trackEvent.Length);
                // The remainder is 1.0 whenever the whole rate fit under the cap.
                Tracer.Exiting(); return remainder_rate;
            }
            else
            {
                Tracer.Exiting();
                // Non-video events are left untouched, and the whole rate is handed on to the next
                // adjuster.
                return rate;
            }
        }
    }
}
