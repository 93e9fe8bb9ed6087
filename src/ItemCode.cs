/*
 * Names integer item codes from 0 to 56, with Unset at 65535, far above every other member.
 */
using System.Windows.Forms;

public enum ItemCode : int
{
    Unset = 65535,
    Code56 = 56,
    Code55 = 55,
    Code54 = 54,
    Code53 = 53,
    Code52 = 52,
    Code51 = 51,
    Code50 = 50,
    Code49 = 49,
    Code48 = 48,
    Code47 = 47,
    Code46 = 46,
    Code45 = 45,
    Code44 = 44,
    Code43 = 43,
    Code42 = 42,
    Code41 = 41,
    Code40 = 40,
    Code39 = 39,
    Code38 = 38,
    Code37 = 37,
    Code36 = 36,
    Code35 = 35,
    Code34 = 34,
    Code33 = 33,
    Code32 = 32,
    Code31 = 31,
    Code30 = 30,
    Code29 = 29,
    Code28 = 28,
    Code27 = 27,
    Code26 = 26,
    Code25 = 25,
    Code24 = 24,
    Code23 = 23,
    /// <summary>
    /// No member holds 22, so casting 22 to this type gives an unnamed value that Enum.IsDefined
    /// rejects.
    /// </summary>
    Code21 = 21,
    Code20 = 20,
    Code19 = 19,
    Code18 = 18,
    Code17 = 17,
    Code16 = 16,
    Code15 = 15,
    Code14 = 14,
    Code13 = 13,
    Code12 = 12,
    Code11 = 11,
    Code10 = 10,
    Code9 = 9,
    Code8 = 8,
    Code7 = 7,
    Code6 = 6,
    Code5 = 5,
    Code4 = 4,
    /// <summary>
    /// No member holds 3 either, so Code4 is followed directly by Code2.
    /// </summary>
    Code2 = 2,
    Code1 = 1,
    Code0 = 0
}
