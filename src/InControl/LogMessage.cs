namespace InControl
{
	/// <summary>
	/// @brief A structure to to hold a single InControl log message.
	/// </summary>
	public struct LogMessage
	{
		#region Fields

		/// <summary>
		/// Message text with its severity.
		/// </summary>
		public string text;
		public LogMessageType type;

		#endregion
	}
}
