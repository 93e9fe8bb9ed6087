using System;
using System.Globalization;
using System.Text;

/// <summary>
/// One frame of a tag, and the lookups from a frame's id, prefix and encoding byte.
/// </summary>
public class EncodingLookup
{
	/// <summary>
	/// The kind of the frame.
	/// </summary>
	public TagKind Kind;

	/// <summary>
	/// The frame's place in its tag when it was added.
	/// </summary>
	public uint Order;

	/// <summary>
	/// The frame id ("TIT2", or "NAME" and the like for the fields of a v1 block).
	/// </summary>
	public byte[] Id;

	/// <summary>
	/// The text encoding byte, the first byte of the frame's data (0 system encoding, 1 UTF-16,
	/// 2 UTF-16 big-endian, 3 UTF-8).
	/// </summary>
	public byte TextEncoding;

	/// <summary>
	/// The 8-byte prefix of a TXXX frame (its description), written before Data; null for other frames.
	/// </summary>
	public byte[] Prefix;

	/// <summary>
	/// The data after the encoding byte (and after the prefix of a TXXX frame).
	/// </summary>
	public byte[] Data;

	/// <summary>
	/// The size bytes as read.
	/// </summary>
	public byte[] SizeBytes;

	/// <summary>
	/// The bytes read after the flags when FormatFlags has bit 0x80.
	/// </summary>
	public byte[] DecompressedSize;

	/// <summary>
	/// The two flag bytes of a v2.3/v2.4 frame.
	/// </summary>
	public byte StatusFlags;

	public byte FormatFlags;

	/// <summary>
	/// The bytes read after the flags when FormatFlags has bit 0x40 (EncryptionMethod) and bit 0x20 (GroupId).
	/// </summary>
	public byte EncryptionMethod;

	public byte GroupId;

	/// <summary>
	/// The index of an indexed frame (a mark); -1 for any other frame.
	/// </summary>
	public int Index = -1;

	public EncodingLookup()
	{
	}

	public EncodingLookup(TagKind kind, byte[] id, byte[] data)
	{
		this.Kind = kind;
		this.Id = id;
		this.Data = data;
	}

	/// <summary>
	/// A frame of text, in the system encoding (encoding byte 0).
	/// </summary>
	public EncodingLookup(TagKind kind, byte[] id, string text)
	{
		this.Kind = kind;
		this.Id = id;
		this.Data = EncodingLookup.GetEncoding(0).GetBytes(text);
	}

	/// <summary>
	/// The Encoding of a text encoding byte; any byte not known (255: no frame) gives the system encoding.
	/// </summary>
	public static Encoding GetEncoding(int code)
	{
		switch (code)
		{
		case 1:
			return Encoding.Unicode;
		case 2:
			return Encoding.BigEndianUnicode;
		case 3:
			return Encoding.UTF8;
		}
		return Encoding.Default;
	}

	public static Encoding GetFrameEncoding(EncodingLookup frame)
	{
		return EncodingLookup.GetEncoding(frame.TextEncoding);
	}

	/// <summary>
	/// The kind of a frame id of any v2 version (FrameList.Ids); Unknown for any other id.
	/// </summary>
	public static TagKind KindOfId(byte[] id)
	{
		string name = Encoding.ASCII.GetString(id);
		for (int row = 0; row < FrameList.Kinds.Length; row++)
		{
			for (int column = 0; column < 3; column++)
			{
				if (FrameList.Ids[row, column] == name)
				{
					return FrameList.Kinds[row];
				}
			}
		}
		return TagKind.Unknown;
	}

	public static bool IsId(byte[] id, string name)
	{
		return Encoding.ASCII.GetString(id) == name;
	}

	/// <summary>
	/// The kind named by a TXXX frame's Prefix: "MARK" and an index below 30 is the mark of that
	/// index (Copyright, with Index set to it), "TAGK" and a number is that kind; any other is Unknown.
	/// </summary>
	public static TagKind KindOfPrefix(EncodingLookup frame)
	{
		string prefix = Encoding.ASCII.GetString(frame.Prefix);
		int number;
		if (!int.TryParse(prefix.Substring(4), NumberStyles.None, CultureInfo.InvariantCulture, out number))
		{
			return TagKind.Unknown;
		}
		if (prefix.StartsWith("MARK", StringComparison.Ordinal) && number < 30)
		{
			frame.Index = number;
			return TagKind.Copyright;
		}
		if (prefix.StartsWith("TAGK", StringComparison.Ordinal) && number != (int)TagKind.Copyright && Enum.IsDefined(typeof(TagKind), number))
		{
			return (TagKind)number;
		}
		return TagKind.Unknown;
	}
}
