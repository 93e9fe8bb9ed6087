/// <summary>
/// Whether this machine can play: it needs an output device.
/// </summary>
public static class PlatformCheck
{
    public static bool IsSupported()
    {
        return NativeAudio.GetDeviceCount(0) > 0;
    }
}
