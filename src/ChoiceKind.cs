/*
 * Names three integer choices, numbered 0 through 2, with no sentinel member.
 */
using System.Windows.Forms;

public enum ChoiceKind : int
{
    Choice2 = 2,
    Choice1 = 1,
    Choice0 = 0
}
