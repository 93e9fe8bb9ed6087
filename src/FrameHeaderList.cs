/*
 * A List of FrameHeader entries whose Dispose methods release nothing, entries included.
 */
using System.Collections.Generic;

public class FrameHeaderList : List<FrameHeader>, System.IDisposable {
    public FrameHeaderList() {
    }

    protected virtual void Dispose(bool disposing) {
    }
    public void Dispose() {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
