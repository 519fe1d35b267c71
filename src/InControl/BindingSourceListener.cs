/*
 * Resettable listener that returns a BindingSource for the given options and device.
 */
namespace InControl
{
	// @cond nodoc
	public interface BindingSourceListener
	{
		void Reset();
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
	// @endcond
}
