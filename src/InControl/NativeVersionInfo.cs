using System;


namespace InControl
{
	/// <summary>
	/// @brief Version information of the native input library.
	/// </summary>
	public struct NativeVersionInfo
	{
		/// <summary>
		/// Four unsigned version parts.
		/// </summary>
		public uint major;

		public uint minor;

		public uint patch;

		public uint build;
	}
}
