/*
 * Declares four time-span rounding units, from Hour down to Millisecond.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmTimeSpanRoundingUnit
	{
		Hour,
		Minute,
		Second,
		Millisecond
	}
}
