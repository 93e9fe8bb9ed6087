/// <summary>
/// Gives an existing Button image-based states and an optional tooltip by hooking its mouse, focus,
/// enabled and paint events, without subclassing it. Each handler sets state to an ImageList index
/// (0 disabled, 1 normal, 2 hovered, 3 left-pressed) and invalidates the button, so HandlePaint
/// draws that image and lays image 4 over it while the button has focus. The tooltip is built
/// afresh on each mouse enter from tooltipText and released by Dispose.
/// </summary>
public class ButtonTooltip : System.IDisposable {
    /// <summary>
    /// Index into the button's ImageList; every handler that sets it forces it to 0 while the
    /// button is disabled.
    /// </summary>
    private int state;
    private System.Windows.Forms.ToolTip toolTip;
    private string tooltipText;
    public ButtonTooltip(System.Windows.Forms.Button button, string text) {
        // The text is stored after AttachHandlers because AttachHandlers resets tooltipText to an
        // empty string; storing it first would lose it.
        state = button.Enabled ? 1 : 0;
        AttachHandlers(button);
        tooltipText = text;
    }
    public ButtonTooltip(System.Windows.Forms.Button button) {
        // With no text given, tooltipText stays empty, so no tooltip is created until
        // SetTooltipText supplies some.
        state = button.Enabled ? 1 : 0;
        AttachHandlers(button);
    }
    /// <summary>
    /// Takes effect at the next mouse enter, when the tooltip is rebuilt; a tooltip already created
    /// keeps its old text until then.
    /// </summary>
    public void SetTooltipText(string text) {
        tooltipText = text;
    }
    private void HandleMouseLeave(object sender, System.EventArgs e) {
        System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
        if (toolTip != null) {
            // Replaces the shown text with an empty string when the pointer leaves.
            toolTip.Show("", button);
        }
        state = button.Enabled ? 1 : 0;
        button.Invalidate(button.Region);
    }
    private void HandleMouseEnter(object sender, System.EventArgs e) {
        System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
        // With empty text no new tooltip is made, and any earlier one is left in place.
        if (tooltipText != "") {
            if (toolTip != null) {
                // The previous tooltip is disposed before it is replaced, so only one exists at a
                // time.
                toolTip.Dispose();
            }
            toolTip = new System.Windows.Forms.ToolTip();
            toolTip.SetToolTip(button, tooltipText);
        }
        state = button.Enabled ? 2 : 0;
        button.Invalidate(button.Region);
    }
    private void HandleFocusChanged(object sender, System.EventArgs e) {
        System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
        button.Invalidate(button.Region);
    }
    private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
            System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
            System.Drawing.Point cursor = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point origin = button.PointToScreen(new System.Drawing.Point(0, 0));
            System.Drawing.Size size = button.Size;
            // Strict comparisons in screen coordinates: for origin (100, 50) and size 80×24, X
            // must be 101–179 and Y 51–73, so a release on the edge counts as outside and returns
            // to the normal image.
            if (origin.X < cursor.X && cursor.X < origin.X + size.Width && origin.Y < cursor.Y && cursor.Y < origin.Y + size.Height) {
                state = button.Enabled ? 2 : 0;
            } else {
                state = button.Enabled ? 1 : 0;
            }
            button.Invalidate(button.Region);
        }
    }
    private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
            System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
            state = button.Enabled ? 3 : 0;
            button.Invalidate(button.Region);
        }
    }
    private void HandleEnabledChanged(object sender, System.EventArgs e) {
        System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
        state = button.Enabled ? 1 : 0;
        button.Invalidate(button.Region);
    }
    private void HandlePaint(object sender, System.Windows.Forms.PaintEventArgs e) {
        System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
        if (button.ImageList != null) {
            if (state < button.ImageList.Images.Count) {
                e.Graphics.DrawImage(button.ImageList.Images[state], 0, 0, button.Size.Width, button.Size.Height);
            }
            // The focus overlay needs at least five images; with four or fewer, nothing extra is
            // drawn.
            if (button.Focused && 4 < button.ImageList.Images.Count) {
                e.Graphics.DrawImage(button.ImageList.Images[4], 0, 0, button.Size.Width, button.Size.Height);
            }
        }
    }
    private void AttachHandlers(System.Windows.Forms.Button button) {
        toolTip = null;
        tooltipText = "";
        button.MouseEnter += new System.EventHandler(HandleMouseEnter);
        button.MouseLeave += new System.EventHandler(HandleMouseLeave);
        button.Enter += new System.EventHandler(HandleFocusChanged);
        button.Leave += new System.EventHandler(HandleFocusChanged);
        button.MouseUp += new System.Windows.Forms.MouseEventHandler(HandleMouseUp);
        button.MouseDown += new System.Windows.Forms.MouseEventHandler(HandleMouseDown);
        button.Paint += new System.Windows.Forms.PaintEventHandler(HandlePaint);
        button.EnabledChanged += new System.EventHandler(HandleEnabledChanged);
    }
    protected virtual void Dispose(bool disposing) {
        if (disposing && toolTip != null) {
            toolTip.Dispose();
            toolTip = null;
        }
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
