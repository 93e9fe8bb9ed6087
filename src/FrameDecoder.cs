using System;
using System.Collections.Generic;
using System.IO;
using NLayer;

/// <summary>
/// Mp3Source's decoder: finds the MPEG layer III frames of a file (their places, bitrates and
/// count) and decodes them with NLayer.
/// </summary>
public class FrameDecoder : IDisposable
{
    private static int[] bitratesV1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
    private static int[] bitratesV2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
    private static int[] ratesV1 = { 44100, 48000, 32000 };

    private FileStream stream;
    private MpegFile file;
    private List<long> frameOffsets;
    private long audioEnd;
    private int samplesPerFrame;
    private uint bitrate;
    private bool vbr;
    private ushort channels;
    private uint sampleRate;
    private long decodedSample;
    private bool finished;

    public FrameDecoder()
    {
        frameOffsets = new List<long>();
        samplesPerFrame = 1152;
    }

    /// <summary>
    /// Finds the frames and opens the decoder; false for a file with no run of valid frames.
    /// </summary>
    public bool Open(string _path)
    {
        try
        {
            stream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            if (!ScanFrames())
            {
                Dispose();
                return false;
            }
            stream.Position = 0L;
            file = new MpegFile(stream);
            channels = (ushort)file.Channels;
            sampleRate = (uint)file.SampleRate;
            decodedSample = 0L;
            finished = false;
            return true;
        }
        catch (Exception)
        {
            Dispose();
            return false;
        }
    }

    private bool ScanFrames()
    {
        long position = 0L;
        BinaryReader reader = new BinaryReader(stream);
        // Id3Tag leaves the reader at the start again; position is past every ID3v2 tag there.
        Id3Tag.TryGetTagSize(reader, ref position);
        byte[] header = new byte[4];
        long kbpsTotal = 0L;
        int firstKbps = -1;
        while (stream.Length - position >= 4L)
        {
            int size;
            int kbps;
            bool mono;
            bool version1;
            if (!ReadHeader(position, header, out size, out kbps, out mono, out version1))
            {
                if (frameOffsets.Count > 0)
                {
                    // The audio ends here, for example at an ID3v1 tag.
                    break;
                }
                position++;
                continue;
            }
            if (frameOffsets.Count == 0)
            {
                int nextSize;
                int nextKbps;
                bool nextMono;
                bool nextVersion1;
                // A first frame counts only when another frame follows it, so a stray sync in
                // other data is not taken for audio.
                if (!ReadHeader(position + size, new byte[4], out nextSize, out nextKbps, out nextMono, out nextVersion1))
                {
                    position++;
                    continue;
                }
                if (IsInfoFrame(position, mono, version1))
                {
                    position += size;
                    continue;
                }
            }
            frameOffsets.Add(position);
            kbpsTotal += kbps;
            if (firstKbps < 0)
            {
                firstKbps = kbps;
            }
            else if (kbps != firstKbps)
            {
                vbr = true;
            }
            position += size;
        }
        audioEnd = Math.Min(position, stream.Length);
        if (frameOffsets.Count == 0)
        {
            return false;
        }
        bitrate = (uint)(kbpsTotal / frameOffsets.Count);
        return true;
    }

    private bool ReadHeader(long _position, byte[] _header, out int _size, out int _kbps, out bool _mono, out bool _version1)
    {
        _size = 0;
        _kbps = 0;
        _mono = false;
        _version1 = false;
        stream.Position = _position;
        if (stream.Read(_header, 0, 4) < 4 || _header[0] != 0xFF || (_header[1] & 0xE0) != 0xE0)
        {
            return false;
        }
        int version = (_header[1] >> 3) & 3;
        int layer = (_header[1] >> 1) & 3;
        int bitrateIndex = _header[2] >> 4;
        int rateIndex = (_header[2] >> 2) & 3;
        if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
        {
            return false;
        }
        _version1 = version == 3;
        _mono = (_header[3] >> 6) == 3;
        // MPEG 2 halves the rates of MPEG 1, and MPEG 2.5 quarters them.
        int rate = ratesV1[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
        _kbps = _version1 ? bitratesV1[bitrateIndex] : bitratesV2[bitrateIndex];
        samplesPerFrame = _version1 ? 1152 : 576;
        _size = samplesPerFrame / 8 * _kbps * 1000 / rate + ((_header[2] >> 1) & 1);
        return true;
    }

    /// <summary>
    /// The Xing or Info frame that encoders put first holds a summary of the file, not audio.
    /// </summary>
    private bool IsInfoFrame(long _position, bool _mono, bool _version1)
    {
        int sideInfo = _version1 ? (_mono ? 17 : 32) : (_mono ? 9 : 17);
        byte[] tag = new byte[4];
        stream.Position = _position + 4 + sideInfo;
        if (stream.Read(tag, 0, 4) < 4)
        {
            return false;
        }
        string id = System.Text.Encoding.ASCII.GetString(tag);
        return id == "Xing" || id == "Info";
    }

    public bool IsOpened()
    {
        return file != null;
    }

    public bool IsFinished()
    {
        return finished;
    }

    public ushort GetChannelCount()
    {
        return channels;
    }

    public uint GetSampleRate()
    {
        return sampleRate;
    }

    /// <summary>
    /// The frames decoded up to the decoding position.
    /// </summary>
    public uint GetFrameCount()
    {
        return (uint)((decodedSample + samplesPerFrame - 1) / samplesPerFrame);
    }

    /// <summary>
    /// The audio frames of the file.
    /// </summary>
    public uint GetFrameLength()
    {
        return (uint)frameOffsets.Count;
    }

    public ushort GetBitsPerSample()
    {
        return 16;
    }

    public int GetSamplesPerFrame()
    {
        return samplesPerFrame;
    }

    /// <summary>
    /// The average bitrate of the frames, in kbps.
    /// </summary>
    public uint GetBitrate()
    {
        return bitrate;
    }

    public bool IsVBR()
    {
        return vbr;
    }

    /// <summary>
    /// Where frame _index starts in the file; the frame count gives the end of the audio.
    /// </summary>
    public long GetFrameOffset(int _index)
    {
        return _index < frameOffsets.Count ? frameOffsets[_index] : audioEnd;
    }

    public long GetSampleCount()
    {
        return file != null ? file.Length / (channels * sizeof(float)) : 0L;
    }

    /// <summary>
    /// The decoded length in milliseconds.
    /// </summary>
    public double GetDuration()
    {
        return sampleRate != 0u ? GetSampleCount() * 1000d / sampleRate : 0d;
    }

    /// <summary>
    /// Decodes up to _frames frames of interleaved samples into _buffer; 0 once the end is reached.
    /// </summary>
    public int ReadSamples(float[] _buffer, int _frames)
    {
        int frames = file.ReadSamples(_buffer, 0, _frames * channels) / channels;
        decodedSample += frames;
        finished = frames == 0;
        return frames;
    }

    /// <summary>
    /// NLayer lands on the start of the frame that holds the sample; the samples before it in that
    /// frame are decoded and dropped.
    /// </summary>
    public bool Seek(long _sample)
    {
        file.Position = _sample * channels * sizeof(float);
        long landed = file.Position / (channels * sizeof(float));
        float[] skipped = new float[Math.Max(0L, _sample - landed) * channels];
        file.ReadSamples(skipped, 0, skipped.Length);
        decodedSample = _sample;
        finished = false;
        return true;
    }

    public void Dispose()
    {
        if (file != null)
        {
            file.Dispose();
            file = null;
        }
        if (stream != null)
        {
            stream.Dispose();
            stream = null;
        }
        GC.SuppressFinalize(this);
    }
}
