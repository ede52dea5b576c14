/*
 * Declares three parallel label position values: CenteredTick, CenteredInterval, NearTick.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmLabelParalPosition
	{
		CenteredTick,
		CenteredInterval,
		NearTick
	}
}
