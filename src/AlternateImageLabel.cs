/*
 * Swaps a label's picture among images from an ImageList, with a second set of image indices
 * chosen by a boolean flag, as the label is enabled, hovered, left, pressed and released. Attach
 * stores the list on the label and hooks its events, and each handler then picks the normal or
 * alternate index by the current flag. Hover and leave also create and hide a tooltip. The flag
 * only affects the next event or paint.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Attach and Detach repeat the base logic. Every handler chooses between the base index and its
/// alternate counterpart before delegating to ShowImage, which ignores out-of-range indices.
/// </summary>
public class AlternateImageLabel : StatefulImageLabel
{
	protected bool IsAlternate = false;

	protected int AlternateEnabledIndex = 0;

	protected int AlternateDisabledIndex = 0;

	protected int AlternateHoverIndex = 0;

	protected int AlternateLeaveIndex = 0;

	protected int AlternateMouseDownIndex = 0;

	protected int AlternateMouseUpIndex = 0;

	/// <summary>
	/// The label and the six normal indices go to the base class. The alternate indices are stored
	/// here, and the flag starts false, so the normal set is shown first.
	/// </summary>
	public AlternateImageLabel(Label label, int enabledIndex, int disabledIndex, int hoverIndex, int leaveIndex, int mouseDownIndex, int mouseUpIndex, string toolTipText, int alternateEnabledIndex, int
		alternateDisabledIndex, int alternateHoverIndex, int alternateLeaveIndex, int alternateMouseDownIndex, int alternateMouseUpIndex)
		: base(label, enabledIndex, disabledIndex, hoverIndex, leaveIndex, mouseDownIndex, mouseUpIndex, toolTipText)
	{
		IsAlternate = false;
		AlternateEnabledIndex = alternateEnabledIndex;
		AlternateDisabledIndex = alternateDisabledIndex;
		AlternateHoverIndex = alternateHoverIndex;
		AlternateLeaveIndex = alternateLeaveIndex;
		AlternateMouseDownIndex = alternateMouseDownIndex;
		AlternateMouseUpIndex = alternateMouseUpIndex;
	}

	public override void Attach(ImageList imageList)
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

	public override void Detach()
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

	/// <summary>
	/// Only the flag changes. The visible image stays as it is until one of the label's events
	/// fires.
	/// </summary>
	public void SetAlternate(bool alternate)
	{
		IsAlternate = alternate;
	}

	public bool GetAlternate()
	{
		return IsAlternate;
	}

	protected override void OnEnabledChanged(object sender, EventArgs e)
	{
		if (ImageLabel.Enabled)
		{
			int index = ((!IsAlternate) ? EnabledImageIndex : AlternateEnabledIndex);
			ShowImage(index);
		}
	}

	protected override void OnMouseEnter(object sender, EventArgs e)
	{
		// The old tooltip is disposed before any new one is made, so at most one is held in
		// ToolTipControl at a time. An empty or null text leaves none.
		int index = ((!IsAlternate) ? HoverImageIndex : AlternateHoverIndex);
		base.ShowImage(index);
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

	protected override void OnMouseLeave(object sender, EventArgs e)
	{
		int index = ((!IsAlternate) ? LeaveImageIndex : AlternateLeaveIndex);
		base.ShowImage(index);
		ToolTip toolTip = ToolTipControl;
		if (toolTip != null)
		{
			// Showing empty text for the label hides the tooltip without disposing it. The next
			// mouse enter disposes it.
			toolTip.Show("", ImageLabel);
		}
	}

	protected override void OnMouseDown(object sender, MouseEventArgs e)
	{
		int index = ((!IsAlternate) ? MouseDownImageIndex : AlternateMouseDownIndex);
		base.ShowImage(index);
	}

	protected override void OnMouseUp(object sender, MouseEventArgs e)
	{
		int index = ((!IsAlternate) ? MouseUpImageIndex : AlternateMouseUpIndex);
		base.ShowImage(index);
	}

	protected override void OnPaint(object sender, PaintEventArgs e)
	{
		if (!ImageLabel.Enabled)
		{
			// The index is not range-checked here, unlike ShowImage. The label must therefore
			// still have its ImageList, which holds only between Attach and Detach.
			int index = ((!IsAlternate) ? DisabledImageIndex : AlternateDisabledIndex);
			e.Graphics.DrawImage(ImageLabel.ImageList.Images[index], 0, 0);
		}
	}

	protected override void DisposeCore(bool disposing)
	{
		if (disposing)
		{
			try
			{
			}
			finally
			{
				// Nothing is owned at this level. The base call releases the tooltip.
				base.DisposeCore(disposing: true);
			}
			return;
		}
		base.DisposeCore(disposing: false);
	}
}
