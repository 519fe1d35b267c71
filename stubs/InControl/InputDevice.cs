// Stand-in for InControl's InputDevice, BindingSource and BindingListenOptions types (InControl), written for this project.
namespace InControl
{
    public class InputDevice
    {
    }

    public class BindingSource
    {
    }

    public class BindingListenOptions
    {
    }
}
