using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// A volume bar: the tag image drawn centred on the value pixel. While not pushed (muted) the
/// tag is drawn dimmed and the bar takes no seeks.
/// </summary>
public class VolumeBar : OverlayBase
{
	protected int Value = 0;

	protected bool Pushed = false;

	public VolumeBar(Control host, long length, Bitmap image)
		: base(host, length, image, Color.Empty)
	{
		Pushed = true;
	}

	public void SetValueProc(int value)
	{
		Value = value;
	}

	public void SetReverseState(bool pushed)
	{
		Pushed = pushed;
	}

	public bool IsPushed()
	{
		return Pushed;
	}

	public override bool IsSeekEnable()
	{
		return Pushed && base.IsSeekEnable();
	}

	protected override void SeekTo(int x)
	{
		SetValueProc(Math.Min(Math.Max(x, 0), GetSeekMax()));
		DrawCursor();
	}

	public override void PaintBars(object sender, PaintEventArgs e)
	{
		Monitor.Enter(ImageLock);
		if (OverlayImage != null)
		{
			// The tag stays inside the host: for example, a 10 pixel tag at value 100 covers 95
			// to 104, and at value 0 it covers 0 to 9.
			int left = Math.Max(Math.Min(Value - OverlayImage.Width / 2, HostControl.Width - OverlayImage.Width), 0);
			Rectangle rect = new Rectangle(left, (HostControl.Height - OverlayImage.Height) / 2, OverlayImage.Width, OverlayImage.Height);
			if (Pushed)
			{
				e.Graphics.DrawImage(OverlayImage, rect);
			}
			else
			{
				ImageAttributes imageAttributes = new ImageAttributes();
				ColorMatrix colorMatrix = new ColorMatrix();
				colorMatrix.Matrix33 = 0.4f;
				imageAttributes.SetColorMatrix(colorMatrix);
				e.Graphics.DrawImage(OverlayImage, rect, 0, 0, OverlayImage.Width, OverlayImage.Height, GraphicsUnit.Pixel, imageAttributes);
				imageAttributes.Dispose();
			}
		}
		Monitor.Exit(ImageLock);
	}
}
