namespace InControl
{
	/// <summary>
	/// @brief This control shape enum is used to determine what layer control shape will be used.
	/// </summary>
	public enum TouchSpriteShape
	{
		/// <summary>
		/// Oval is the default shape.
		/// </summary>
		Oval,
		Rectangle
	}
}
