namespace InControl
{
	/// <summary>
	/// @brief This control anchor enum is used to select touch manager to device scaling reference.
	/// </summary>
	public enum TouchUnitType
	{
		/// <summary>
		/// Percent is the default scaling unit.
		/// </summary>
		Percent,
		Pixels
	}
}
