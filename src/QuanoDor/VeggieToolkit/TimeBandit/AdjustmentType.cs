/*
 * Pairs a display label with an AdjustmentDisplayType and converts between text typed in that unit
 * and a Timecode. ToTimecode reads text as a new length relative to the current one. FromTimecode
 * writes a new length relative to an old one back into the same unit. The Percent and Rate units
 * go through EventAdjuster.ApplyRate and CalculateRate, so both directions match how events are
 * actually scaled. Any unhandled type yields null in both directions.
 */
using System;
using Sony.Vegas;
using QuanoDor.VUExcal;

namespace QuanoDor.VeggieToolkit.TimeBandit
{
    internal class AdjustmentType
    {
       private string display;
       private AdjustmentDisplayType type;

       internal AdjustmentDisplayType Type 
       {
         get
         {
           return type;
         }
       }

       internal AdjustmentType(string display, AdjustmentDisplayType type)
       {
         this.display = display;
         this.type = type;
       }
       
       /// <summary>
       /// Return a String representation of the AdjustmentType.
       /// </summary>
       public override string ToString()
       {
         return display;
       }       

		/// <summary>
		/// The numeric units parse with Convert, which throws on text that is not a number. Only
		/// Percent and Rate read currentTimecode.
		/// </summary>
		internal Timecode ToTimecode(string text, Timecode currentTimecode) 
        {
          switch (type)
          {
            case AdjustmentDisplayType.ProjectRuler:
              return Timecode.FromString(text);
            case AdjustmentDisplayType.Seconds:
              return VegasTimecode.FromSeconds(Convert.ToDouble(text));
            case AdjustmentDisplayType.Milliseconds:
              return VegasTimecode.FromMilliseconds(Convert.ToDouble(text));
            case AdjustmentDisplayType.Frames:
              // Frames sets the length directly as a frame count on a fresh Timecode.
              Timecode newTimecode = new Timecode();
              newTimecode.FrameCount = Convert.ToInt64(text);
              return newTimecode;
            case AdjustmentDisplayType.Percent:
              VegasTimecode timecode = new VegasTimecode(currentTimecode);
              // Scales the current length by the percentage: a 10 s length with text "50" becomes
              // 5 s.
              double nanos = Convert.ToDouble(timecode.Nanos) * (Convert.ToDouble(text)/100.0);
              return Timecode.FromNanos(Convert.ToInt64(nanos));
            case AdjustmentDisplayType.Rate:
              // The rate divides the current length, so "2" turns 10 s into 5 s, quantized to
              // frames when EventAdjuster.QuantizeToFrames is set.
              return EventAdjuster.ApplyRate(currentTimecode, Convert.ToDouble(text));
            default:
              return null;
          }
        }

        internal String FromTimecode(Timecode oldTimecode, Timecode newTimecode)
        {
          switch (type)
          {
            case AdjustmentDisplayType.ProjectRuler:
              return newTimecode.ToString();
            case AdjustmentDisplayType.Seconds:
              return Convert.ToString(newTimecode.ToMilliseconds()/1000.0);
            case AdjustmentDisplayType.Milliseconds:
              return Convert.ToString(newTimecode.ToMilliseconds());
            case AdjustmentDisplayType.Frames:
              return Convert.ToString(newTimecode.FrameCount);
            case AdjustmentDisplayType.Percent:
              // This is the inverse of the Percent case in ToTimecode: new over old, times 100, so
              // 5 s from 10 s shows 50.
              double percent = ((double)new VegasTimecode(newTimecode).Nanos)/(double)(new VegasTimecode(oldTimecode).Nanos);
              return Convert.ToString(percent * 100.0);
            case AdjustmentDisplayType.Rate:
              // The rate is old over new, so going from 10 s to 5 s shows 2.
              return Convert.ToString(EventAdjuster.CalculateRate(oldTimecode, newTimecode));
            default:
              return null;
          }
        }
    }
}
