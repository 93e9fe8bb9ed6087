/// <summary>
/// Shared state and helpers of the parts: a scratch buffer for text decoding and its allocation.
/// </summary>
public static class Module1 {
    /// <summary>
    /// Scratch buffer of UTF-16 units that TextFrameDecoder fills while it converts a UTF-8 frame.
    /// </summary>
    public static unsafe ushort* aq;

    /// <summary>
    /// Allocates size bytes of unmanaged memory; a(void*) frees it.
    /// </summary>
    public static unsafe void* ek(uint size) {
        return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)size);
    }

    public static unsafe void a(void* memory) {
        if (memory != null) {
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)memory);
        }
    }
}
