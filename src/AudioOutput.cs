using System;

/// <summary>
/// Hands the samples of a source to the sound device as 16-bit PCM. Write returns once the device
/// has taken them, so the caller advances at the real-time rate.
/// </summary>
public class AudioOutput : IDisposable
{
    private int handle;
    private ushort channels;
    private byte[] pcm;

    public AudioOutput()
    {
        handle = 0;
        channels = 0;
        pcm = new byte[0];
    }

    public bool Open(int _deviceNo, ushort _channels, uint _sampleRate)
    {
        channels = _channels;
        handle = NativeAudio.Open(_deviceNo, _channels, (int)_sampleRate, 16);
        return handle != 0;
    }

    /// <summary>
    /// Writes _frames frames of interleaved samples (-1..1), clipped to the 16-bit range.
    /// </summary>
    public bool Write(float[] _samples, int _frames)
    {
        int count = _frames * channels;
        if (pcm.Length < count * 2)
        {
            pcm = new byte[count * 2];
        }
        for (int i = 0; i < count; i++)
        {
            int value = (int)(_samples[i] * 32767f);
            if (value > 32767)
            {
                value = 32767;
            }
            else if (value < -32768)
            {
                value = -32768;
            }
            pcm[i * 2] = (byte)value;
            pcm[i * 2 + 1] = (byte)(value >> 8);
        }
        return NativeAudio.Write(handle, pcm, count * 2) == count * 2;
    }

    public void Dispose()
    {
        if (handle != 0)
        {
            NativeAudio.Close(handle);
            handle = 0;
        }
        GC.SuppressFinalize(this);
    }
}
