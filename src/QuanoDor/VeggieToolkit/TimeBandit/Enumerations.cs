/*
 * Declares two internal enums: adjustment outcomes, and the units an adjustment can be displayed
 * in.
 */
namespace QuanoDor.VeggieToolkit.TimeBandit
{
    internal enum AdjustStatus
    {
        Ok,
        NoAdjustmentMade,
        EventsNotAdjusted,
    }

    internal enum AdjustmentDisplayType
    {
        ProjectRuler,
        Seconds,
        Milliseconds,
        Frames,
        Percent,
        Rate
    }

}
