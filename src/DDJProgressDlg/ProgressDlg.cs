using System;
using System.Drawing;
using System.Windows.Forms;

namespace DDJProgressDlg
{
    /// <summary>
    /// A modeless dialog showing a percentage (0 to 100) with a Cancel button. The window shows it
    /// with Show(owner) and updates it through Invoke from its worker's callbacks.
    /// </summary>
    public class ProgressDlg : Form
    {
        private ProgressBar progressBar;
        private Button cancelButton;

        /// <summary>
        /// _onCancel runs when Cancel is clicked.
        /// </summary>
        public ProgressDlg(string _title, EventHandler _onCancel)
        {
            this.progressBar = new ProgressBar();
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.SetBounds(12, 12, 300, 23);

            this.cancelButton = new Button();
            this.cancelButton.Text = "Cancel";
            this.cancelButton.SetBounds(237, 45, 75, 23);
            this.cancelButton.Click += _onCancel;

            this.Text = _title;
            this.ClientSize = new Size(324, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cancelButton);
        }

        public int GetMinimum()
        {
            return this.progressBar.Minimum;
        }

        public int GetMaximum()
        {
            return this.progressBar.Maximum;
        }

        public void SetValue(int _value)
        {
            this.progressBar.Value = _value;
        }

        public void CloseDialog()
        {
            this.Close();
        }
    }
}
