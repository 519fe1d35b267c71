namespace InControl
{
	/// <summary>
	/// @brief This enum is used to select objects drag axis
	/// </summary>
	public enum DragAxis
	{
		/// <summary>
		/// Both is the first member and so the default.
		/// </summary>
		Both,
		Horizontal,
		Vertical
	}
}
