namespace InControl
{
	/// <summary>
	/// @brief Reasons a bound source might not be matched for a detection.
	/// </summary>
	public enum BindingSourceRejectionType
	{
		/// <summary>
		/// None means no rejection. The other two tell whether the duplicate is in the same action
		/// or the same action set.
		/// </summary>
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}
}
