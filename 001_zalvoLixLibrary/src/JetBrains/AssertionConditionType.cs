namespace zalvoLix.Library.JetBrains
{
	/// <summary>
	/// Describes dependency between method input and output
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Explicit values; the numbers must stay as they are.
		/// </summary>
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3
	}
}
