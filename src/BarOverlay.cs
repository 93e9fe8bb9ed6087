/*
 * Paints a bar-shaped overlay on a host control: the base image, an optional marker strip, an
 * optional selection band, and one vertical tick for each entry in a values array, coloured by a
 * matching flags array. SetValues and SetFlags swap those arrays under SyncRoot, and both paint
 * paths read them under the same lock, so each paint sees a consistent pair of references. Each
 * tick's x position is its value scaled from the total length to the control's width.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

public partial class BarOverlay : OverlayBase
{
	protected Color UnflaggedColor = default(Color);

	protected Color FlaggedColor = default(Color);

	protected object SyncRoot = null;

	protected int BarWidth = 0;

	/// <summary>
	/// The caller's array is kept by reference, not copied. Later changes to its elements show at
	/// the next paint.
	/// </summary>
	protected long[] Values = null;

	protected bool[] Flags = null;

	public BarOverlay(Control host, long length, Bitmap image, Color color, long[] values, Color unflaggedColor, bool[] flags, Color
		flaggedColor)
		: base(host, length, image, color)
	{
		bool initialized = false;
		try
		{
			SyncRoot = new object();
			Initialize(length, image, color, values, unflaggedColor, flags, flaggedColor);
			initialized = true;
		}
		finally
		{
			if (!initialized)
			{
				// Only the base teardown runs here, not this class's Dispose override.
				base.Dispose(true);
			}
		}
	}

	/// <summary>
	/// SyncRoot is disposed only if it implements IDisposable. It is then set to null, after which
	/// SetValues, SetFlags and painting can no longer lock on it.
	/// </summary>
	private void ReleaseSyncRoot()
	{
		IDisposable disposable = SyncRoot as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		SyncRoot = null;
	}

	public void SetValues(long[] values)
	{
		Monitor.Enter(SyncRoot);
		Values = values;
		Monitor.Exit(SyncRoot);
	}

	public void SetFlags(bool[] flags)
	{
		Monitor.Enter(SyncRoot);
		Flags = flags;
		Monitor.Exit(SyncRoot);
	}

	/// <summary>
	/// Layers are drawn in this order: overlay image, marker, selection, then ticks, so ticks sit
	/// on top. ImageLock is released before SyncRoot is taken, so the two locks are never held
	/// together.
	/// </summary>
	public void DrawMarker(object sender, PaintEventArgs e, Color markerColor, int position, int width)
	{
		Monitor.Enter(ImageLock);
		if (OverlayImage != null)
		{
			Rectangle rect = new Rectangle(0, 0, HostControl.Width, HostControl.Height);
			e.Graphics.DrawImage(OverlayImage, rect);
		}
		Monitor.Exit(ImageLock);
		if (markerColor != Color.Empty)
		{
			SolidBrush solidBrush = new SolidBrush(markerColor);
			if (width == 0)
			{
				width = 1;
			}
			// This centres the strip on position. For example, position 10 and width 4 give left =
			// 10 - 2 + 1 = 9, so columns 9 to 12 are covered. A zero width becomes 1 and covers
			// column 10 alone.
			Rectangle markerRect = new Rectangle(position - (width + 1) / 2 + 1, 0, width, HostControl.Height);
			e.Graphics.FillRectangle(solidBrush, markerRect);
			if (solidBrush != null)
			{
				solidBrush.Dispose();
			}
		}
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
		Monitor.Enter(SyncRoot);
		if (Values != null && Flags != null)
		{
			if (UnflaggedColor != Color.Empty)
			{
				int j = 0;
				// Values and flags pair up by index. The loop ends at the shorter of the two
				// arrays, and negative values are skipped without drawing.
				for (int i = 0; i < Values.Length; i++)
				{
					if (j >= Flags.Length)
					{
						break;
					}
					if (Values[i] >= 0)
					{
						Color color = ((!Flags[j]) ? UnflaggedColor : FlaggedColor);
						SolidBrush tickBrush = new SolidBrush(color);
						// The product is taken in long so that a large value times the width
						// cannot overflow int. For example, width 400, total 1000 and value 250
						// give x = 100. A value of 1000 gives 400, which is clamped to 399 below.
						// A total length of zero or less puts every tick at x = 0.
						int x = ((!(TotalLength <= 0)) ? ((int)((long)HostControl.Width * Values[j] / TotalLength)) : 0);
						int left = x;
						// Only this path skips a negative x. PaintBars draws it anyway.
						if (x >= 0)
						{
							if (x >= HostControl.Width)
							{
								left = HostControl.Width - 1;
							}
							Rectangle tickRect = new Rectangle(left, 0, BarWidth, HostControl.Height);
							e.Graphics.FillRectangle(tickBrush, tickRect);
						}
						if (tickBrush != null)
						{
							tickBrush.Dispose();
						}
					}
					j++;
				}
			}
		}
		Monitor.Exit(SyncRoot);
	}

	public override void PaintBars(object sender, PaintEventArgs e)
	{
		// The base content is painted first, and the ticks are added on top with the same mapping
		// and colouring as DrawMarker.
		base.PaintBars(sender, e);
		Monitor.Enter(SyncRoot);
		if (Values != null && Flags != null)
		{
			if (UnflaggedColor != Color.Empty)
			{
				int j = 0;
				for (int i = 0; i < Values.Length; i++)
				{
					if (j >= Flags.Length)
					{
						break;
					}
					if (Values[i] >= 0)
					{
						Color color = ((!Flags[j]) ? UnflaggedColor : FlaggedColor);
						SolidBrush solidBrush = new SolidBrush(color);
						int x = ((!(TotalLength <= 0)) ? ((int)((long)HostControl.Width * Values[j] / TotalLength)) : 0);
						int left = x;
						if (x >= HostControl.Width)
						{
							left = HostControl.Width - 1;
						}
						Rectangle rect = new Rectangle(left, 0, BarWidth, HostControl.Height);
						e.Graphics.FillRectangle(solidBrush, rect);
						if (solidBrush != null)
						{
							solidBrush.Dispose();
						}
					}
					j++;
				}
			}
		}
		Monitor.Exit(SyncRoot);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			try
			{
				ReleaseSyncRoot();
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
