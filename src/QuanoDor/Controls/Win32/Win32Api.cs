using System.Drawing;
using System.Windows.Forms;

namespace QuanoDor.Controls.Win32 {
	public static class Win32Api {
		private const int MaxWidth = 300;
		private const TextFormatFlags Wrap = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix;

		/// <summary>
		/// Makes long tooltips wrap at MaxWidth pixels: the tooltip is drawn by its owner, sized in
		/// Popup and drawn with word breaks in Draw (plain managed code, so Mono runs it too).
		/// </summary>
		public static void WordWrapTooltip(ToolTip toolTip) {
			if (toolTip.OwnerDraw) return;
			toolTip.OwnerDraw = true;
			toolTip.Popup += delegate(object sender, PopupEventArgs e) {
				Size text = TextRenderer.MeasureText(toolTip.GetToolTip(e.AssociatedControl), SystemFonts.StatusFont,
					new Size(MaxWidth, 0), Wrap);
				e.ToolTipSize = new Size(text.Width + 8, text.Height + 6);
			};
			toolTip.Draw += delegate(object sender, DrawToolTipEventArgs e) {
				e.DrawBackground();
				e.DrawBorder();
				Rectangle bounds = Rectangle.Inflate(e.Bounds, -4, -3);
				TextRenderer.DrawText(e.Graphics, e.ToolTipText, SystemFonts.StatusFont, bounds, SystemColors.InfoText, Wrap);
			};
		}
	}
}
