/*
 * Names integer status codes 0 to 5, with Unset at 65535, outside that range.
 */
using System.Windows.Forms;

public enum StatusCode : int
{
    Unset = 65535,
    Code5 = 5,
    Code4 = 4,
    Code3 = 3,
    Code2 = 2,
    Code1 = 1,
    Code0 = 0
}
