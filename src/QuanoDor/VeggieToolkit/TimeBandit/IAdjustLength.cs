/*
 * Declares one method that takes a track event and a rate, returning a double.
 */
using Sony.Vegas;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
    interface IAdjustLength
    {
        double AdjustLength(TrackEvent trackEvent, double rate);
    }
}
