/*
 * Declares two out-of-range directions for use elsewhere: Below and Above.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmTypeOutOfRange
	{
		Below,
		Above
	}
}
