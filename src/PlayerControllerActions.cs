using InControl;

// You can make your own implementation of PlayerActionSet to create game actions with custom bindings or proxies.
// This allows you to use IsPressed, WasPressed, WasReleased and GetValue().
public class PlayerControllerActions : PlayerActionSet
{
	/// <summary>
	/// Left and Right are created under fixed names that identify them when binding.
	/// </summary>
	public PlayerAction Left;
	public PlayerAction Right;

	public PlayerControllerActions()
	{
		Left = CreatePlayerAction( "Move Left" );
		Right = CreatePlayerAction( "Move Right" );
	}
}
