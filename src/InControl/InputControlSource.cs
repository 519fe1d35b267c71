namespace InControl
{
	/// <summary>
	/// @brief Input control source interface.
	/// </summary>
	public interface InputControlSource
	{
		/// <summary>
		/// GetValue returns the analog value and GetState returns the pressed state, both for the
		/// given device.
		/// </summary>
		float GetValue( InputDevice inputDevice );
		bool GetState( InputDevice inputDevice );
	}
}
