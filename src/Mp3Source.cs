/*
 * Supplies mp3 audio to BaseSource through a FrameDecoder that Load opens. Sample reads, seeks and
 * format queries go to that decoder and return 0 while there is none. After the decoder finishes,
 * the first read stores a TailInfo, and from then on the frame count and exact length come from it
 * instead of the estimate of frames times 1152. An unmanaged array of two float pointers is
 * allocated at construction and freed on Dispose.
 */
using System;
using System.Runtime.InteropServices;

public class Mp3Source : BaseSource
{
    /// <summary>
    /// Null until Load succeeds; while null, every format query returns 0.
    /// </summary>
    private FrameDecoder decoder;

    /// <summary>
    /// Created at most once, on the first read after the decoder finishes; ReleaseSources and
    /// Release drop it.
    /// </summary>
    private TailInfo tail;

    /// <summary>
    /// Unmanaged array of two float pointers; both entries start null, and FreeBuffers frees any
    /// entry that was set before freeing the array.
    /// </summary>
    unsafe float** buffers;

    /// <summary>
    /// If AllocHGlobal throws, allocated stays false and the finally block disposes the base before
    /// the exception leaves the constructor.
    /// </summary>
    public unsafe Mp3Source(int deviceNo) : base(deviceNo)
    {
        decoder = null;
        tail = null;
        buffers = null;
        bool allocated = false;
        try
        {
            buffers = (float**)Marshal.AllocHGlobal(sizeof(float*) * 2);
            buffers[1] = null;
            buffers[0] = null;
            allocated = true;
        }
        finally
        {
            if (!allocated)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// After the native memory is freed, the decoder and tail are also released.
    /// </summary>
    private unsafe void FreeBuffers()
    {
        if (buffers != null)
        {
            for (int i = 0; i < 2; i++)
            {
                if (buffers[i] != null)
                {
                    Marshal.FreeHGlobal((IntPtr)buffers[i]);
                    buffers[i] = null;
                }
            }
            Marshal.FreeHGlobal((IntPtr)buffers);
            buffers = null;
        }
        ReleaseSources();
    }

    /// <summary>
    /// Open resets priority and seeks to sample 0. Only if that seek succeeds and CanRelease agrees
    /// does this stop playback and dispose the tail and decoder. Otherwise it returns false and
    /// keeps them.
    /// </summary>
    public override bool Release()
    {
        bool released = false;
        if (this.Open() && CanRelease())
        {
            this.Stop();
            if (tail != null)
            {
                tail.Dispose();
                tail = null;
            }
            if (decoder != null)
            {
                decoder.Dispose();
                decoder = null;
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Unconditional, unlike Release, and always returns true.
    /// </summary>
    public override bool ReleaseSources()
    {
        if (tail != null)
        {
            tail.Dispose();
            tail = null;
        }
        if (decoder != null)
        {
            decoder.Dispose();
            decoder = null;
        }
        return true;
    }

    /// <summary>
    /// Opens the file's decoder; false for a file with no mp3 frames.
    /// </summary>
    public override bool Load(string _filePath)
    {
        // The old decoder and tail are dropped before the new open, so a failed Load leaves this
        // source with no decoder.
        ReleaseSources();
        FrameDecoder opened = new FrameDecoder();
        if (!opened.Open(_filePath))
        {
            return false;
        }
        decoder = opened;
        position = 0L;
        return true;
    }

    /// <summary>
    /// Once the decoder reaches the end, the tail keeps the frame count and the exact length.
    /// </summary>
    protected override int ReadSamples(float[] _buffer, int _frames)
    {
        if (decoder == null)
        {
            return 0;
        }
        int frames = decoder.ReadSamples(_buffer, _frames);
        if (decoder.IsFinished() && tail == null)
        {
            // The exact length is the position at the start of this read plus the frames it
            // returned, e.g. 100000 + 500 = 100500.
            tail = new TailInfo(decoder.GetFrameCount(), position + frames);
        }
        return frames;
    }

    protected override bool MoveTo(long _sample)
    {
        // True when there is no decoder, since there is nothing to move.
        return decoder == null || decoder.Seek(_sample);
    }

    public override bool IsReady()
    {
        return PlatformCheck.IsSupported() && decoder != null;
    }

    public FrameDecoder GetDecoder()
    {
        return decoder;
    }

    public override ushort GetChannelCount()
    {
        return (ushort)(decoder != null ? decoder.GetChannelCount() : 0);
    }

    public override uint GetSampleRate()
    {
        return decoder != null ? decoder.GetSampleRate() : 0u;
    }

    public override uint GetFrameCount()
    {
        if (decoder == null)
        {
            return 0u;
        }
        if (!decoder.IsOpened())
        {
            return 0u;
        }
        if (!decoder.IsFinished())
        {
            return decoder.GetFrameCount();
        }
        if (tail == null)
        {
            return 0u;
        }
        return tail.GetFrameCount();
    }

    public override ushort GetBitsPerSample()
    {
        return (ushort)(decoder != null ? decoder.GetBitsPerSample() : 0);
    }

    public override long GetLengthSamples()
    {
        if (decoder == null)
        {
            return 0L;
        }
        if (!decoder.IsOpened())
        {
            return 0L;
        }
        if (!decoder.IsFinished())
        {
            // Estimate before the end: the frame length times 1152 samples per MPEG Layer III
            // frame, e.g. 100 gives 115200.
            return decoder.GetFrameLength() * 1152L;
        }
        if (tail == null)
        {
            return 0L;
        }
        return tail.GetLengthSamples();
    }

    public override bool Open()
    {
        priority = Priority.Lowest;
        return SeekToSample(0L);
    }

    /// <summary>
    /// ミリ秒をフレーム境界に丸めたサンプル数に換算する.
    /// </summary>
    public long ToFrameAligned(long _time)
    {
        // Same rounding as RoundToFrame but in whole samples. At 44100 Hz, 100 ms is 4410 samples;
        // the remainder of 954 is over 576, so the result is 4608.
        long samples = GetSampleRate() * _time / 1000L;
        long remainder = samples % 1152L;
        samples = samples - remainder;
        if (remainder > 576L)
        {
            samples = samples + 1152L;
        }
        return samples;
    }

    public double GetDuration()
    {
        return decoder != null ? decoder.GetDuration() : 0d;
    }

    /// <summary>
    /// The base is disposed in finally, so it still runs when freeing the buffers throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                FreeBuffers();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
