/*
 * Declares two rounding modes for use elsewhere: Nearest and CutOff.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmRoundingType
	{
		Nearest,
		CutOff
	}
}
