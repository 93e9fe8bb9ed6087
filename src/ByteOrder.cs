/// <summary>
/// Reverses the byte order of a 32-bit value. RiffReader and FrameHeader pack a RIFF size
/// big-endian and pass it through Reverse; RIFF sizes are little-endian, so the swap gives the size.
/// </summary>
public static class ByteOrder
{
	public static uint Reverse(uint value)
	{
		return value >> 24 | (value >> 8 & 0xFF00u) | (value << 8 & 0xFF0000u) | value << 24;
	}
}
