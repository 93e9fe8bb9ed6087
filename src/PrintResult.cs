/*
 * Outcomes of a print attempt, with Success at 0 and Unset at 65535, apart from the three
 * outcomes.
 */
using System.Windows.Forms;

public enum PrintResult : int
{
    Unset = 65535,
    Cancelled = 2,
    PaperSizeUnsupported = 1,
    Success = 0
}
