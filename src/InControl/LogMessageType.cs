using System;


namespace InControl
{
	/// <summary>
	/// @brief Enum to distinguish log message types.
	///
	/// @code
	///	// Listen to log messages sent through the Logger.
	///	Logger.OnLogMessage += (LogMessage logMessage) =>
	///	{
	///		if (logMessage.type == LogMessageType.Warning)
	///		{
	///			// This message is a warning, so do something about that!
	///		}
	///	};
	/// @endcode
	/// </summary>
	public enum LogMessageType
	{
		/// <summary>
		/// @brief Specifies that this message is intended as informational.
		/// </summary>
		Info,

		/// <summary>
		/// @brief Specifies that this message is intended as a warning.
		/// </summary>
		Warning,

		/// <summary>
		/// @brief Specifies that this message is intended as a error message.
		/// </summary>
		Error
	}
}
