using System;

namespace zalvoLix.Library.JetBrains
{
	/// <summary>
	/// Flags enum; the values may be combined with bitwise OR.
	/// </summary>
	[Flags]
	public enum ImplicitUseFlags
	{
		Default = 0,
		IncludeMembers = 1
	}
}
