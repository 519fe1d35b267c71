namespace InControl
{
	/// <summary>
	/// @brief Input device class enum.
	/// </summary>
	public enum InputDeviceClass
	{
		/// <summary>
		/// Unknown is the default value.
		/// </summary>
		Unknown,
		Keyboard,
		Mouse,
		Controller,
		Remote,
		FlightStick
	}
}
