/*
 * Wraps MessageBox.Show in dialogs with fixed captions for exceptions, errors, warnings,
 * information, and OK/Cancel or Yes/No/Cancel questions. Each overload without an owner forwards
 * to its overload with an owner, passing null, so caption, buttons and icon are set in one place
 * per kind. The caller gets back the DialogResult of the button the user chose.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// ダイアログ生成ユーティリティクラス
/// </summary>
public class MessageDialogs
{
    public static DialogResult ShowException(string message)
    {
        return MessageDialogs.ShowException(null, message);
    }
    public static DialogResult ShowException(Form owner, string message)
    {
        // Exceptions use the exclamation icon, while ShowError uses the error icon; both offer
        // only an OK button.
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Exception",
                               MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
    public static DialogResult ConfirmOkCancel(string message)
    {
        return MessageDialogs.ConfirmOkCancel(null, message);
    }
    /// <summary>
    /// Callers must handle three outcomes, Yes, No and Cancel, and closing the box is reported as
    /// Cancel because a Cancel button is present.
    /// </summary>
    public static DialogResult ConfirmYesNoCancel(Form owner, string message)
    {
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Question",
                               MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
    }
    public static DialogResult ShowError(string message)
    {
        return MessageDialogs.ShowError(null, message);
    }
    public static DialogResult ConfirmOkCancel(Form owner, string message)
    {
        // Returns OK or Cancel, and closing the box counts as Cancel.
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Question",
                               MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
    }
    public static DialogResult ShowWarning(string message)
    {
        return MessageDialogs.ShowWarning(null, message);
    }
    public static DialogResult ShowError(Form owner, string message)
    {
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Error",
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    public static DialogResult ShowInformation(string message)
    {
        return MessageDialogs.ShowInformation(null, message);
    }
    public static DialogResult ShowWarning(Form owner, string message)
    {
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Warning",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    public static DialogResult ShowInformation(Form owner, string message)
    {
        return MessageBox.Show(owner, message, "RALRALIX DJ Music Manager Infomation",
                               MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
}
