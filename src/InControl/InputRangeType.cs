namespace InControl
{
	/// <summary>
	/// @brief Input range type enum represents ranges supported by input.
	///
	/// Some names can be a little misleading! For instance, "OneToMinusOne" means the value
	/// can range from 1 to -1 with 1 at the top (Y) or far right (X).
	/// </summary>
	public enum InputRangeType
	{
		/// <summary>
		/// None is 0 and the default. Everything is the last member.
		/// </summary>
		None,
		MinusOneToOne,
		OneToMinusOne,
		ZeroToOne,
		ZeroToMinusOne,
		OneToZero,
		MinusOneToZero,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
}
