/// <summary>
/// Splits 16- and 32-bit integers into byte arrays least significant byte first, taking the low 8
/// bits on each pass and then shifting right by 8, so int 0x01020304 gives {0x04, 0x03, 0x02,
/// 0x01}.
/// </summary>
public class ByteEncoder
{
    public static byte[] ToBytes(short value)
    {
        byte[] bytes = new byte[2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)value;
            // On negative input the right shift fills with sign bits, but only two bytes are ever
            // taken, so short -2 (0xFFFE) gives {0xFE, 0xFF}: the same two's-complement bytes the
            // ushort overload produces for 0xFFFE.
            value = (short)(value >> 8);
        }
        return bytes;
    }

    public static byte[] ToBytes(ushort value)
    {
        byte[] bytes = new byte[2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)value;
            value = (ushort)(value >> 8);
        }
        return bytes;
    }

    public static byte[] ToBytes(int value)
    {
        byte[] bytes = new byte[4];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)value;
            value >>= 8;
        }
        return bytes;
    }

    public static byte[] ToBytes(uint value)
    {
        byte[] bytes = new byte[4];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)value;
            value >>= 8;
        }
        return bytes;
    }
}
