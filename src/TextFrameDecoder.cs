public partial class TextFrameDecoder {
    /// <summary>
    /// Decodes a frame into a NUL-terminated byte string in output, with trailing spaces removed.
    /// The frame's first byte picks the encoding: 0 single-byte, 1 UTF-16 with an optional
    /// byte-order mark, 2 UTF-16 high byte first, 3 UTF-8. length counts that encoding byte.
    /// Returns 0, with an empty output, for zero length or an unknown encoding byte, and 1
    /// otherwise.
    /// </summary>
    public static unsafe int DecodeTextFrame(sbyte* output, byte* frame, ushort length) {
        if (length == 0) {
            *output = 0;
            return 0;
        }
        // From here on, length counts text bytes only, without the encoding byte.
        length = (ushort)(length - 1u);
        byte* text;
        byte first;
        try {
            try {
                // Room for three UTF-16 units per text byte, doubled to bytes, so 10 text bytes
                // allocate 60. Only the UTF-8 path uses the buffer, but it is allocated for every
                // path and freed in the finally block.
                uint count = length * 3u;
                uint size;
                if (count <= 2147483647u) {
                    size = count << 1;
                } else {
                    size = uint.MaxValue;
                }
                Module1.utf16Buffer = (ushort*)Module1.Allocate(size);
                switch (*frame) {
                case 0:
                    frame = frame + 1;
                    for (int index = 0; index < length; index++) {
                        // The single-byte path copies length bytes one to one, turning bytes that
                        // fail IsPrintable into '?' (63).
                        output[index] = IsPrintable(frame[index]) ? (sbyte)frame[index] : (sbyte)63;
                    }
                    break;
                case 1:
                    text = frame + 1;
                    first = length >= 2 ? *text : (byte)0;
                    // FF FE marks low-byte-first text: the pairs are swapped to high byte first,
                    // and the mark is skipped.
                    if (first == 255 && frame[2] == 254) {
                        SwapBytePairs(frame, 3, length);
                        frame = frame + 3;
                        length = (ushort)(length - 2u);
                    } else if (first == 254 && frame[2] == 255) {
                        frame = frame + 3;
                        length = (ushort)(length - 2u);
                    } else {
                        // Without a mark, this encoding is treated as low byte first and swapped.
                        SwapBytePairs(frame, 1, length);
                        frame = text;
                    }
                    // Converts the byte count to a UTF-16 unit count; an odd trailing byte is
                    // dropped.
                    length = (ushort)(length >> 1);
                    length = NarrowUtf16((byte*)output, frame, length);
                    break;
                case 2:
                    text = frame + 1;
                    first = length >= 2 ? *text : (byte)0;
                    if (first == 254 && frame[2] == 255) {
                        frame = frame + 3;
                        length = (ushort)(length - 2u);
                    } else if (first == 255 && frame[2] == 254) {
                        SwapBytePairs(frame, 3, length);
                        frame = frame + 3;
                        length = (ushort)(length - 2u);
                    } else {
                        frame = text;
                    }
                    length = (ushort)(length >> 1);
                    length = NarrowUtf16((byte*)output, frame, length);
                    break;
                case 3:
                    text = frame + 1;
                    if (length >= 3 && *text == 239 && frame[2] == 187 && frame[3] == 191) {
                        frame = frame + 4;
                        length = (ushort)(length - 3u);
                    } else {
                        frame = text;
                    }
                    length = ConvertUtf8((byte*)output, frame, length);
                    break;
                default:
                    *output = 0;
                    return 0;
                }
                // NarrowUtf16 can write two bytes per unit, so output must hold up to twice the
                // unit count plus this terminator.
                output[length] = 0;
                TrimTrailingSpaces(output);
            } catch (System.Exception) {
            }
        } finally {
            Module1.Free(Module1.utf16Buffer);
        }
        return 1;
    }
    private static unsafe ushort NarrowUtf16(byte* output, byte* source, ushort count) {
        ushort written = 0;
        for (int remaining = count; remaining > 0; remaining--) {
            // A unit with a zero high byte and a printable low byte becomes that one byte; any
            // other unit becomes "??". A 00 00 unit passes and writes a NUL, which ends the string
            // early.
            if (*source == 0 && IsPrintable(source[1])) {
                *output = source[1];
                output = output + 1;
                written = (ushort)(written + 1u);
            } else {
                output[0] = 63;
                output[1] = 63;
                output = output + 2;
                written = (ushort)(written + 2u);
            }
            source = source + 2;
        }
        return written;
    }
    private static unsafe ushort ConvertUtf8(byte* output, byte* source, ushort length) {
        // UTF-8 never yields more UTF-16 units than input bytes, so the length*3 capacity leaves
        // room.
        ushort units = (ushort)Utf8ToUtf16(Module1.utf16Buffer, length * 3, (sbyte*)source, length);
        byte* bytes = (byte*)Module1.utf16Buffer;
        // Swaps each unit's bytes into the high-byte-first order that NarrowUtf16 reads.
        for (int index = 0; index < units; index++) {
            byte low = bytes[index * 2];
            bytes[index * 2] = bytes[index * 2 + 1];
            bytes[index * 2 + 1] = low;
        }
        return NarrowUtf16(output, (byte*)Module1.utf16Buffer, units);
    }
    private static unsafe int Utf8ToUtf16(ushort* output, int capacity, sbyte* source, int length) {
        return System.Text.Encoding.UTF8.GetChars((byte*)source, length, (char*)output, capacity);
    }
    private static unsafe void SwapBytePairs(byte* data, int start, int end) {
        if (start < end) {
            // The pair count is (end − start) / 2 rounded up: start 3 and end 8 give 3 pairs,
            // swapping bytes 3 to 8.
            int pairs = ((end - start - 1) >> 1) + 1;
            byte* position = data + start;
            while (pairs > 0) {
                byte value = position[0];
                position[0] = position[1];
                position[1] = value;
                position = position + 2;
                pairs = pairs - 1;
            }
        }
    }
    private static bool IsPrintable(byte value) {
        // Zero counts as printable, so a NUL passes through and terminates the output.
        return (value >= 32 && value <= 126) || value >= 160 || value == 0;
    }
    private static unsafe void TrimTrailingSpaces(sbyte* text) {
        sbyte* end = text;
        while (*end != 0) {
            end = end + 1;
        }
        int length = (int)(end - text);
        if (length > 0) {
            sbyte* last = text + length - 1;
            // Overwrites trailing spaces with NULs from the end; the bound check stops at the
            // first byte, so a string of only spaces becomes empty.
            while (*last == 32) {
                *last = 0;
                last = last - 1;
                if (last < text) {
                    break;
                }
            }
        }
    }
}
