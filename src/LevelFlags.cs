/// <summary>
/// Four single-bit values, bits 0 to 3, plus None for no bits set.
/// </summary>
public enum LevelFlags
{
    Bit3 = 1 << 3,
    Bit2 = 1 << 2,
    Bit1 = 1 << 1,
    Bit0 = 1 << 0,
    None = 0,
}
