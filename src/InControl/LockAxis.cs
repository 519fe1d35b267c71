namespace InControl
{
	/// <summary>
	/// @brief This enum is used to select objects lock axis
	/// </summary>
	public enum LockAxis
	{
		/// <summary>
		/// None is the default, so no axis is locked unless set.
		/// </summary>
		None,
		Horizontal,
		Vertical
	}
}
