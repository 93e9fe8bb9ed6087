using System;

/// <summary>
/// The frame count and the length in samples of an mp3, known once its decoding has reached the end.
/// </summary>
public class TailInfo : IDisposable
{
    private uint frameCount;
    private long lengthSamples;

    public TailInfo(uint _frameCount, long _lengthSamples)
    {
        frameCount = _frameCount;
        lengthSamples = _lengthSamples;
    }

    public uint GetFrameCount()
    {
        return frameCount;
    }

    public long GetLengthSamples()
    {
        return lengthSamples;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
