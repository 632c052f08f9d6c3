using System;
using System.Windows.Forms;
using System.Collections;
using Sony.Vegas;

using QuanoDor.VUExcal;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
/// <summary>
  /// Reports on the status of the each EventAdjuster, including how many events were
  /// adjusted, and which events could not be adjusted by the mode selected.
  /// </summary>
	internal class AdjustmentStatus
	{
        /// <summary>
        /// Holds take names, not events, so MaxedEvents can be built as a String array. The same
        /// name can appear more than once.
        /// </summary>
        private ArrayList maxedEvents = new ArrayList();
        private int adjustedEvents = 0;
        
        /// <summary>
        /// The status of the EventAdjuster.  If the adjustedEvents is zero, then no
        /// adjustment was done.
        /// </summary>
        internal AdjustStatus Status 
        {
          get
          {
            // The zero-count check comes first, so a run that adjusted nothing reports
            // NoAdjustmentMade even if events were recorded as maxed.
            if (adjustedEvents == 0)
              return AdjustStatus.NoAdjustmentMade;
            else if (maxedEvents.Count > 0)
              return AdjustStatus.EventsNotAdjusted;
            else
              return AdjustStatus.Ok;
          }
        }
        
        /// <summary>
        /// The events that could not be adjusted to the specified rate.  If no events
        /// could not be adjusted to the specified rate, then an empty array is returned.
        /// </summary>
        internal String[] MaxedEvents 
        {
          get 
          {
            return (String[])maxedEvents.ToArray(typeof(String));
          }
        }
        
         /// <summary>
         /// The number of events adjusted by the EventAdjuster.
         /// </summary>
        public int AdjustedEvents
        {
          get
          {
            return adjustedEvents;
          }
        }

        internal AdjustmentStatus()
        {
            
        }

		internal void AddMaxedEvent(TrackEvent trackEvent)
		{
			// Throws if the event has no active take.
			maxedEvents.Add(trackEvent.ActiveTake.Name);
		}

		internal void AdjustedEvent()
		{
			adjustedEvents = adjustedEvents + 1;
		}
	}
}
