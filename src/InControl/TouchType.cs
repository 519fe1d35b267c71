namespace InControl
{
	/// <summary>
	/// @brief Touch type types.
	/// </summary>
	public enum TouchType
	{
		/// <summary>
		/// Direct is the default.
		/// </summary>
		Direct,
		Indirect,
		Stylus,
		Mouse
	}
}
