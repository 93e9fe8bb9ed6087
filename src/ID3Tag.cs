/*
 * Loads, edits and serializes an audio tag in two layouts: a trailing 128-byte block (v1) and a
 * leading block with a 10-byte header and variable-length frames (v2). Loading fills a FrameList
 * of EncodingLookup frames, either through ReadV1Body, which maps fixed fields to frames, or
 * through ReadV2Header and ParseV2Frames, which walk the frame stream. The getters and setters
 * find frames by TagKind, and also by Index for the indexer. BuildTagBytes and WriteTagToStream
 * turn the list back into bytes. GetFrameEncoding, BuildTagBytes and the version getters use
 * frames without a null check, so a load or Initialize must come first.
 */
using System;
using System.IO;
using System.Text;

public class Id3Tag : IDisposable
{
	/// <summary>
	/// Selects field widths: ParseV2Frames and WriteFrame index idLengths with it, so 2 gives
	/// three-byte ids and sizes and 3 or 4 give four-byte ones.
	/// </summary>
	private byte majorVersion;

	/// <summary>
	/// Tag header flags byte; ParseV2Frames tests bit 128 to undo unsynchronisation and bit 64 to
	/// skip an extended header.
	/// </summary>
	private byte headerFlags;

	private FrameList frames = null;

	private bool modified = false;

	/// <summary>
	/// Running byte count added to by WriteFrame and zeroed by Initialize.
	/// </summary>
	private int writtenLength = 0;

	/// <summary>
	/// Set by ReadV2Header when the parsed frames include one of TagKind.Comment; exposed as
	/// IsDeleted.
	/// </summary>
	private bool deleteFlag = false;

	public TagValue Title
	{
		get
		{
			return this.GetFrameText(TagKind.Title);
		}
		set
		{
			this.SetFrameText(TagKind.Title, value);
		}
	}

	public TagValue this[int index]
	{
		get
		{
			return this.GetFrameByIndex(TagKind.Copyright, index);
		}
		set
		{
			this.SetFrameTextByIndex(TagKind.Copyright, index, value);
		}
	}

	public bool IsDeleted
	{
		get
		{
			return this.deleteFlag;
		}
	}

	/// <summary>
	/// Tries the v2 layout at the start of the file first and falls back to a trailing v1 block;
	/// exceptions from opening the file reach the caller.
	/// </summary>
	public Id3Tag(string fileName)
	{
		if (!this.LoadV2Tag(fileName))
		{
			this.LoadV1Tag(fileName);
		}
	}

	public Id3Tag()
	{
	}

	/// <summary>
	/// Looks for the v2 marker and then the v1 marker at the reader's current position, and finally
	/// for a v1 block in the last 128 bytes; the reader is left just past whichever marker matched.
	/// </summary>
	public bool LoadFromStream(BinaryReader reader)
	{
		if (reader == null)
		{
			return false;
		}
		// At least four bytes must remain so that the three-byte marker read cannot come up short.
		if (reader.BaseStream.Length - reader.BaseStream.Position < 4L)
		{
			return false;
		}
		byte[] marker = reader.ReadBytes(3);
		if (marker[0] == 73 && marker[1] == 68 && marker[2] == 51)
		{
			this.ReadV2Header(reader);
			return true;
		}
		if (marker[0] == 84 && marker[1] == 65 && marker[2] == 71)
		{
			this.ReadV1Body(reader);
			return true;
		}
		// Fallback for a v1 block in the final 128 bytes; only streams longer than 128 bytes are
		// checked.
		if (reader.BaseStream.Length > 128L)
		{
			reader.BaseStream.Position = reader.BaseStream.Length - 128L;
			marker = reader.ReadBytes(3);
			if (marker[0] == 84 && marker[1] == 65 && marker[2] == 71)
			{
				this.ReadV1Body(reader);
				return true;
			}
		}
		return false;
	}

	public bool LoadFile(string fileName)
	{
		bool result;
		if (this.LoadV2Tag(fileName))
		{
			result = true;
		}
		else
		{
			result = this.LoadV1Tag(fileName);
		}
		return result;
	}

	/// <summary>
	/// With null bytes, writes a freshly built v2 tag. Otherwise bytes must hold at least 128
	/// bytes, and when its last 128 begin with the v1 marker, the title, artist, album, year and
	/// genre fields there are overwritten from the frames before the whole array is written.
	/// </summary>
	public bool WriteTagToStream(FileStream stream, byte[] bytes)
	{
		BufferedStream bufferedStream = new BufferedStream(stream);
		if (bytes == null)
		{
			bytes = this.BuildTagBytes();
		}
		else
		{
			// offset is the start of the trailing 128-byte block, laid out as ReadV1Body reads it:
			// title, artist and album (30 bytes each) at 3, 33 and 63, the 4-byte year at 93, and
			// genre at 127.
			int offset = bytes.Length - 128;
			if (bytes[offset] == 84 && bytes[offset + 1] == 65 && bytes[offset + 2] == 71)
			{
				TagValue title = this.GetFrameText(TagKind.Title);
				TagValue artist = this.GetFrameText(TagKind.Artist);
				TagValue album = this.GetFrameText(TagKind.Album);
				// ReadV1Body stores the year field under TagKind.TrackNumber, so it is read back
				// from there.
				TagValue year = this.GetFrameText(TagKind.TrackNumber);
				TagValue genre = this.GetFrameText(TagKind.Genre);
				Array.Copy(title.GetBytes(), 0, bytes, offset + 3, Math.Min(title.GetLength(), 30));
				Array.Copy(artist.GetBytes(), 0, bytes, offset + 33, Math.Min(artist.GetLength(), 30));
				Array.Copy(album.GetBytes(), 0, bytes, offset + 63, Math.Min(album.GetLength(), 30));
				Array.Copy(year.GetBytes(), 0, bytes, offset + 93, Math.Min(year.GetLength(), 4));
				// An empty genre is written as 255.
				if (genre.GetLength() == 0)
				{
					bytes[offset + 127] = byte.MaxValue;
				}
				else
				{
					Array.Copy(genre.GetBytes(), 0, bytes, offset + 127, Math.Min(genre.GetLength(), 1));
				}
				// Zeroes the rest of each field so that shorter new text leaves no old bytes
				// behind; a 12-byte title fills positions 3 to 14, and 15 to 32 are zeroed. Text
				// of 30 bytes or more is cut by the copy and skips this loop.
				for (int n = title.GetLength(); n < 30; n++)
				{
					bytes[offset + 3 + n] = 0;
				}
				for (int n = artist.GetLength(); n < 30; n++)
				{
					bytes[offset + 33 + n] = 0;
				}
				for (int n = album.GetLength(); n < 30; n++)
				{
					bytes[offset + 63 + n] = 0;
				}
				for (int n = year.GetLength(); n < 4; n++)
				{
					bytes[offset + 93 + n] = 0;
				}
			}
		}
		bufferedStream.Write(bytes, 0, bytes.Length);
		// Closing the BufferedStream flushes it and also closes the FileStream passed in.
		bufferedStream.Close();
		return true;
	}

	/// <summary>
	/// The encoding is set on the result before the lookup, so it applies even when no frame of
	/// that kind exists and the value stays empty.
	/// </summary>
	public TagValue GetFrameText(TagKind kind, Encoding encoding)
	{
		TagValue value = new TagValue();
		if (encoding != null)
		{
			value.SetEncoding(encoding);
		}
		if (this.frames == null || this.frames.Count == 0)
		{
			return value;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind)
			{
				value.SetBytes(frame.Data);
				return value;
			}
		}
		return value;
	}

	/// <summary>
	/// Returns the first frame matching both kind and Index, or an empty TagValue when none matches
	/// or no frames are loaded.
	/// </summary>
	public TagValue GetFrameByIndex(TagKind kind, int index)
	{
		TagValue value = new TagValue();
		if (this.frames == null || this.frames.Count == 0)
		{
			return value;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind && frame.Index == index)
			{
				value.SetBytes(frame.Data);
				return value;
			}
		}
		return value;
	}

	/// <summary>
	/// Returns the data of the first frame of the kind; later frames of the same kind are never
	/// reached.
	/// </summary>
	public TagValue GetFrameText(TagKind kind)
	{
		TagValue value = new TagValue();
		if (this.frames == null || this.frames.Count == 0)
		{
			return value;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind)
			{
				value.SetBytes(frame.Data);
				return value;
			}
		}
		return value;
	}

	/// <summary>
	/// Replaces the data of the first frame of the kind. Otherwise it appends a new frame under
	/// FrameList's id for that kind. When FrameList also has a prefix for the kind, it appends a
	/// user-text frame under the Lyrics id that carries that prefix. Unlike the string overload,
	/// both appends can happen in one call.
	/// </summary>
	public void SetFrameText(TagKind kind, TagValue value)
	{
		// Without a loaded or initialized FrameList, the call does nothing.
		if (this.frames == null)
		{
			return;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			if (this.frames[i].Kind == kind)
			{
				this.frames[i].Data = value.GetBytes();
				return;
			}
		}
		byte[] frameId = this.frames.GetFrameId(kind);
		if (frameId != null)
		{
			EncodingLookup frame = new EncodingLookup(kind, frameId, value.GetBytes());
			// Order is the count before Add, so it equals the frame's position in the list.
			frame.Order = (uint)this.frames.Count;
			this.frames.Add(frame);
		}
		byte[] extra = this.frames.GetKindPrefix(kind);
		if (extra != null)
		{
			EncodingLookup frame = new EncodingLookup(kind, this.frames.GetFrameId(TagKind.Lyrics), value.GetBytes());
			frame.Order = (uint)this.frames.Count;
			frame.Prefix = extra;
			this.frames.Add(frame);
		}
	}

	/// <summary>
	/// Follows the same replace-or-append steps as SetFrameText, but matches and tags new frames by
	/// Index as well as kind and takes the prefix from GetIndexPrefix.
	/// </summary>
	public void SetFrameTextByIndex(TagKind kind, int index, TagValue value)
	{
		if (this.frames == null)
		{
			return;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			if (this.frames[i].Kind == kind && this.frames[i].Index == index)
			{
				this.frames[i].Data = value.GetBytes();
				return;
			}
		}
		byte[] frameId = this.frames.GetFrameId(kind);
		if (frameId != null)
		{
			EncodingLookup frame = new EncodingLookup(kind, frameId, value.GetBytes());
			frame.Order = (uint)this.frames.Count;
			frame.Index = index;
			this.frames.Add(frame);
		}
		byte[] extra = this.frames.GetIndexPrefix(kind, index);
		if (extra != null)
		{
			EncodingLookup frame = new EncodingLookup(kind, this.frames.GetFrameId(TagKind.Lyrics), value.GetBytes());
			frame.Order = (uint)this.frames.Count;
			frame.Index = index;
			frame.Prefix = extra;
			this.frames.Add(frame);
		}
	}

	public void SetFrameText(TagKind kind, string text)
	{
		if (this.frames == null)
		{
			return;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind)
			{
				// The text is re-encoded with the existing frame's encoding, so the frame's
				// TextEncoding byte still matches its data.
				Encoding encoding = EncodingLookup.GetFrameEncoding(frame);
				// An empty string clears Data. WriteFrame skips frames whose Data is null, so the
				// frame is left out of written output while staying in the list.
				if (text == "")
				{
					frame.Data = null;
					return;
				}
				frame.Data = encoding.GetBytes(text);
				return;
			}
		}
		// Appends under FrameList's id for the kind; only when that id is missing does it fall
		// back to a prefixed user-text frame under the Lyrics id.
		byte[] frameId = this.frames.GetFrameId(kind);
		if (frameId != null)
		{
			EncodingLookup frame = new EncodingLookup(kind, frameId, text);
			frame.Order = (uint)this.frames.Count;
			this.frames.Add(frame);
		}
		else
		{
			byte[] extra = this.frames.GetKindPrefix(kind);
			if (extra != null)
			{
				EncodingLookup frame = new EncodingLookup(kind, this.frames.GetFrameId(TagKind.Lyrics), text);
				frame.Order = (uint)this.frames.Count;
				frame.Prefix = extra;
				this.frames.Add(frame);
			}
		}
	}

	public void AddZeroedFrame(long[] values)
	{
		if (values == null)
		{
			return;
		}
		int count = values.Length;
		if (count >= 0 && count <= 30 && this.frames != null && this.frames.Kind >= 2 && this.frames.Kind <= 4)
		{
			// Starts at 870 bytes and subtracts 21 plus the decimal length of each value, clamped
			// at zero; values 5 and 120 give 870 − 22 − 24 = 824 bytes. A negative value's minus
			// sign counts toward its length.
			int size = 870;
			for (int i = 0; i < values.Length; i++)
			{
				long value = values[i];
				size = -21 - value.ToString().Length + size;
			}
			if (size < 0)
			{
				size = 0;
			}
			byte[] padding = new byte[size];
			for (int i = 0; i < padding.Length; i++)
			{
				padding[i] = 0;
			}
			EncodingLookup frame = new EncodingLookup(TagKind.Copyright, this.frames.GetFrameId(TagKind.Lyrics), padding);
			frame.Order = (uint)this.frames.Count;
			frame.Prefix = this.frames.GetPaddingPrefix();
			this.frames.Add(frame);
		}
	}

	/// <summary>
	/// Builds a complete v2 tag: a 10-byte header with the version byte from FrameList and zero
	/// revision and flags, then every non-null frame from GetFrameBytes in list order, and finally
	/// the synchsafe size of everything after the header.
	/// </summary>
	public byte[] BuildTagBytes()
	{
		byte[] tag = new byte[10];
		tag[0] = 73;
		tag[1] = 68;
		tag[2] = 51;
		tag[3] = (byte)this.frames.Version;
		tag[4] = 0;
		tag[5] = 0;
		tag[6] = 0;
		tag[7] = 0;
		tag[8] = 0;
		tag[9] = 0;
		// Each append allocates a new array and copies the buffer built so far into it.
		for (int i = 0; i < this.frames.Count; i++)
		{
			byte[] frameBytes = this.frames.GetFrameBytes(i);
			if (frameBytes != null)
			{
				int oldLength = tag.Length;
				byte[] grown = new byte[frameBytes.Length + oldLength];
				Array.Copy(tag, 0, grown, 0, oldLength);
				Array.Copy(frameBytes, 0, grown, tag.Length, frameBytes.Length);
				tag = grown;
			}
		}
		// The size excludes the 10 header bytes; for 300 frame bytes, bytes 6 to 9 become 0, 0, 2,
		// 44.
		Array.Copy(this.UInt32ToSynchsafe4((uint)(tag.Length - 10)), 0, tag, 6, 4);
		return tag;
	}

	/// <summary>
	/// Returns the TextEncoding of the first frame of the kind, or 255 when none exists.
	/// </summary>
	public byte GetFrameEncoding(TagKind kind)
	{
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind)
			{
				return frame.TextEncoding;
			}
		}
		return 255;
	}

	/// <summary>
	/// Changes only the first frame matching kind and Index; with no match, nothing changes.
	/// </summary>
	public void SetFrameEncodingByIndex(TagKind kind, int index, byte encoding)
	{
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind && frame.Index == index)
			{
				frame.TextEncoding = encoding;
				return;
			}
		}
	}

	public void SetFrameEncoding(TagKind kind, byte encoding)
	{
		for (int i = 0; i < this.frames.Count; i++)
		{
			EncodingLookup frame = this.frames[i];
			if (frame.Kind == kind)
			{
				frame.TextEncoding = encoding;
				return;
			}
		}
	}

	/// <summary>
	/// These getters read FrameList directly and need a prior load or Initialize.
	/// </summary>
	public int GetKind()
	{
		return this.frames.Kind;
	}

	public int GetMajorVersion()
	{
		return this.frames.Version;
	}

	public int GetRevision()
	{
		return this.frames.Revision;
	}

	public EncodingLookup GetFrame(TagKind kind)
	{
		if (this.frames == null)
		{
			return null;
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			if (this.frames[i].Kind == kind)
			{
				return this.frames[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Starts an empty tag: clears the previous list, replaces it with a new FrameList for the
	/// given kind, version and revision, and resets the write counters. IsDeleted and the header
	/// flags keep their previous values.
	/// </summary>
	public void Initialize(int kind, int version, int revision)
	{
		this.modified = false;
		this.writtenLength = 0;
		this.majorVersion = (byte)version;
		if (this.frames != null)
		{
			this.frames.Clear();
		}
		this.frames = new FrameList(kind, version, revision);
	}

	/// <summary>
	/// Checks for the v1 marker at the start of the last 128 bytes and leaves the stream three
	/// bytes into that block; if reading fails, it logs the error and returns false.
	/// </summary>
	public static bool HasV1Tag(BinaryReader reader)
	{
		if (reader == null)
		{
			return false;
		}
		if (reader.BaseStream.Length < 128L)
		{
			return false;
		}
		reader.BaseStream.Position = reader.BaseStream.Length - 128L;
		try
		{
			byte[] marker = reader.ReadBytes(3);
			if (marker[0] == 84 && marker[1] == 65 && marker[2] == 71)
			{
				return true;
			}
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "DDJContets.dll" + " [ID3Tag::AnalysisID3TagV1]");
		}
		return false;
	}

	/// <summary>
	/// Walks back-to-back v2 tags from the start of the stream and sets offset to the total bytes
	/// they occupy, headers included; returns whether at least one was found. The position is reset
	/// to 0 on every exit.
	/// </summary>
	public static bool TryGetTagSize(BinaryReader file, ref long offset)
	{
		if (file == null)
		{
			return false;
		}
		if (file.BaseStream.Position != 0L)
		{
			file.BaseStream.Position = 0L;
		}
		bool found = false;
		offset = 0L;
		try
		{
			while (file.BaseStream.Length - file.BaseStream.Position > 10L)
			{
				byte[] marker = file.ReadBytes(3);
				if (marker[0] != 73 || marker[1] != 68 || marker[2] != 51)
				{
					break;
				}
				// Skips the version, revision and flags bytes to reach the synchsafe size.
				file.BaseStream.Position += 3L;
				uint size = Id3Tag.Synchsafe4ToUInt32(file.ReadBytes(4));
				// Each tag spans its size plus the 10-byte header: a tag of size 1000 gives 1010,
				// and a second tag of size 50 right after it gives 1110.
				offset += size + 10u;
				file.BaseStream.Position = offset;
				found = true;
			}
			// Returns from inside try, so the finally block still rewinds; a caught exception is
			// logged and yields false, with offset holding whatever had been summed.
			return found;
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "DDJContets.dll" + " [ID3Tag::AnalysisID3Tag]");
		}
		finally
		{
			file.BaseStream.Position = 0L;
		}
		return false;
	}

	/// <summary>
	/// Expects the stream just past the three marker bytes and reads the rest of the 128-byte
	/// block, replacing the frame list. The fields are 30 title, 30 artist, 30 album, 4 year, 30
	/// comment and 1 genre byte.
	/// </summary>
	private void ReadV1Body(BinaryReader file)
	{
		byte[] name = file.ReadBytes(30);
		byte[] artist = file.ReadBytes(30);
		byte[] album = file.ReadBytes(30);
		byte[] year = file.ReadBytes(4);
		byte[] comment = file.ReadBytes(30);
		// A zero at comment byte 28 and a nonzero byte 29 select the layout with 28 comment bytes
		// and a one-byte track value, stored under TagKind.Language and recorded as version 1.
		// Otherwise all 30 comment bytes are kept and the version is 0.
		if (comment[28] == 0 && comment[29] != 0)
		{
			this.majorVersion = 1;
			this.frames = new FrameList(1, 1, 0);
			this.AddV1Frame(Encoding.ASCII.GetBytes("NAME"), TagKind.Title, name);
			this.AddV1Frame(Encoding.ASCII.GetBytes("ARTIST"), TagKind.Artist, artist);
			this.AddV1Frame(Encoding.ASCII.GetBytes("ALBUM"), TagKind.Album, album);
			this.AddV1Frame(Encoding.ASCII.GetBytes("YEAR"), TagKind.TrackNumber, year);
			byte[] commentText = new byte[28];
			Array.Copy(comment, 0, commentText, 0, 28);
			this.AddV1Frame(Encoding.ASCII.GetBytes("COMMENT"), TagKind.Rating, commentText);
			byte[] track = new byte[1];
			Array.Copy(comment, 29, track, 0, 1);
			this.AddV1Frame(Encoding.ASCII.GetBytes("TRACK"), TagKind.Language, track);
			this.AddV1Frame(Encoding.ASCII.GetBytes("GENRE"), TagKind.Genre, file.ReadBytes(1));
			return;
		}
		this.majorVersion = 0;
		this.frames = new FrameList(1, 0, 0);
		this.AddV1Frame(Encoding.ASCII.GetBytes("NAME"), TagKind.Title, name);
		this.AddV1Frame(Encoding.ASCII.GetBytes("ARTIST"), TagKind.Artist, artist);
		this.AddV1Frame(Encoding.ASCII.GetBytes("ALBUM"), TagKind.Album, album);
		this.AddV1Frame(Encoding.ASCII.GetBytes("YEAR"), TagKind.TrackNumber, year);
		this.AddV1Frame(Encoding.ASCII.GetBytes("COMMENT"), TagKind.Rating, comment);
		this.AddV1Frame(Encoding.ASCII.GetBytes("GENRE"), TagKind.Genre, file.ReadBytes(1));
	}

	/// <summary>
	/// Opens the file, which may throw to the caller, and reads a v1 block from its last 128 bytes;
	/// read errors are logged and give false.
	/// </summary>
	public bool LoadV1Tag(string fileName)
	{
		using (FileStream fileStream = File.OpenRead(fileName))
		{
			BinaryReader binaryReader = new BinaryReader(fileStream);
			try
			{
				long length = binaryReader.BaseStream.Length;
				if (length < 128L)
				{
					return false;
				}
				binaryReader.BaseStream.Position = length - 128L;
				if (binaryReader.ReadByte() != 84)
				{
					return false;
				}
				if (binaryReader.ReadByte() != 65)
				{
					return false;
				}
				if (binaryReader.ReadByte() != 71)
				{
					return false;
				}
				this.ReadV1Body(binaryReader);
				return true;
			}
			catch (Exception ex)
			{
				Module1.LogError(ex, "DDJContets.dll" + " [ID3Tag::LoadV1]");
			}
			finally
			{
				fileStream.Close();
			}
		}
		return false;
	}

	/// <summary>
	/// Empty data, as returned when the stream has run out, adds no frame.
	/// </summary>
	private void AddV1Frame(byte[] frameId, TagKind kind, byte[] data)
	{
		if (data.Length != 0)
		{
			EncodingLookup frame = new EncodingLookup();
			frame.Order = (uint)this.frames.Count;
			frame.Id = frameId;
			frame.StatusFlags = 0;
			frame.FormatFlags = 0;
			frame.EncryptionMethod = 0;
			frame.GroupId = 0;
			frame.TextEncoding = 0;
			// Data gets one extra trailing zero byte. The size is Data.Length plus 1, counting the
			// text-encoding byte as ParseV2Frames does, so a 30-byte title gives 31 data bytes and
			// a size of 32.
			byte[] buffer = new byte[data.Length + 1];
			frame.Data = buffer;
			Array.Copy(data, 0, buffer, 0, data.Length);
			frame.Data[frame.Data.Length - 1] = 0;
			frame.SizeBytes = this.UInt32ToSynchsafe4((uint)(frame.Data.Length + 1));
			frame.Kind = kind;
			this.frames.Add(frame);
		}
	}

	/// <summary>
	/// Reads the version, revision, flags and synchsafe size that follow the marker, then parses at
	/// most size bytes, or fewer if the stream ends first.
	/// </summary>
	private void ReadV2Header(BinaryReader file)
	{
		byte version = file.ReadByte();
		byte revision = file.ReadByte();
		// Version 2 maps to 2, 3.0 to 3, and 4 or 3.1 to 4. Any other pair leaves majorVersion as
		// it was, and that value then indexes the width tables in ParseV2Frames.
		if (version == 2)
		{
			this.majorVersion = 2;
		}
		else if (version == 3 && revision == 0)
		{
			this.majorVersion = 3;
		}
		else if (version == 4 || (version == 3 && revision == 1))
		{
			this.majorVersion = 4;
		}
		this.frames = new FrameList(2, this.majorVersion, revision);
		this.headerFlags = file.ReadByte();
		uint size = Id3Tag.Synchsafe4ToUInt32(file.ReadBytes(4));
		long available = file.BaseStream.Length - file.BaseStream.Position;
		if (available < 0L)
		{
			available = 0L;
		}
		this.ParseV2Frames(file.ReadBytes((int)Math.Min(size, available)));
		this.deleteFlag = this.GetFrame(TagKind.Comment) != null;
	}

	/// <summary>
	/// Only a tag at the very start of the file counts, and at least 10 bytes, the header length,
	/// must be present.
	/// </summary>
	private bool LoadV2Tag(string fileName)
	{
		using (FileStream fileStream = File.OpenRead(fileName))
		{
			BinaryReader binaryReader = new BinaryReader(fileStream);
			try
			{
				if (binaryReader.BaseStream.Length - binaryReader.BaseStream.Position < 10L)
				{
					return false;
				}
				byte[] marker = binaryReader.ReadBytes(3);
				if (marker[0] == 73 && marker[1] == 68 && marker[2] == 51)
				{
					this.ReadV2Header(binaryReader);
					return true;
				}
			}
			catch (Exception ex)
			{
				string message = "DDJContets.dll" + " [ID3Tag::LoadV2]\n";
				message += "FileName = ";
				message += fileName;
				Module1.LogError(ex, message);
			}
			finally
			{
				fileStream.Close();
			}
		}
		return false;
	}

	/// <summary>
	/// Walks the frame bytes, using majorVersion to pick id and size widths: three bytes for
	/// version 2, four for 3 and 4. Each frame is read as id, size, flags and optional fields for
	/// versions above 2, then one text-encoding byte and size − 1 data bytes. User-text frames are
	/// split into an 8-byte Prefix and the text. Parsing stops at the end or at a zero byte where
	/// an id would start.
	/// </summary>
	private void ParseV2Frames(byte[] bytes)
	{
		uint[] idLengths = new uint[]
		{
			3u,
			0u,
			3u,
			4u,
			4u
		};
		string[] userTextIds = new string[]
		{
			"TXX",
			"",
			"TXX",
			"TXXX",
			"TXXX"
		};
		// errorCode marks the stage reached, for the log message and rethrow below: 12 while a
		// frame's data is sized and copied, 13 after that.
		ushort errorCode = 0;
		uint dataSize = 0u;
		try
		{
			uint position = 0u;
			uint tagSize;
			// Removing unsynchronisation in place leaves fewer meaningful bytes, so the returned
			// count replaces bytes.Length as the loop bound.
			if ((this.headerFlags & 128) != 0)
			{
				tagSize = this.RemoveUnsynchronisation(bytes);
			}
			else
			{
				tagSize = (uint)bytes.Length;
			}
			uint unit = idLengths[this.majorVersion];
			// The extended header starts with a plain big-endian size of unit bytes; that many
			// bytes after the size field are skipped.
			if ((this.headerFlags & 64) != 0)
			{
				byte[] extendedSize = new byte[unit];
				for (uint n = 0u; n < unit; n++)
				{
					extendedSize[n] = bytes[position];
					position++;
				}
				position = this.BytesToUInt32(extendedSize, (int)unit) + position;
			}
			// A zero byte where an id would begin marks padding and ends the frame list.
			while (position < tagSize && bytes[position] != 0)
			{
				EncodingLookup frame = new EncodingLookup();
				frame.Id = new byte[unit];
				frame.SizeBytes = new byte[unit];
				frame.Order = (uint)this.frames.Count;
				for (uint n = 0u; n < unit; n++)
				{
					frame.Id[n] = bytes[position];
					position++;
				}
				for (uint n = 0u; n < unit; n++)
				{
					frame.SizeBytes[n] = bytes[position];
					position++;
				}
				if (this.majorVersion > 2)
				{
					frame.StatusFlags = bytes[position];
					position++;
					frame.FormatFlags = bytes[position];
					position++;
					// Format flag bits 128, 64 and 32 each add a field before the data, in this
					// order: a decompressed size of unit bytes, an encryption method byte and a
					// group id byte.
					if ((frame.FormatFlags & 128) != 0)
					{
						frame.DecompressedSize = new byte[unit];
						for (uint n = 0u; n < unit; n++)
						{
							frame.DecompressedSize[n] = bytes[position];
							position++;
						}
					}
					if ((frame.FormatFlags & 64) != 0)
					{
						frame.EncryptionMethod = bytes[position];
						position++;
					}
					if ((frame.FormatFlags & 32) != 0)
					{
						frame.GroupId = bytes[position];
						position++;
					}
				}
				// The first payload byte of every frame is taken as the text encoding, whatever
				// the frame's kind, which is why the data length is size − 1.
				frame.TextEncoding = bytes[position];
				position++;
				errorCode = 12;
				uint size;
				// Version 4 sizes are synchsafe; the others are plain big-endian. A version 3 size
				// of 00 00 00 0B is 11: the encoding byte plus 10 data bytes.
				if (this.majorVersion != 4)
				{
					size = this.BytesToUInt32(frame.SizeBytes, (int)unit);
				}
				else
				{
					size = Id3Tag.DecodeSynchsafeSize(frame.SizeBytes, (int)unit);
				}
				dataSize = size;
				// A zero size would make size − 1 wrap around, so it is rejected.
				if (size == 0u)
				{
					throw new Exception("Frame size is ZERO.");
				}
				// Ensures that the data bytes lie within the array before they are copied.
				if (position > (uint)bytes.Length || size - 1u > (uint)bytes.Length - position)
				{
					throw new IndexOutOfRangeException();
				}
				frame.Data = new byte[size - 1u];
				for (uint n = 0u; n < size - 1u; n++)
				{
					frame.Data[n] = bytes[position];
					position++;
				}
				errorCode = 13;
				frame.Kind = EncodingLookup.KindOfId(frame.Id);
				// User-text frames that are padding or shorter than 8 bytes are dropped without
				// being added.
				if (EncodingLookup.IsId(frame.Id, userTextIds[this.majorVersion]))
				{
					if (this.frames.IsPadding(frame.Data))
					{
						continue;
					}
					if (frame.Data.Length < 8)
					{
						continue;
					}
					// The first 8 bytes become Prefix, zero bytes right after them are skipped,
					// and the remaining text is copied into an array of length − 8, which leaves
					// as many zeros at its end as were skipped. With 20 data bytes and 2 leading
					// zeros, 10 text bytes are copied and 2 trailing zeros remain.
					byte[] prefix = new byte[8];
					frame.Prefix = prefix;
					Array.Copy(frame.Data, 0, prefix, 0, 8);
					byte[] source = frame.Data;
					int sourceLength = source.Length;
					byte[] rest = new byte[sourceLength - 8];
					int padding = 0;
					for (int n = 8; n < sourceLength && source[n] == 0; n++)
					{
						padding++;
					}
					Array.Copy(source, padding + 8, rest, 0, rest.Length - padding);
					frame.Data = rest;
					// The Prefix, not the id, decides the kind of a user-text frame.
					frame.Kind = EncodingLookup.KindOfPrefix(frame);
				}
				this.frames.Add(frame);
			}
		}
		catch (Exception ex)
		{
			string message = "DDJContets.dll" + " [ID3Tag::SetTagV2]\n";
			message += "  ErrCode = ";
			message += errorCode.ToString();
			message += " : DataSize = ";
			message += dataSize.ToString();
			Module1.LogError(ex, message);
			// Any failure while errorCode is 12, including the bounds check, surfaces as the
			// zero-size exception; other failures are rethrown unchanged.
			if (errorCode == 12)
			{
				throw new Exception("Frame size is ZERO.");
			}
			throw;
		}
	}

	/// <summary>
	/// Removes each zero byte that directly follows a 255 byte, compacting the array in place and
	/// returning the new length; FF 00 E0 becomes FF E0, and 2 is returned. Bytes past that length
	/// keep their old values.
	/// </summary>
	private uint RemoveUnsynchronisation(byte[] bytes)
	{
		uint written = 0u;
		bool afterMarker = false;
		for (int n = 0; n < bytes.Length; n++)
		{
			byte value = bytes[n];
			if (value == 255)
			{
				afterMarker = true;
			}
			else
			{
				if (afterMarker && value == 0)
				{
					afterMarker = false;
					continue;
				}
				afterMarker = false;
			}
			bytes[written] = value;
			written++;
		}
		return written;
	}

	/// <summary>
	/// Writes one frame: id, size, flags for versions above 2, encoding byte, Prefix and Data, then
	/// adds the frame's full length to writtenLength. Frames with null Data are skipped, and
	/// exceptions are logged, not rethrown.
	/// </summary>
	private void WriteFrame(EncodingLookup frame, BinaryWriter writer)
	{
		uint[] idLengths = new uint[]
		{
			3u,
			0u,
			3u,
			4u,
			4u
		};
		try
		{
			if (frame.Data == null)
			{
				return;
			}
			writer.Write(frame.Id);
			int extraLength;
			if (frame.Prefix != null)
			{
				extraLength = frame.Prefix.Length;
			}
			else
			{
				extraLength = 0;
			}
			// The size counts Prefix, Data and the encoding byte, matching how ParseV2Frames
			// derives the data length as size − 1.
			uint size = (uint)(extraLength + frame.Data.GetLength(0) + 1);
			byte version = this.majorVersion;
			if (version > 2)
			{
				byte[] sizeBytes = new byte[idLengths[version]];
				sizeBytes[0] = (byte)(size >> 24);
				sizeBytes[1] = (byte)(size >> 16);
				sizeBytes[2] = (byte)(size >> 8);
				sizeBytes[3] = (byte)size;
				if (version == 4)
				{
					// A version 4 size is synchsafe, as ParseV2Frames reads it.
					sizeBytes = this.UInt32ToSynchsafe4(size);
				}
				writer.Write(sizeBytes);
				writer.Write(frame.StatusFlags);
				writer.Write(frame.FormatFlags);
				writer.Write(frame.TextEncoding);
				if (frame.Prefix != null)
				{
					writer.Write(frame.Prefix);
				}
				writer.Write(frame.Data);
				// Adds the id and size fields (4 bytes each), the two flag bytes and the size; a
				// size of 11 adds 21.
				this.writtenLength = (int)idLengths[this.majorVersion] * 2 + this.writtenLength + 2 + (int)size;
			}
			else
			{
				// Version 2 frames have a 3-byte big-endian size, keeping only its low 24 bits,
				// and no flag bytes.
				byte[] sizeBytes = new byte[idLengths[version]];
				sizeBytes[0] = (byte)(size >> 16);
				sizeBytes[1] = (byte)(size >> 8);
				sizeBytes[2] = (byte)size;
				writer.Write(sizeBytes);
				writer.Write(frame.TextEncoding);
				if (frame.Prefix != null)
				{
					writer.Write(frame.Prefix);
				}
				writer.Write(frame.Data);
				this.writtenLength = (int)idLengths[this.majorVersion] * 2 + this.writtenLength + (int)size;
			}
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "DDJContets.dll" + " [ID3Tag::WriteTagV2]");
		}
	}

	/// <summary>
	/// Dispatches by width to the 3- or 4-byte decoder; null or any other width gives 0.
	/// </summary>
	public static uint DecodeSynchsafeSize(byte[] bytes, int length)
	{
		if (bytes == null)
		{
			return 0u;
		}
		switch (length)
		{
		case 3:
			return Id3Tag.Synchsafe3ToUInt32(bytes);
		case 4:
			return Id3Tag.Synchsafe4ToUInt32(bytes);
		}
		return 0u;
	}

	/// <summary>
	/// Each byte contributes 7 bits, most significant first: 00 00 02 2C gives 2 × 128 + 44 = 300.
	/// </summary>
	public static uint Synchsafe4ToUInt32(byte[] bytes)
	{
		if (bytes.Length != 4)
		{
			throw new Exception("Synchsafe4ToUInt32()");
		}
		return (((uint)bytes[0] << 7 | bytes[1]) << 7 | bytes[2]) << 7 | bytes[3];
	}

	/// <summary>
	/// Works like Synchsafe4ToUInt32 over three bytes, giving up to 21 bits.
	/// </summary>
	public static uint Synchsafe3ToUInt32(byte[] bytes)
	{
		if (bytes.Length != 3)
		{
			throw new Exception("Synchsafe3ToUInt32()");
		}
		return ((uint)bytes[0] << 7 | bytes[1]) << 7 | bytes[2];
	}

	/// <summary>
	/// Returns null for widths other than 3 or 4.
	/// </summary>
	private byte[] UInt32ToSynchsafe(uint value, int length)
	{
		switch (length)
		{
		case 3:
			return this.UInt32ToSynchsafe3(value);
		case 4:
			return this.UInt32ToSynchsafe4(value);
		}
		return null;
	}

	/// <summary>
	/// Splits the low 28 bits into four 7-bit groups, most significant first, and drops higher
	/// bits; 300 becomes 00 00 02 2C.
	/// </summary>
	private byte[] UInt32ToSynchsafe4(uint value)
	{
		byte[] bytes = new byte[4];
		bytes[3] = (byte)(value & 127u);
		bytes[2] = (byte)(value >> 7 & 127u);
		bytes[1] = (byte)(value >> 14 & 127u);
		bytes[0] = (byte)(value >> 21 & 127u);
		return bytes;
	}

	/// <summary>
	/// Three 7-bit groups covering the low 21 bits.
	/// </summary>
	private byte[] UInt32ToSynchsafe3(uint value)
	{
		byte[] bytes = new byte[3];
		bytes[2] = (byte)(value & 127u);
		bytes[1] = (byte)(value >> 7 & 127u);
		bytes[0] = (byte)(value >> 14 & 127u);
		return bytes;
	}

	/// <summary>
	/// Plain big-endian decoding by width; null or an unsupported width gives 0.
	/// </summary>
	private uint BytesToUInt32(byte[] bytes, int length)
	{
		if (bytes == null)
		{
			return 0u;
		}
		switch (length)
		{
		case 3:
			return this.Bytes3ToUInt32(bytes);
		case 4:
			return this.Bytes4ToUInt32(bytes);
		}
		return 0u;
	}

	/// <summary>
	/// 00 00 01 00 gives 256.
	/// </summary>
	private uint Bytes4ToUInt32(byte[] bytes)
	{
		if (bytes.Length != 4)
		{
			throw new Exception("Bytes4ToUInt32()");
		}
		return (((uint)bytes[0] << 8 | bytes[1]) << 8 | bytes[2]) << 8 | bytes[3];
	}

	private uint Bytes3ToUInt32(byte[] bytes)
	{
		if (bytes.Length != 3)
		{
			throw new Exception("Bytes4ToUInt32()");
		}
		return ((uint)bytes[0] << 8 | bytes[1]) << 8 | bytes[2];
	}

	/// <summary>
	/// Releases nothing; the frame list is left as it is.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
