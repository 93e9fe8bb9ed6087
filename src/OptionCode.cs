/*
 * Names integer option codes 0 to 8, with Unset at 65535, outside that range.
 */
using System.Windows.Forms;

public enum OptionCode : int
{
    Unset = 65535,
    Code8 = 8,
    Code7 = 7,
    Code6 = 6,
    Code5 = 5,
    Code4 = 4,
    Code3 = 3,
    Code2 = 2,
    Code1 = 1,
    Code0 = 0
}
