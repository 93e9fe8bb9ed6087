using System.Collections.Generic;
using System.Runtime.InteropServices;

public class FrameHeaderList : List<FrameHeader>, System.IDisposable {
    public FrameHeaderList() {
    }

    protected virtual void Dispose3([MarshalAs(UnmanagedType.U1)] bool disposing) {
    }
    public void Dispose() {
        this.Dispose3(true);
        System.GC.SuppressFinalize(this);
    }
}
