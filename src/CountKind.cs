/*
 * Names six integer codes, 0 to 5, plus three aliases for codes 0 through 2.
 */
using System.Windows.Forms;

public enum CountKind : int
{
    Code5 = 5,
    Code4 = 4,
    Code3 = 3,
    Code2 = 2,
    Code1 = 1,
    Code0 = 0,
    FrameSlot = Code2,
    ReservedSlot = Code1,
    SampleRateSlot = Code0
}
