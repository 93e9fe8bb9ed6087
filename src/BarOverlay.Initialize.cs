using System.Drawing;

public partial class BarOverlay
{
	/// <summary>
	/// Keeps the marks and their colours. The length, image and cursor colour are held by the
	/// base. The arrays are kept by reference, as SetValues and SetFlags do.
	/// </summary>
	private void Initialize(long length, Bitmap image, Color color, long[] values, Color unflaggedColor, bool[] flags, Color flaggedColor)
	{
		Values = values;
		Flags = flags;
		UnflaggedColor = unflaggedColor;
		FlaggedColor = flaggedColor;
		// Each mark is a tick one pixel wide.
		BarWidth = 1;
	}
}
