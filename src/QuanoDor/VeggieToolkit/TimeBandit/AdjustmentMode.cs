 
namespace QuanoDor.VeggieToolkit.TimeBandit
{
    /// <summary>
    /// Stored as int, so the order of members fixes their numeric values.
    /// </summary>
    public enum AdjustmentMode : int
    {
        /// <summary>
        /// The events are adjusted using the Velocity Envelope as much as possible until
        /// rate is less than 2, then the remainder rate is not applied.
        /// </summary>
        VelocityOnly,    

        /// <summary>
        /// The events are adjusted using the Playback Rate as much as possible until
        /// rate is less than 2, then the remainder rate is not applied.  This mode is safe for
        /// compressed media, since playback rate is not applied to the individual frames.
        /// </summary>
        PlaybackRateOnly,

        /// <summary>
        /// The events are adjusted first with the Velocity Envelope, then the remainder Rate is
        /// applied with the Playback Rate.  The Slicer is NOT used.
        /// </summary>
        VelocityFirst,

        /// <summary>
        /// The events are adjusted first with the Playback Rate, then the remainder Rate is
        /// applied with the Velocity Envelope.  The Slicer is NOT used.
        /// </summary>
        PlaybackRateFirst,

        /// <summary>
        /// If the Rate is less than 2.0, then the VelocityOnly algorithm is used.  Otherwise
        /// the Slicer is used exclusively.  The Slicer is capable of speeding up video by large margins,
        /// but has to destroy/recreate the individual frames, which could cause problems with
        /// compressed media.
        /// </summary>
        Slicing,
    }
}
