namespace InControl
{
	/// <summary>
	/// @brief The native device transport type.
	/// </summary>
	public enum NativeDeviceTransportType : ushort
	{
		/// <summary>
		/// The enum is backed by ushort to match the native transport field size.
		/// </summary>
		Unknown = 0,
		USB = 1,
		Bluetooth = 2,
	}
}
