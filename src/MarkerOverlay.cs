/*
 * Tracks and paints a zoom window over a host control. The window is the control's width divided
 * by ZoomFactor, with a minimum of 1. Offset is the window's centre, and TrySetOffset clamps it so
 * the window stays inside the control. GetStartIndex and PaintOverlay both turn Offset back into
 * the window's left edge.
 */
using System.Drawing;
using System.Windows.Forms;

public class MarkerOverlay : ZoomBase
{
	protected int ZoomFactor = 0;

	protected int Offset = 0;

	protected Color BackgroundColor = default(Color);

	protected Color MarkerColor = default(Color);

	/// <summary>
	/// The window starts pinned to the left edge.
	/// </summary>
	public MarkerOverlay(Control host, int zoomFactor, long length, Color backgroundColor, Color markerColor)
		: base(host, length)
	{
		ZoomFactor = zoomFactor;
		BackgroundColor = backgroundColor;
		MarkerColor = markerColor;
		TrySetOffset(0);
	}

	/// <summary>
	/// Offset keeps its value, so it is only re-clamped for the new width by a later TrySetOffset.
	/// </summary>
	public void SetZoomFactor(int zoomFactor)
	{
		ZoomFactor = zoomFactor;
	}

	public override bool IsPositionValid(long position)
	{
		return base.IsPositionValid(position);
	}

	/// <summary>
	/// Returns false only when there is no host. Otherwise offset is clamped. For example, with
	/// width 200 and zoom 4 the window is 50, minimum = 51/2 - 1 = 24, and maximum = 200 - 25 - 1 =
	/// 174, so 10 becomes 24 and 180 becomes 174. ZoomFactor must be nonzero, because width is
	/// divided by it.
	/// </summary>
	public override bool TrySetOffset(int offset)
	{
		Control control = HostControl;
		if (control == null)
		{
			return false;
		}
		int windowWidth = control.Width / ZoomFactor;
		if (windowWidth == 0)
		{
			windowWidth = 1;
		}
		int minimum = (windowWidth + 1) / 2 - 1;
		if (offset < minimum)
		{
			Offset = minimum;
		}
		else
		{
			int half = windowWidth / 2;
			Offset = ((offset >= HostControl.Width - half - 1) ? (HostControl.Width - half - 1) : offset);
		}
		return true;
	}

	protected override int GetWindowWidth()
	{
		int windowWidth = HostControl.Width / ZoomFactor;
		if (windowWidth == 0)
		{
			windowWidth = 1;
		}
		return windowWidth;
	}

	public int GetStartIndex()
	{
		int windowWidth = HostControl.Width / ZoomFactor;
		if (windowWidth == 0)
		{
			windowWidth = 1;
		}
		// This gives the window's left edge. With a window of 50, offset 24 gives 0, and offset
		// 174 gives 150, so the window ends at 200.
		return 1 - (windowWidth + 1) / 2 + Offset;
	}

	public double GetScale()
	{
		// Unlike GetWindowWidth, this result is neither truncated nor raised to 1.
		return (double)HostControl.Width / (double)ZoomFactor;
	}

	public int GetOffset()
	{
		return Offset;
	}

	public virtual void PaintOverlay(object sender, PaintEventArgs e)
	{
		if (BackgroundColor != Color.Empty)
		{
			SolidBrush solidBrush = new SolidBrush(BackgroundColor);
			Rectangle rect = new Rectangle(0, 0, HostControl.Width, HostControl.Height);
			e.Graphics.FillRectangle(solidBrush, rect);
			if (solidBrush != null)
			{
				solidBrush.Dispose();
			}
		}
		if (MarkerColor != Color.Empty)
		{
			SolidBrush markerBrush = new SolidBrush(MarkerColor);
			int windowWidth = HostControl.Width / ZoomFactor;
			if (windowWidth == 0)
			{
				windowWidth = 1;
			}
			// The left edge uses the same formula as GetStartIndex, so the painted window matches
			// the reported start.
			Rectangle markerRect = new Rectangle(1 - (windowWidth + 1) / 2 + Offset, 0, windowWidth, HostControl.Height);
			e.Graphics.FillRectangle(markerBrush, markerRect);
			if (markerBrush != null)
			{
				markerBrush.Dispose();
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			try
			{
			}
			finally
			{
				base.Dispose(true);
			}
			return;
		}
		base.Dispose(false);
	}
}
