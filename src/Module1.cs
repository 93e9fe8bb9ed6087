/// <summary>
/// Shared state and helpers: a scratch buffer for text decoding and its allocation,
/// the error log and the short name of a path.
/// </summary>
public static class Module1 {
    /// <summary>
    /// Scratch buffer of UTF-16 units that TextFrameDecoder fills while it converts a UTF-8 frame.
    /// </summary>
    public static unsafe ushort* utf16Buffer;

    /// <summary>
    /// Allocates size bytes of unmanaged memory; Free frees it.
    /// </summary>
    public static unsafe void* Allocate(uint size) {
        return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)size);
    }

    public static unsafe void Free(void* memory) {
        if (memory != null) {
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)memory);
        }
    }

    /// <summary>
    /// Writes an exception to the error log with the place it was caught.
    /// </summary>
    public static void LogError(System.Exception exception, string place) {
        Logger.GetInstance().Write(place + ": " + exception.Message);
    }

    /// <summary>
    /// Win32's short name of a path. On this machine a path is its own short name: it is copied into
    /// shortPath, and its length is returned (0 for no path).
    /// </summary>
    public static uint GetShortPathName(string longPath, System.Text.StringBuilder shortPath, uint bufferLength) {
        if (longPath == null) {
            return 0u;
        }
        shortPath.Length = 0;
        shortPath.Append(longPath);
        return (uint)longPath.Length;
    }

    /// <summary>
    /// When the window last stepped back to a marker (Environment.TickCount), and that marker's
    /// position, so that a second step within 500 ms starts from it.
    /// </summary>
    public static int cycleTargetMarkerTickCount;

    public static long cacheCyclePosition;
}
