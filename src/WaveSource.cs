/*
 * Reads PCM wave files for playback. Load walks the RIFF chunks to find the format and the data,
 * keeps the opened stream, and places it at the first sample. ReadSamples reads whole sample
 * frames from the stream's current place and turns them into floats from -1 to 1. MoveTo sets that
 * place for a sample frame. Both rely on dataOffset and blockAlign, which Load sets.
 * ReleaseSources closes the stream, and Load calls it first so that a new file replaces the old
 * one.
 */
using System;
using System.IO;

/// <summary>
/// The wave source beside Mp3Source: PCM of 8 or 16 bits, mono or stereo, read from the RIFF "fmt "
/// and "data" chunks of a .wav file.
/// </summary>
public class WaveSource : BaseSource
{
    private FileStream stream;
    private ushort channels;
    private uint sampleRate;
    private ushort bitsPerSample;
    private ushort blockAlign;
    private long dataOffset;
    private long dataLength;
    private byte[] raw;

    public WaveSource(int _deviceNo) : base(_deviceNo)
    {
        stream = null;
        raw = new byte[0];
    }

    /// <summary>
    /// Reads the format and finds the data; false for a file that is not PCM wave of 8 or 16 bits,
    /// mono or stereo.
    /// </summary>
    public override bool Load(string _filePath)
    {
        ReleaseSources();
        FileStream file = null;
        try
        {
            file = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            BinaryReader reader = new BinaryReader(file);
            if (file.Length < 12L || new string(reader.ReadChars(4)) != "RIFF")
            {
                return false;
            }
            reader.ReadUInt32();
            if (new string(reader.ReadChars(4)) != "WAVE")
            {
                return false;
            }
            ushort format = 0;
            bool hasData = false;
            // The walk stops at the first data chunk. A fmt chunk placed after it is never read,
            // so format stays 0 and the check below fails.
            while (file.Length - file.Position >= 8L && !hasData)
            {
                string id = new string(reader.ReadChars(4));
                long size = reader.ReadUInt32();
                // Chunks are padded to an even length: a 7-byte chunk has one pad byte, so the
                // next chunk starts 8 bytes on.
                long next = file.Position + size + (size & 1L);
                if (id == "fmt " && size >= 16L)
                {
                    format = reader.ReadUInt16();
                    channels = reader.ReadUInt16();
                    sampleRate = reader.ReadUInt32();
                    reader.ReadUInt32();
                    blockAlign = reader.ReadUInt16();
                    bitsPerSample = reader.ReadUInt16();
                }
                else if (id == "data")
                {
                    dataOffset = file.Position;
                    // The size is clamped to the bytes the file really holds after the header, for
                    // a truncated file.
                    dataLength = Math.Min(size, file.Length - file.Position);
                    hasData = true;
                }
                file.Position = next;
            }
            // For example, stereo at 16 bits needs a blockAlign of 2 * 16 / 8 = 4 bytes per frame.
            if (!hasData || format != 1 || channels < 1 || channels > 2 || (bitsPerSample != 8 && bitsPerSample != 16)
                || sampleRate == 0u || blockAlign != channels * bitsPerSample / 8)
            {
                return false;
            }
            // Drops a trailing partial frame: with 4-byte frames, 1003 data bytes become 1000,
            // which is 250 frames.
            dataLength -= dataLength % blockAlign;
            stream = file;
            // Clearing file hands the stream over to the field, so the finally block leaves it
            // open.
            file = null;
            position = 0L;
            return MoveTo(0L);
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            if (file != null)
            {
                file.Dispose();
            }
        }
    }

    public override bool IsReady()
    {
        return PlatformCheck.IsSupported() && stream != null;
    }

    public override ushort GetChannelCount()
    {
        return stream != null ? channels : (ushort)0;
    }

    public override uint GetSampleRate()
    {
        return stream != null ? sampleRate : 0u;
    }

    /// <summary>
    /// A wave file's frames are its sample frames.
    /// </summary>
    public override uint GetFrameCount()
    {
        return (uint)GetLengthSamples();
    }

    public override ushort GetBitsPerSample()
    {
        return stream != null ? bitsPerSample : (ushort)0;
    }

    public override long GetLengthSamples()
    {
        return stream != null ? dataLength / blockAlign : 0L;
    }

    public long GetDataOffset()
    {
        return dataOffset;
    }

    public ushort GetBlockAlign()
    {
        return blockAlign;
    }

    protected override int ReadSamples(float[] _buffer, int _frames)
    {
        long left = GetLengthSamples() - position;
        // Asks for no more frames than remain, and for 0 when the position is at or past the end.
        int frames = (int)Math.Min(_frames, Math.Max(left, 0L));
        int bytes = frames * blockAlign;
        if (raw.Length < bytes)
        {
            raw = new byte[bytes];
        }
        int read = 0;
        while (read < bytes)
        {
            // Read may return fewer bytes than asked, so it is repeated until the buffer is full
            // or the file ends.
            int n = stream.Read(raw, read, bytes - read);
            if (n <= 0)
            {
                break;
            }
            read += n;
        }
        // Counts only the whole frames that were actually read.
        frames = read / blockAlign;
        int count = frames * channels;
        for (int i = 0; i < count; i++)
        {
            if (bitsPerSample == 8)
            {
                // 8-bit samples are unsigned and centred on 128: byte 0 gives -1 and byte 255
                // gives about 0.992.
                _buffer[i] = (raw[i] - 128) / 128f;
            }
            else
            {
                // 16-bit samples are signed little-endian: bytes 0x00, 0x80 give -32768, which is
                // -1.
                _buffer[i] = (short)(raw[i * 2] | raw[i * 2 + 1] << 8) / 32768f;
            }
        }
        return frames;
    }

    protected override bool MoveTo(long _sample)
    {
        if (stream == null)
        {
            // With no file loaded there is nothing to move, and the move still counts as done.
            return true;
        }
        // For example, sample frame 10 with 4-byte frames starts 40 bytes into the data.
        stream.Position = dataOffset + _sample * blockAlign;
        return true;
    }

    public override bool ReleaseSources()
    {
        if (stream != null)
        {
            stream.Dispose();
            stream = null;
        }
        return true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseSources();
        }
        base.Dispose(disposing);
    }
}
