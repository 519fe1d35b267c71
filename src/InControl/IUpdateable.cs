namespace InControl
{
	/// <summary>
	/// @brief This interface must be implemented by anything wishing to subscribe to <see cref="InControlManager"/> updates
	/// </summary>
	public interface IUpdateable
	{
		/// <summary>
		/// Receives the tick count and the frame delta.
		/// </summary>
		void Update( ulong updateTick, float deltaTime );
	}
}
