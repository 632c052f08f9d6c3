using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sony.Vegas;
using QuanoDor.Controls;

namespace QuanoDor.VUExcal {
	/// <summary>
	/// A combo box holding a Timecode: its items are the display formats, its text shows the value,
	/// and dragging the ScrubLabel sideways changes the value by one frame per pixel. Text typed
	/// while a RulerFormat item is chosen is read here when the box is left; for other items the
	/// owner reads it (Validating).
	/// </summary>
	public class TimecodePicker : ComboBox {
		private Timecode timecode;
		private Label scrubLabel;
		private PopupBoxBorderStyle borderStyle = PopupBoxBorderStyle.Etched;
		private int scrubX;
		private long scrubFrames;
		private int format = -1;
		private bool restoring;

		/// <summary>
		/// Raised when Timecode is set while a display format is selected (before that there is
		/// nothing to show it in; selecting a format raises SelectedIndexChanged).
		/// </summary>
		public event EventHandler TimecodeChanged;

		/// <summary>The value (a copy of what was assigned, so changing it leaves the source alone).</summary>
		public Timecode Timecode {
			get { return timecode; }
			set {
				timecode = value == null ? null : new Timecode(0) + value;
				ShowTimecode();
				if (SelectedIndex >= 0 && TimecodeChanged != null) TimecodeChanged(this, EventArgs.Empty);
			}
		}

		public PopupBoxBorderStyle BorderStyle {
			get { return borderStyle; }
			set {
				borderStyle = value;
				FlatStyle = value == PopupBoxBorderStyle.None ? FlatStyle.Flat : FlatStyle.Standard;
			}
		}

		/// <summary>A label that changes the value when dragged with the mouse.</summary>
		public Label ScrubLabel {
			get { return scrubLabel; }
			set {
				if (scrubLabel != null) {
					scrubLabel.MouseDown -= ScrubStart;
					scrubLabel.MouseMove -= ScrubMove;
				}
				scrubLabel = value;
				if (scrubLabel != null) {
					scrubLabel.Cursor = Cursors.SizeWE;
					scrubLabel.MouseDown += ScrubStart;
					scrubLabel.MouseMove += ScrubMove;
				}
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e) {
			if (restoring) return;
			format = SelectedIndex;
			ShowTimecode();
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnValidating(CancelEventArgs e) {
			// Typing in the box clears the list's selection: the chosen format is put back, keeping the text.
			if (SelectedIndex < 0 && format >= 0 && format < Items.Count) {
				string typed = Text;
				restoring = true;
				SelectedIndex = format;
				restoring = false;
				Text = typed;
			}
			if (SelectedItem is RulerFormat) {
				try {
					Timecode = Timecode.FromString(Text, (RulerFormat)SelectedItem);
				} catch (FormatException) {
					ShowTimecode();
				} catch (OverflowException) {
					ShowTimecode();
				}
			}
			base.OnValidating(e);
		}

		private void ShowTimecode() {
			if (timecode != null) Text = SelectedItem is RulerFormat ? timecode.ToString((RulerFormat)SelectedItem) : timecode.ToString();
		}

		private void ScrubStart(object sender, MouseEventArgs e) {
			scrubX = e.X;
			scrubFrames = timecode == null ? 0 : timecode.FrameCount;
		}

		private void ScrubMove(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Left) return;
			long frames = Math.Max(0, scrubFrames + e.X - scrubX);
			if (timecode == null || timecode.FrameCount != frames) Timecode = Timecode.FromFrames(frames);
		}
	}
}
