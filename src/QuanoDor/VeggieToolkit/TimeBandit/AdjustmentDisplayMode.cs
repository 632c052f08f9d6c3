/*
 * Pairs a display label with an AdjustmentMode, so anything that shows the object through ToString
 * shows the label while Mode gives the underlying enum value.
 */
namespace QuanoDor.VeggieToolkit.TimeBandit
{
    internal class AdjustmentDisplayMode
    {
        private AdjustmentMode adjustmentMode;
        private string display;

        internal AdjustmentMode Mode
        {
            get
            {
                return adjustmentMode;
            }
        }

        internal AdjustmentDisplayMode(string display, AdjustmentMode mode)
        {
            this.display = display;
            this.adjustmentMode = mode;
        }

        public override string ToString()
        {
            return display;
        }
    }
}
