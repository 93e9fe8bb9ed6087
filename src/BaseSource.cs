using System;
using System.Drawing;

/// <summary>
/// A source of samples for one output device: the format of a loaded file, a read position in
/// sample frames and a volume. Subclasses load their kind of file and read its samples.
/// </summary>
public abstract class BaseSource : IDisposable
{
    protected int deviceNo;
    protected Priority priority;
    protected float volume;
    protected long position;
    protected bool reachedEnd;
    private bool reading;

    public BaseSource(int _deviceNo)
    {
        deviceNo = _deviceNo;
        priority = Priority.Normal;
        volume = 1f;
        position = 0L;
        reachedEnd = false;
        reading = false;
    }

    public abstract bool Load(string _filePath);

    public abstract bool IsReady();

    public abstract ushort GetChannelCount();

    public abstract uint GetSampleRate();

    public abstract uint GetFrameCount();

    public abstract ushort GetBitsPerSample();

    public abstract long GetLengthSamples();

    /// <summary>
    /// Reads up to _frames frames of interleaved samples (-1..1) at the position into _buffer and
    /// returns how many were read; 0 at the end.
    /// </summary>
    protected abstract int ReadSamples(float[] _buffer, int _frames);

    /// <summary>
    /// Moves the reading of the file to the sample frame _sample.
    /// </summary>
    protected abstract bool MoveTo(long _sample);

    public virtual bool Open()
    {
        priority = Priority.Lowest;
        return SeekToSample(0L);
    }

    /// <summary>
    /// Reads the next frames at the source's volume and advances the position.
    /// </summary>
    public int Read(float[] _buffer, int _frames)
    {
        reading = true;
        try
        {
            int frames = ReadSamples(_buffer, _frames);
            int count = frames * GetChannelCount();
            for (int i = 0; i < count; i++)
            {
                _buffer[i] *= volume;
            }
            position += frames;
            reachedEnd = frames == 0;
            return frames;
        }
        finally
        {
            reading = false;
        }
    }

    public bool SeekToSample(long _sample)
    {
        if (!IsSampleValid(_sample) || !MoveTo(_sample))
        {
            return false;
        }
        position = _sample;
        reachedEnd = false;
        return true;
    }

    public long GetPosition()
    {
        return position;
    }

    public bool IsSampleValid(long _sample)
    {
        return _sample >= 0L && _sample <= GetLengthSamples();
    }

    public Priority GetPriority()
    {
        return priority;
    }

    public bool SetVolume(float _volume)
    {
        volume = _volume;
        return true;
    }

    public float GetVolume()
    {
        return volume;
    }

    public bool HasReachedEnd()
    {
        return reachedEnd;
    }

    /// <summary>
    /// A source plays its file once; none loops.
    /// </summary>
    public bool IsLooping()
    {
        return false;
    }

    /// <summary>
    /// Whether samples are left to read from the position.
    /// </summary>
    public bool IsPrefetched()
    {
        return IsReady() && position < GetLengthSamples();
    }

    /// <summary>
    /// Moves the reading of the file to the position again.
    /// </summary>
    public bool TryResync()
    {
        return MoveTo(position);
    }

    /// <summary>
    /// The source can be released while no read is running.
    /// </summary>
    public bool CanRelease()
    {
        return !reading;
    }

    public bool Stop()
    {
        reachedEnd = false;
        return true;
    }

    public virtual bool Release()
    {
        if (Open() && CanRelease())
        {
            Stop();
            return ReleaseSources();
        }
        return false;
    }

    public virtual bool ReleaseSources()
    {
        return true;
    }

    /// <summary>
    /// Sources draw no waveform of their own; the player's ChartRenderer draws it.
    /// </summary>
    public Bitmap GetWaveform(int _index)
    {
        return null;
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
