using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// A bar drawn on a host control: a wave image stretched over the host and a play cursor at a
/// time. TotalLength (ms) spans the draw range's width.
/// </summary>
public class OverlayBase : IDisposable
{
	protected Control HostControl = null;

	protected Bitmap OverlayImage = null;

	protected object ImageLock = null;

	protected long TotalLength = 0L;

	/// <summary>
	/// The play cursor is drawn as the selection: its colour, pixel, width and visibility.
	/// </summary>
	protected Color SelectionColor = default(Color);

	protected bool SelectionVisible = false;

	protected int SelectionStart = 0;

	protected int SelectionWidth = 0;

	protected long CurrentTime = 0L;

	protected long SearchingTime = 0L;

	protected bool IsSearching = false;

	public OverlayBase(Control host, long length, Bitmap image, Color color)
	{
		ImageLock = new object();
		HostControl = host;
		TotalLength = length;
		OverlayImage = image;
		SelectionColor = color;
		SelectionVisible = true;
		SelectionWidth = 1;
	}

	private void ReleaseImage()
	{
		// The image belongs to the caller, so it is only let go, not disposed.
		Monitor.Enter(ImageLock);
		OverlayImage = null;
		Monitor.Exit(ImageLock);
	}

	/// <summary>
	/// Puts the cursor pixel at the searching time while searching, else at the current time.
	/// For example, width 200, length 10000 and time 2500 give pixel 50. A cursor at or past the
	/// end is kept on the last pixel.
	/// </summary>
	private void UpdateSelection()
	{
		long time = ((!IsSearching) ? CurrentTime : SearchingTime);
		int width = GetDrawRangeWidth();
		int x = ((!(TotalLength <= 0)) ? ((int)((long)width * time / TotalLength)) : 0);
		if (x >= width)
		{
			x = width - 1;
		}
		if (x < 0)
		{
			x = 0;
		}
		SelectionStart = x;
	}

	public void SetPosition(long length)
	{
		TotalLength = length;
		UpdateSelection();
	}

	public void SetWaveBitmap(Bitmap image)
	{
		Monitor.Enter(ImageLock);
		OverlayImage = image;
		Monitor.Exit(ImageLock);
	}

	/// <summary>
	/// Moves the cursor to the time and ends a searching drag.
	/// </summary>
	public void SetCurrentTime(long time)
	{
		CurrentTime = time;
		IsSearching = false;
		UpdateSelection();
	}

	public void SetIsDrawingWave(bool drawing)
	{
		SelectionVisible = drawing;
	}

	public void SetSearchingFlag(bool searching)
	{
		IsSearching = searching;
		UpdateSelection();
	}

	public void SetSearchingTime(long time)
	{
		SearchingTime = time;
		UpdateSelection();
	}

	public void DrawCursor()
	{
		UpdateSelection();
		HostControl.Invalidate();
		HostControl.Update();
	}

	public void Redraw()
	{
		UpdateSelection();
		HostControl.Invalidate();
	}

	public void Refresh()
	{
		UpdateSelection();
		HostControl.Refresh();
	}

	public void Update()
	{
		HostControl.Update();
	}

	public int Width()
	{
		return HostControl.Width;
	}

	public int GetDrawRangeWidth()
	{
		return HostControl.ClientSize.Width;
	}

	public int GetDrawRangeHeight()
	{
		return HostControl.ClientSize.Height;
	}

	public int GetSeekMax()
	{
		return GetDrawRangeWidth();
	}

	public Point PointToScreen(Point point)
	{
		return HostControl.PointToScreen(point);
	}

	public Point PointToClient(Point point)
	{
		return HostControl.PointToClient(point);
	}

	/// <summary>
	/// A screen point in the host's client coordinates, clamped to the draw range.
	/// </summary>
	public Point GetCursorPos(Point screenPoint)
	{
		Point point = HostControl.PointToClient(screenPoint);
		int x = Math.Min(Math.Max(point.X, 0), GetDrawRangeWidth());
		int y = Math.Min(Math.Max(point.Y, 0), GetDrawRangeHeight());
		return new Point(x, y);
	}

	public Point GetTruePos(Point clientPoint)
	{
		return HostControl.PointToScreen(clientPoint);
	}

	public virtual bool IsSeekEnable()
	{
		return HostControl != null && HostControl.Enabled && TotalLength > 0;
	}

	public void Paint(object sender, PaintEventArgs e)
	{
		PaintBars(sender, e);
	}

	/// <summary>
	/// Draws the image stretched over the host, then the cursor.
	/// </summary>
	public virtual void PaintBars(object sender, PaintEventArgs e)
	{
		Monitor.Enter(ImageLock);
		if (OverlayImage != null)
		{
			Rectangle rect = new Rectangle(0, 0, HostControl.Width, HostControl.Height);
			e.Graphics.DrawImage(OverlayImage, rect);
		}
		Monitor.Exit(ImageLock);
		UpdateSelection();
		if (SelectionColor != Color.Empty && SelectionVisible)
		{
			SolidBrush selectionBrush = new SolidBrush(SelectionColor);
			Rectangle selectionRect = new Rectangle(SelectionStart, 0, SelectionWidth, HostControl.Height);
			e.Graphics.FillRectangle(selectionBrush, selectionRect);
			if (selectionBrush != null)
			{
				selectionBrush.Dispose();
			}
		}
	}

	public void MouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && IsSeekEnable())
		{
			SeekTo(e.X);
		}
	}

	public void MouseMove(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && IsSeekEnable())
		{
			SeekTo(e.X);
		}
	}

	/// <summary>
	/// A searching drag: the cursor follows x, clamped to the draw range. For example, x 150 of
	/// width 200 over a length of 10000 searches at 7500.
	/// </summary>
	protected virtual void SeekTo(int x)
	{
		int width = GetDrawRangeWidth();
		x = Math.Min(Math.Max(x, 0), width);
		SearchingTime = ((width > 0) ? ((long)x * TotalLength / width) : 0);
		IsSearching = true;
		DrawCursor();
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseImage();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
