namespace InControl
{
	/// <summary>
	/// @brief An options structure native input to control how it operates.
	/// </summary>
	public struct NativeInputOptions
	{
		/// <summary>
		/// @brief The current update rate in Hertz or updates per second.
		/// </summary>
		public ushort updateRate;

		/// <summary>
		/// @brief Enable XInput processing supporting rumble.
		/// </summary>
		public bool enableXInput;

		/// <summary>
		/// @brief Prevent the device from sleeping.
		/// </summary>
		public bool preventSleep;
	}
}
