using System;

/// <summary>
/// Reads a source in blocks for the reader thread, split into its channels.
/// </summary>
public class BlockReader : IDisposable
{
    private BaseSource source;
    private float[] interleaved;

    public BlockReader(BaseSource _source, int _blockFrames)
    {
        source = _source;
        interleaved = new float[_blockFrames * 2];
    }

    /// <summary>
    /// Reads the next block into _left and _right (a mono source fills both with its one channel)
    /// and returns its frame count; 0 at the end.
    /// </summary>
    public int ReadBlock(float[] _left, float[] _right)
    {
        int channels = source.GetChannelCount();
        int frames = source.Read(interleaved, Math.Min(_left.Length, interleaved.Length / Math.Max(channels, 1)));
        for (int i = 0; i < frames; i++)
        {
            _left[i] = interleaved[i * channels];
            _right[i] = interleaved[i * channels + channels - 1];
        }
        return frames;
    }

    public void Dispose()
    {
        if (source != null)
        {
            source.Dispose();
            source = null;
        }
        GC.SuppressFinalize(this);
    }
}
