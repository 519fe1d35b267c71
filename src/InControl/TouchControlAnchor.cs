namespace InControl
{
	/// <summary>
	/// @brief This control anchor enum is used to determine how a layer is positioned.
	/// </summary>
	public enum TouchControlAnchor
	{
		/// <summary>
		/// Anchors cover a 3x3 grid listed column by column, left to right. TopLeft is the default.
		/// </summary>
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}
}
