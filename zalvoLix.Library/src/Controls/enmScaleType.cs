/*
 * Declares three scale kinds: top X, bottom X and Y.
 */
namespace zalvoLix.Library.Controls
{
	public enum enmScaleType
	{
		XScaleTop,
		XScaleBottom,
		YScale
	}
}
