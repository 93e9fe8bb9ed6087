/*
 * Reads and writes an eight-byte frame header: four identifier bytes followed by a four-byte size,
 * optionally followed by the frame's payload. ReadHeader decodes only the header and peeks at the
 * next four bytes without consuming them. ReadWithData calls it, then reads the payload when the
 * stream still holds that many bytes. WriteHeader emits the identifier, a size that is zero when
 * no payload is set, and the payload.
 */
using System;
using System.IO;

public class FrameHeader : IDisposable {
    public byte[]	frameId = new byte[4];

    public uint		size = 0u;

    public byte[]	data = null;

    public byte[]	lookaheadBytes = null;

    public FrameHeader() {
    }

    protected virtual void Dispose(bool disposing) {
    }
    public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void WriteHeader(BinaryWriter writer) {
        byte[] id = this.frameId;
        if (id != null) {
            writer.Write(id);
            if (data != null) {
                ByteOrder.Reverse(this.size);
            }
            uint sizeToWrite;
            if (data != null) {
                sizeToWrite = this.size;
            } else {
                sizeToWrite = 0u;
            }
            writer.Write(sizeToWrite);
            if (this.size != 0u && data != null) {
                writer.Write(data);
            }
        }
    }
    public void ReadHeader(BinaryReader reader) {
        if (reader != null) {
            if (reader.BaseStream.Length - reader.BaseStream.Position >= 8L) {
                frameId = reader.ReadBytes(4);
                byte[] sizeBytes = reader.ReadBytes(4);
                // Packs the four size bytes most significant first, then passes the result through
                // ByteOrder.Reverse to get size.
                uint packed = (((uint)sizeBytes[0] << 8 | sizeBytes[1]) << 8 | sizeBytes[2]) << 8 | sizeBytes[3];
                this.size = ByteOrder.Reverse(packed);
                if (4u <= this.size) {
                    lookaheadBytes = reader.ReadBytes(4);
                    // Rewinds so the peeked bytes are read again by the next read; this runs only
                    // when size is at least 4.
                    reader.BaseStream.Position -= lookaheadBytes.Length;
                }
            }
        }
    }
    public void ReadWithData(BinaryReader reader) {
        if (reader != null) {
            if (reader.BaseStream.Length - reader.BaseStream.Position >= 8L) {
                this.ReadHeader(reader);
                if (this.size != 0u) {
                    if (this.size <= reader.BaseStream.Length - reader.BaseStream.Position) {
                        data = reader.ReadBytes((int)this.size);
                    }
                }
            }
        }
    }
}
