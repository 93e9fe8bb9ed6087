/*
 * Holds two form helpers: a cancel-button handler that flags the mark importer to stop, and a path
 * adjuster that drops the trailing backslash from a drive root.
 */
using System;
using System.Windows.Forms;

namespace ZenraVo
{
    public partial class Form1 : Form
    {
   
        private void ImportProgressDlg_cancelBtn_Click(object _sender, EventArgs _e)
        {
            this.markImporter.SetCancel(true);
        }
        private string AdjustDirectory(string _directory)
        {
            string result;
            // Null input or input shorter than two characters yields an empty string.
            if ((_directory != null) && (_directory.Length >= 2))
            {
                string trimmed = string.Copy(_directory);             
                // A drive root such as "C:\" has ':' second to last, so it becomes "C:"; other
                // paths are returned unchanged.
                if (trimmed[trimmed.Length - 2] == ':')
                 {
                    trimmed = trimmed.TrimEnd(string.Copy(@"\").ToCharArray());
                }              
                result = trimmed;
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }
    }
}
