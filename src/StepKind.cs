/*
 * Names integer step codes 0 to 4, with Unset at 65535, outside that range.
 */
using System.Windows.Forms;

public enum StepKind : int
{
    Unset = 65535,
    Code4 = 4,
    Code3 = 3,
    Code2 = 2,
    Code1 = 1,
    Code0 = 0
}
