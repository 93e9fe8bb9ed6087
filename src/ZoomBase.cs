using System;
using System.Windows.Forms;

/// <summary>
/// A zoom window on a host control whose width spans TotalLength (ms). The derived class keeps
/// the window's centre pixel (the offset) and its width.
/// </summary>
public abstract class ZoomBase : IDisposable
{
	protected Control HostControl = null;

	protected long TotalLength = 0L;

	public ZoomBase(Control host, long length)
	{
		HostControl = host;
		TotalLength = length;
	}

	/// <summary>
	/// Moves the window's centre to the pixel offset, within the host.
	/// </summary>
	public abstract bool TrySetOffset(int offset);

	/// <summary>
	/// The window's width in pixels.
	/// </summary>
	protected abstract int GetWindowWidth();

	public virtual bool IsPositionValid(long position)
	{
		return position >= 0 && position <= TotalLength;
	}

	private int ToPixel(long position)
	{
		// For example, width 400, length 10000 and position 2500 give pixel 100.
		return (!(TotalLength <= 0)) ? ((int)((long)HostControl.Width * position / TotalLength)) : 0;
	}

	public int Width()
	{
		return HostControl.Width;
	}

	public void SetPosition(long length)
	{
		TotalLength = length;
	}

	public void SetCenter(long position)
	{
		if (IsPositionValid(position))
		{
			TrySetOffset(ToPixel(position));
		}
	}

	/// <summary>
	/// Puts the window's left edge at the position. The centre is then (windowWidth + 1) / 2 - 1
	/// pixels to its right, the inverse of the left edge that the window is drawn from.
	/// </summary>
	public void SetLeftMax(long position)
	{
		if (IsPositionValid(position))
		{
			TrySetOffset(ToPixel(position) + (GetWindowWidth() + 1) / 2 - 1);
		}
	}

	public void MouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && TrySetOffset(e.X))
		{
			HostControl.Invalidate();
		}
	}

	public void MouseMove(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && TrySetOffset(e.X))
		{
			HostControl.Invalidate();
		}
	}

	public void Refresh()
	{
		HostControl.Refresh();
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			// TrySetOffset refuses once the host is gone.
			HostControl = null;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
