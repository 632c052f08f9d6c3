namespace QuanoDor.Controls {
	/// <summary>Border of a popup box control such as the TimecodePicker.</summary>
	public enum PopupBoxBorderStyle {
		None,
		Etched
	}
}
