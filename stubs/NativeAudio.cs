using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// The sound device and its driver as a silent device: it reports one output device, takes the PCM
/// that AudioOutput hands it at the real-time rate of its format and makes no sound, so that the
/// play position moves as it would on a device.
/// </summary>
public static class NativeAudio
{
    private static Dictionary<int, int> bytesPerSecond = new Dictionary<int, int>();
    private static int lastHandle = 0;

    public static int GetDeviceCount(int _flags)
    {
        return 1;
    }

    public static void Shutdown()
    {
        lock (bytesPerSecond)
        {
            bytesPerSecond.Clear();
        }
    }

    /// <summary>
    /// Opens an output for 16-bit PCM of the given format; returns its handle, or 0 for a format
    /// a device can't take.
    /// </summary>
    public static int Open(int _deviceNo, int _channels, int _sampleRate, int _bitsPerSample)
    {
        if (_channels < 1 || _sampleRate < 1 || _bitsPerSample != 16)
        {
            return 0;
        }
        lock (bytesPerSecond)
        {
            lastHandle++;
            bytesPerSecond[lastHandle] = _channels * _sampleRate * _bitsPerSample / 8;
            return lastHandle;
        }
    }

    /// <summary>
    /// Takes _count bytes and returns once they would have been played.
    /// </summary>
    public static int Write(int _handle, byte[] _data, int _count)
    {
        int rate;
        lock (bytesPerSecond)
        {
            if (!bytesPerSecond.TryGetValue(_handle, out rate))
            {
                return 0;
            }
        }
        Thread.Sleep((int)((long)_count * 1000 / rate));
        return _count;
    }

    public static void Close(int _handle)
    {
        lock (bytesPerSecond)
        {
            bytesPerSecond.Remove(_handle);
        }
    }
}
