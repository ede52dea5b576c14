/*
 * Declares three orthogonal label position values, each a "MeasureFrom" reference.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmLabelOrthoPosition
	{
		MeasureFromSubLabel,
		MeasureFromBaseline,
		MeasureFromOutsideTick
	}
}
