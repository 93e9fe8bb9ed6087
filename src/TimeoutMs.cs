/*
 * Names integer values, where Infinite is -1 and every other member is positive.
 */
using System.Windows.Forms;

public enum TimeoutMs : int
{
    ShortDelay = 599,
    OneMinute = 60,
    LongTimeout = 59999,
    SixSeconds = 6000,
    Infinite = -1
}
