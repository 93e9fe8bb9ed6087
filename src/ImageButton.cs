/// <summary>
/// Button subclass that paints itself from its ImageList using state indexes 0 disabled, 1 normal,
/// 2 hovered and 3 left-pressed, with image 4 overlaid while focused. The two-argument constructor
/// takes over an existing button's size, parent, location and enabled flag, then hides that button
/// and shows itself in its place. Each handler updates state and invalidates, so HandlePaint
/// redraws.
/// </summary>
public class ImageButton : System.Windows.Forms.Button {
    /// <summary>
    /// Starts at 0, so a button built with the parameterless constructor draws the disabled image
    /// until an event sets the state.
    /// </summary>
    private int state = 0;
    public ImageButton(System.Windows.Forms.Button source, System.Windows.Forms.ImageList images) {
        state = source.Enabled ? 1 : 0;
        this.Size = source.Size;
        // Assigning Parent adds this button to the source's container, so it appears there without
        // further registration.
        this.Parent = source.Parent;
        this.Location = source.Location;
        this.Enabled = source.Enabled;
        this.ImageList = images;
        this.Visible = true;
        // The source stays in its parent but is hidden; only the properties listed above are
        // carried over, not its text or handlers.
        source.Visible = false;
        AttachHandlers();
    }
    public ImageButton() {
        AttachHandlers();
    }
    private void HandleFocusChanged(object sender, System.EventArgs e) {
        this.Invalidate(this.Region);
    }
    private void HandleMouseLeave(object sender, System.EventArgs e) {
        state = this.Enabled ? 1 : 0;
        this.Invalidate(this.Region);
    }
    private void HandleMouseEnter(object sender, System.EventArgs e) {
        state = this.Enabled ? 2 : 0;
        this.Invalidate(this.Region);
    }
    private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
            System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
            System.Drawing.Point cursor = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point origin = button.PointToScreen(new System.Drawing.Point(0, 0));
            System.Drawing.Size size = button.Size;
            // A release inside the bounds, tested strictly in screen coordinates, returns to the
            // hovered image; a release after dragging off returns to normal.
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
            state = this.Enabled ? 3 : 0;
            this.Invalidate(this.Region);
        }
    }
    private void HandleEnabledChanged(object sender, System.EventArgs e) {
        state = this.Enabled ? 1 : 0;
        this.Invalidate(this.Region);
    }
    private void HandlePaint(object sender, System.Windows.Forms.PaintEventArgs e) {
        if (this.ImageList != null) {
            // A state with no matching image draws no state image.
            if (state < this.ImageList.Images.Count) {
                e.Graphics.DrawImage(this.ImageList.Images[state], 0, 0, this.Size.Width, this.Size.Height);
            }
            if (this.Focused && 4 < this.ImageList.Images.Count) {
                e.Graphics.DrawImage(this.ImageList.Images[4], 0, 0, this.Size.Width, this.Size.Height);
            }
        }
    }
    private void AttachHandlers() {
        this.MouseEnter += new System.EventHandler(HandleMouseEnter);
        this.MouseLeave += new System.EventHandler(HandleMouseLeave);
        this.Enter += new System.EventHandler(HandleFocusChanged);
        this.Leave += new System.EventHandler(HandleFocusChanged);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(HandleMouseUp);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(HandleMouseDown);
        this.Paint += new System.Windows.Forms.PaintEventHandler(HandlePaint);
        this.EnabledChanged += new System.EventHandler(HandleEnabledChanged);
    }
}
