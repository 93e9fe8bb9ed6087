using System.Text;

/// <summary>
/// A tag field: its raw bytes and the encoding of its text. An empty value holds no bytes
/// (GetBytes() gives an empty array, never null), and a frame given an empty value is not written.
/// </summary>
public class TagValue
{
	private byte[] bytes = new byte[0];

	private Encoding encoding = Encoding.Default;

	/// <summary>
	/// Sets the encoding the bytes are read and written in.
	/// </summary>
	public void SetEncoding(Encoding encoding)
	{
		this.encoding = encoding;
	}

	/// <summary>
	/// Sets the bytes to text in the value's encoding.
	/// </summary>
	public void SetText(string text)
	{
		this.bytes = this.encoding.GetBytes(text);
	}

	/// <summary>
	/// The number of bytes.
	/// </summary>
	public int GetLength()
	{
		return this.bytes.Length;
	}

	/// <summary>
	/// The text up to its first zero: a UTF-16 byte order mark is followed, and dropped.
	/// </summary>
	public string GetText()
	{
		Encoding encoding = this.encoding;
		if (encoding is UnicodeEncoding && this.bytes.Length >= 2 && this.bytes[0] == 0xFE && this.bytes[1] == 0xFF)
		{
			encoding = Encoding.BigEndianUnicode;
		}
		string text = encoding.GetString(this.bytes).TrimStart('\uFEFF');
		int end = text.IndexOf('\0');
		return end < 0 ? text : text.Substring(0, end);
	}

	public byte[] GetBytes()
	{
		return this.bytes;
	}

	public void SetBytes(byte[] bytes)
	{
		this.bytes = bytes ?? new byte[0];
	}

	public Encoding GetEncoding()
	{
		return this.encoding;
	}

	/// <summary>
	/// True when the value is empty (holds no bytes).
	/// </summary>
	public bool IsEmpty()
	{
		return this.bytes.Length == 0;
	}

	/// <summary>
	/// Checks that the value can be read, in encoding when one is given (it is kept then):
	/// 0 when it holds bytes, 1 when it is empty.
	/// </summary>
	public int CheckReadable(Encoding encoding)
	{
		if (encoding != null)
		{
			this.encoding = encoding;
		}
		return this.IsEmpty() ? 1 : 0;
	}
}
