/*
 * Declares two label orientation values: Parallel and Orthogonal.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmLabelOrientation
	{
		Parallel,
		Orthogonal
	}
}
