using System.Collections.Generic;
using System.Runtime.InteropServices;

public class FrameHeaderList : List<FrameHeader>, System.IDisposable {
    public FrameHeaderList() {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
    }
    public void Dispose() {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
