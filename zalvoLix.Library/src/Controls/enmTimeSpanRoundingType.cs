/*
 * Declares two time-span rounding modes for use elsewhere: Nearest and CutOff.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmTimeSpanRoundingType
	{
		Nearest,
		CutOff
	}
}
