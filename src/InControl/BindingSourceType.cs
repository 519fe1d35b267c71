namespace InControl
{
	/// <summary>
	/// @brief Binding source types used to determine type of the source.
	/// </summary>
	public enum BindingSourceType
	{
		/// <summary>
		/// @brief None.
		/// </summary>
		None,
		/// <summary>
		/// @brief A device binding source.
		/// </summary>
		/// <seealso cref="DeviceBindingSource"/>
		DeviceBindingSource,
		/// <summary>
		/// @brief A keyboard binding source.
		/// </summary>
		/// <seealso cref="KeyBindingSource"/>
		KeyBindingSource,
		/// <summary>
		/// @brief A mouse binding source.
		/// </summary>
		/// <seealso cref="MouseBindingSource"/>
		MouseBindingSource,
		/// <summary>
		/// @brief An unknown device binding source.
		/// </summary>
		/// <seealso cref="UnknownDeviceBindingSource"/>
		UnknownDeviceBindingSource
	}
}
