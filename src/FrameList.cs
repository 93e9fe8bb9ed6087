using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The frames of one tag, with the tag's kind (Kind: 1 = v1 block, 2 = v2 tag), major version (Version)
/// and revision (Revision), and the ids and TXXX prefixes that each kind takes in that version.
/// </summary>
public class FrameList : List<EncodingLookup>
{
	/// <summary>
	/// The kinds kept in a frame of their own, with their v2.2, v2.3 and v2.4 ids (Ids, row by row).
	/// TagKind.TrackNumber is the year, as in the v1 block (ReadV1Body, WriteTagToStream);
	/// TagKind.Lyrics gives the id of the user text frame (TXXX) that the other kinds and the marks use.
	/// </summary>
	public static readonly TagKind[] Kinds = new TagKind[] { TagKind.Title, TagKind.Artist, TagKind.Album, TagKind.TrackNumber, TagKind.Genre, TagKind.Lyrics };

	public static readonly string[,] Ids = new string[,]
	{
		{ "TT2", "TIT2", "TIT2" },
		{ "TP1", "TPE1", "TPE1" },
		{ "TAL", "TALB", "TALB" },
		{ "TYE", "TYER", "TDRC" },
		{ "TCO", "TCON", "TCON" },
		{ "TXX", "TXXX", "TXXX" }
	};

	/// <summary>
	/// The prefix of the padding frame (FrameList.GetPaddingPrefix()).
	/// </summary>
	private const string PaddingPrefix = "MARKFILL";

	public int Kind;

	public int Version;

	public int Revision;

	public FrameList(int kind, int version, int revision)
	{
		this.Kind = kind;
		this.Version = version;
		this.Revision = revision;
	}

	/// <summary>
	/// The frame id of kind in this version; null in a v1 block and for a kind with no frame of its own.
	/// </summary>
	public byte[] GetFrameId(TagKind kind)
	{
		int row = Array.IndexOf(FrameList.Kinds, kind);
		if (this.Kind != 2 || this.Version < 2 || this.Version > 4 || row < 0)
		{
			return null;
		}
		return Encoding.ASCII.GetBytes(FrameList.Ids[row, this.Version - 2]);
	}

	/// <summary>
	/// The 8-byte prefix ("TAGK" and the kind's number in four digits) of a kind kept in a TXXX frame:
	/// a kind with no frame of its own, but Unknown and Copyright (the marks, see GetIndexPrefix).
	/// </summary>
	public byte[] GetKindPrefix(TagKind kind)
	{
		if (this.Kind != 2 || this.GetFrameId(kind) != null || kind == TagKind.Unknown || kind == TagKind.Copyright)
		{
			return null;
		}
		return Encoding.ASCII.GetBytes("TAGK" + ((int)kind).ToString("0000"));
	}

	/// <summary>
	/// The 8-byte prefix of an indexed frame: the mark of index 0-29 is "MARK" and the index in four
	/// digits; null for any other kind or index.
	/// </summary>
	public byte[] GetIndexPrefix(TagKind kind, int index)
	{
		if (kind != TagKind.Copyright || index < 0 || index >= 30)
		{
			return null;
		}
		return Encoding.ASCII.GetBytes("MARK" + index.ToString("0000"));
	}

	/// <summary>
	/// The prefix of the padding frame that AddZeroedFrame puts after the marks.
	/// </summary>
	public byte[] GetPaddingPrefix()
	{
		return Encoding.ASCII.GetBytes(FrameList.PaddingPrefix);
	}

	/// <summary>
	/// True when the data of a TXXX frame is padding (ParseV2Frames then reads no frame from it).
	/// </summary>
	public bool IsPadding(byte[] data)
	{
		return data.Length >= 8 && Encoding.ASCII.GetString(data, 0, 8) == FrameList.PaddingPrefix;
	}

	/// <summary>
	/// Frame i as it is written in the tag, laid out as ParseV2Frames reads it: id, size (synchsafe in
	/// v2.4), the two flag bytes and the bytes they announce (v2.3 and v2.4), the encoding byte, the
	/// prefix and the data. Null for a frame with no data, which is left out of the tag.
	/// </summary>
	public byte[] GetFrameBytes(int i)
	{
		EncodingLookup frame = this[i];
		if (frame.Id == null || frame.Data == null || frame.Data.Length == 0)
		{
			return null;
		}
		uint size = (uint)((frame.Prefix != null ? frame.Prefix.Length : 0) + frame.Data.Length + 1);
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(frame.Id);
		if (this.Version > 2)
		{
			if (this.Version == 4)
			{
				size = (size & 0x7Fu) | (size << 1 & 0x7F00u) | (size << 2 & 0x7F0000u) | (size << 3 & 0x7F000000u);
			}
			writer.Write(ByteOrder.Reverse(size));
			writer.Write(frame.StatusFlags);
			writer.Write(frame.FormatFlags);
			if ((frame.FormatFlags & 128) != 0 && frame.DecompressedSize != null)
			{
				writer.Write(frame.DecompressedSize);
			}
			if ((frame.FormatFlags & 64) != 0)
			{
				writer.Write(frame.EncryptionMethod);
			}
			if ((frame.FormatFlags & 32) != 0)
			{
				writer.Write(frame.GroupId);
			}
		}
		else
		{
			writer.Write(new byte[] { (byte)(size >> 16), (byte)(size >> 8), (byte)size });
		}
		writer.Write(frame.TextEncoding);
		if (frame.Prefix != null)
		{
			writer.Write(frame.Prefix);
		}
		writer.Write(frame.Data);
		return stream.ToArray();
	}
}
