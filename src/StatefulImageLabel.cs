/*
 * Binds a Label to an ImageList and changes which image it shows as the label is enabled, hovered,
 * left, pressed and released. It also draws a disabled image on paint and shows a tooltip while
 * hovered. Attach sets the list and subscribes the handlers, Detach removes them and clears the
 * label, and Dispose releases only the tooltip. Handlers go through IsValidIndex, so indices
 * outside the list are ignored, except in OnPaint.
 */
using System;
using System.Windows.Forms;

public class StatefulImageLabel : IDisposable
{
	protected Label ImageLabel = null;

	protected int EnabledImageIndex = 0;

	protected int DisabledImageIndex = 0;

	protected int HoverImageIndex = 0;

	protected int LeaveImageIndex = 0;

	protected int MouseDownImageIndex = 0;

	protected int MouseUpImageIndex = 0;

	protected string ToolTipText = null;

	protected ToolTip ToolTipControl = null;

	/// <summary>
	/// The label is stored but not changed until Attach. The tooltip text is copied into a new
	/// string.
	/// </summary>
	public StatefulImageLabel(Label label, int enabledIndex, int disabledIndex, int hoverIndex, int leaveIndex, int mouseDownIndex, int mouseUpIndex, string toolTipText)
	{
		ImageLabel = label;
		EnabledImageIndex = enabledIndex;
		DisabledImageIndex = disabledIndex;
		HoverImageIndex = hoverIndex;
		LeaveImageIndex = leaveIndex;
		MouseDownImageIndex = mouseDownIndex;
		MouseUpImageIndex = mouseUpIndex;
		ToolTipControl = null;
		if (toolTipText != null)
		{
			ToolTipText = string.Copy(toolTipText);
		}
	}

	private void ReleaseToolTip()
	{
		ToolTip toolTip = ToolTipControl;
		if (toolTip != null)
		{
			toolTip.Dispose();
			ToolTipControl = null;
		}
		if (ToolTipText != null)
		{
			ToolTipText = null;
		}
	}

	/// <summary>
	/// Nothing happens unless both the label and the list are present. The initial image is set
	/// only if EnabledImageIndex is inside the list. A label that has been through Detach is null,
	/// so Attach then returns early.
	/// </summary>
	public virtual void Attach(ImageList imageList)
	{
		Label label = ImageLabel;
		if (label == null || imageList == null)
		{
			return;
		}
		label.ImageList = imageList;
		if (EnabledImageIndex >= 0)
		{
			int index = EnabledImageIndex;
			if (index < ImageLabel.ImageList.Images.Count)
			{
				ImageLabel.ImageIndex = index;
			}
		}
		ImageLabel.EnabledChanged += OnEnabledChanged;
		ImageLabel.MouseEnter += this.OnMouseEnter;
		ImageLabel.MouseLeave += OnMouseLeave;
		ImageLabel.MouseDown += OnMouseDown;
		ImageLabel.MouseUp += OnMouseUp;
		ImageLabel.Paint += OnPaint;
	}

	/// <summary>
	/// Handlers are removed before the label reference is cleared, since they cannot be
	/// unsubscribed without it. The null check makes repeat calls do nothing.
	/// </summary>
	public virtual void Detach()
	{
		if (ImageLabel != null)
		{
			ImageLabel.Paint -= OnPaint;
			ImageLabel.MouseUp -= OnMouseUp;
			ImageLabel.MouseDown -= OnMouseDown;
			ImageLabel.MouseLeave -= OnMouseLeave;
			ImageLabel.MouseEnter -= this.OnMouseEnter;
			ImageLabel.EnabledChanged -= OnEnabledChanged;
			ImageLabel.ImageList = null;
			ImageLabel = null;
		}
	}

	public Label GetImageLabel()
	{
		return ImageLabel;
	}

	protected virtual void OnEnabledChanged(object sender, EventArgs e)
	{
		if (ImageLabel.Enabled)
		{
			int index = EnabledImageIndex;
			if (IsValidIndex(index))
			{
				ImageLabel.ImageIndex = index;
				ImageLabel.Invalidate();
			}
		}
	}

	protected virtual void OnMouseEnter(object sender, EventArgs e)
	{
		int index = HoverImageIndex;
		if (IsValidIndex(index))
		{
			ImageLabel.ImageIndex = index;
			ImageLabel.Invalidate();
		}
		ToolTip toolTip = ToolTipControl;
		if (toolTip != null)
		{
			toolTip.Dispose();
			ToolTipControl = null;
		}
		if (ToolTipText != null && ToolTipText != string.Empty)
		{
			ToolTip newToolTip = new ToolTip();
			ToolTipControl = newToolTip;
			newToolTip.SetToolTip(ImageLabel, ToolTipText);
		}
	}

	protected virtual void OnMouseLeave(object sender, EventArgs e)
	{
		int index = LeaveImageIndex;
		if (IsValidIndex(index))
		{
			ImageLabel.ImageIndex = index;
			ImageLabel.Invalidate();
		}
		ToolTip toolTip = ToolTipControl;
		if (toolTip != null)
		{
			toolTip.Show("", ImageLabel);
		}
	}

	protected virtual void OnMouseDown(object sender, MouseEventArgs e)
	{
		int index = MouseDownImageIndex;
		if (IsValidIndex(index))
		{
			ImageLabel.ImageIndex = index;
			ImageLabel.Invalidate();
		}
	}

	protected virtual void OnMouseUp(object sender, MouseEventArgs e)
	{
		int index = MouseUpImageIndex;
		if (IsValidIndex(index))
		{
			ImageLabel.ImageIndex = index;
			ImageLabel.Invalidate();
		}
	}

	protected virtual void OnPaint(object sender, PaintEventArgs e)
	{
		if (!ImageLabel.Enabled)
		{
			// DisabledImageIndex is used unchecked, and ImageList must still be set.
			e.Graphics.DrawImage(ImageLabel.ImageList.Images[DisabledImageIndex], 0, 0);
		}
	}

	/// <summary>
	/// True only when the label, its list and the list's images all exist and 0 &lt;= index &lt;
	/// Count. With 4 images, index 3 passes while 4 and -1 fail.
	/// </summary>
	protected bool IsValidIndex(int index)
	{
		Label label = ImageLabel;
		if (label != null && label.ImageList != null && ImageLabel.ImageList.Images != null)
		{
			return index >= 0 && index < ImageLabel.ImageList.Images.Count;
		}
		return false;
	}

	protected void ShowImage(int index)
	{
		if (IsValidIndex(index))
		{
			ImageLabel.ImageIndex = index;
			ImageLabel.Invalidate();
		}
	}

	/// <summary>
	/// Only the managed tooltip is released. Detach is not called, so handlers stay on the label
	/// until Detach runs.
	/// </summary>
	protected virtual void DisposeCore(bool disposing)
	{
		if (disposing)
		{
			ReleaseToolTip();
		}
	}

	public void Dispose()
	{
		DisposeCore(disposing: true);
		GC.SuppressFinalize(this);
	}
}
