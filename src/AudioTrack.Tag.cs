using System;
using System.IO;
using System.Text;

public partial class AudioTrack
{
	/// <summary>
	/// Writes the track's fields and marks into the tag of the file at path: for an mp3 an ID3v2 tag
	/// at the start (in place of the one there; an ID3v1 block at the end stays as it is), for a wav
	/// the "ID32" chunk (in place of the one there, else appended; the RIFF size follows). The rest
	/// of the file is copied unchanged into a temporary file beside it, which replaces the file only
	/// when all is written. False, with the file untouched, when it can't be read, written or isn't
	/// a wav or mp3.
	/// </summary>
	public bool SaveToPath(string path)
	{
		this.writing = true;
		string temp = null;
		try
		{
			using (FileStream source = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
			{
				ContainerFormat format = AudioTrack.GetFormat(source, path);
				byte[] tag;
				// The old tag takes the bytes from start to end; the new one goes in their place.
				long start = 0L;
				long end = 0L;
				if (format == ContainerFormat.Wav)
				{
					if (this.riffReader == null)
					{
						this.riffReader = new RiffReader();
					}
					this.Source = SourceType.Riff;
					this.PrepareRiffTag();
					tag = this.riffReader.Content.BuildTagBytes();
					// The chunk body is kept even (a zero after the frames ends them), so that the
					// chunks after it stay where RIFF readers look for them.
					if (tag.Length % 2 != 0)
					{
						Array.Resize<byte>(ref tag, tag.Length + 1);
					}
					BinaryReader reader = new BinaryReader(source);
					start = source.Length;
					end = source.Length;
					source.Position = 12L;
					// The chunks are walked as RiffReader walks them, up to the first "ID32" chunk.
					while (source.Length - source.Position >= 8L)
					{
						long position = source.Position;
						bool found = Encoding.ASCII.GetString(reader.ReadBytes(4)) == "ID32";
						long size = reader.ReadUInt32();
						long next = position + 8L + size + (size & 1L);
						if (found)
						{
							start = position;
							end = Math.Min(next, source.Length);
							break;
						}
						source.Position = next;
					}
				}
				else if (format == ContainerFormat.Mp3)
				{
					this.Source = SourceType.Id3;
					this.PrepareId3Tag();
					tag = this.id3Tag.BuildTagBytes();
					Id3Tag.TryGetTagSize(new BinaryReader(source), ref end);
					end = Math.Min(end, source.Length);
				}
				else
				{
					return false;
				}
				temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetRandomFileName());
				using (FileStream target = new FileStream(temp, FileMode.CreateNew, FileAccess.Write))
				{
					AudioTrack.CopyRange(source, target, 0L, start);
					if (format == ContainerFormat.Wav)
					{
						// After an odd-sized last chunk with no pad byte, the pad byte is added.
						if (start % 2L != 0L)
						{
							target.WriteByte(0);
						}
						target.Write(Encoding.ASCII.GetBytes("ID32"), 0, 4);
						target.Write(ByteEncoder.ToBytes((uint)tag.Length), 0, 4);
					}
					target.Write(tag, 0, tag.Length);
					AudioTrack.CopyRange(source, target, end, source.Length);
					if (format == ContainerFormat.Wav)
					{
						target.Position = 4L;
						target.Write(ByteEncoder.ToBytes((uint)(target.Length - 8L)), 0, 4);
					}
				}
			}
			File.Replace(temp, path, null);
			temp = null;
			return true;
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "[AudioTrack::SaveToPath]");
			return false;
		}
		finally
		{
			if (temp != null)
			{
				File.Delete(temp);
			}
			this.writing = false;
		}
	}

	/// <summary>
	/// Wav when the stream starts with a RIFF/WAVE header, else mp3 when the path ends in .mp3.
	/// </summary>
	private static ContainerFormat GetFormat(Stream stream, string path)
	{
		byte[] header = new byte[12];
		int count = stream.Read(header, 0, 12);
		stream.Position = 0L;
		if (count == 12 && Encoding.ASCII.GetString(header, 0, 4) == "RIFF" && Encoding.ASCII.GetString(header, 8, 4) == "WAVE")
		{
			return ContainerFormat.Wav;
		}
		if (string.Equals(Path.GetExtension(path), ".mp3", StringComparison.OrdinalIgnoreCase))
		{
			return ContainerFormat.Mp3;
		}
		return ContainerFormat.None;
	}

	private static void CopyRange(Stream source, Stream target, long start, long end)
	{
		byte[] buffer = new byte[65536];
		source.Position = start;
		for (long left = end - start; left > 0L; )
		{
			int count = source.Read(buffer, 0, (int)Math.Min(left, (long)buffer.Length));
			if (count <= 0)
			{
				break;
			}
			target.Write(buffer, 0, count);
			left -= count;
		}
	}

	/// <summary>
	/// The tag that the readers read and the writers write: the wav's chunk for a RIFF source, else
	/// the mp3's tag.
	/// </summary>
	private Id3Tag GetTag()
	{
		if (this.Source == SourceType.Riff)
		{
			return this.riffReader.Content;
		}
		return this.id3Tag;
	}

	/// <summary>
	/// The text of a frame: a v1 field (or one filled from the v1 block) is in the system encoding,
	/// a v2 frame in the one its encoding byte names.
	/// </summary>
	private TagValue ReadFrame(TagKind kind, bool isV1)
	{
		Id3Tag tag = this.GetTag();
		return tag.GetFrameText(kind, isV1 ? Encoding.Default : EncodingLookup.GetEncoding(tag.GetFrameEncoding(kind)));
	}

	/// <summary>
	/// Loads the tag of the file at path by its kind: the "ID32" chunk of a wav, the ID3 tag of an mp3
	/// (v2 at the start, else the v1 block at the end). The fields of an earlier file are cleared
	/// first. True for a wav or mp3 that can be read, with or without a tag; a tag that can't be read
	/// is taken as no tag.
	/// </summary>
	private bool LoadTagFile(string path)
	{
		this.id3Tag = null;
		this.riffReader = null;
		this.title = new TagValue();
		this.artist = new TagValue();
		this.album = new TagValue();
		this.trackNumber = new TagValue();
		this.genre = new TagValue();
		this.year = -1;
		this.offsets.Clear();
		using (FileStream stream = File.OpenRead(path))
		{
			this.Format = AudioTrack.GetFormat(stream, path);
		}
		if (this.Format == ContainerFormat.Wav)
		{
			this.Source = SourceType.Riff;
			if (!this.LoadRiffFile(path) || !this.riffReader.Loaded)
			{
				this.riffReader.Content = null;
			}
			return true;
		}
		if (this.Format == ContainerFormat.Mp3)
		{
			this.Source = SourceType.Id3;
			if (!this.LoadId3File(path))
			{
				this.id3Tag = null;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the loaded tag of the file at path to the fields.
	/// </summary>
	private void ApplyFileTag(string path)
	{
		if (this.Source == SourceType.Riff)
		{
			this.ApplyRiffTag();
		}
		else
		{
			this.ApplyId3Tag(path);
		}
	}

	/// <summary>
	/// Applies the loaded tag of the track's file under root to the fields.
	/// </summary>
	private void ApplyTrackTag(string root)
	{
		if (this.Source == SourceType.Riff)
		{
			this.ApplyRiffTag();
		}
		else
		{
			this.ApplyTagsFromRoot(root);
		}
	}

	private bool FileExists(string path)
	{
		return File.Exists(path);
	}

	private void ReadTitle(bool isV1)
	{
		this.title = this.ReadFrame(TagKind.Title, isV1);
	}

	private void ReadArtist(bool isV1)
	{
		this.artist = this.ReadFrame(TagKind.Artist, isV1);
	}

	private void ReadAlbum(bool isV1)
	{
		this.album = this.ReadFrame(TagKind.Album, isV1);
	}

	/// <summary>
	/// Reads the genre as its name: a v1 genre is a byte that indexes GenreTable.Genres, a v2 genre may
	/// be a number in parentheses, "(17)".
	/// </summary>
	private void ReadGenre(bool isV1)
	{
		TagValue value = this.ReadFrame(TagKind.Genre, isV1);
		this.genre = new TagValue();
		this.genre.SetEncoding(value.GetEncoding());
		if (!isV1)
		{
			this.genre.SetText(GenreTable.DecodeGenreBytes(value.GetBytes(), value.GetEncoding()));
		}
		else if (!value.IsEmpty() && value.GetBytes()[0] <= GenreTable.LastGenreIndex)
		{
			this.genre.SetText(GenreTable.Genres[value.GetBytes()[0]]);
		}
	}

	/// <summary>
	/// Reads TagKind.TrackNumber, which holds the year text (the YEAR field of a v1 block).
	/// </summary>
	private void ReadTrackNumber(bool isV1)
	{
		this.trackNumber = this.ReadFrame(TagKind.TrackNumber, isV1);
	}

	/// <summary>
	/// Reads the marks, the decimal milliseconds of the indexed Copyright frames 0-29, into offsets.
	/// </summary>
	private void ReadMarks()
	{
		this.offsets.Clear();
		Id3Tag tag = this.GetTag();
		for (int n = 0; n < 30; n++)
		{
			long offset;
			if (long.TryParse(AudioTrack.ReadZeroTerminated(tag[n]), out offset))
			{
				this.offsets.Add(offset);
			}
		}
	}

	/// <summary>
	/// Sets the year from the year text; an empty or unreadable text leaves none (-1).
	/// </summary>
	private void ReadYear()
	{
		this.Year = (short)AudioTrack.ParseUShort(this.trackNumber, 65535);
	}

	/// <summary>
	/// Starts the tag again as a v2 tag of that version and revision (a v1 block can't hold the marks);
	/// the writers that follow put the fields read from it back.
	/// </summary>
	private void InitializeV2Tag(int version, int revision)
	{
		this.GetTag().Initialize(2, version, revision);
	}

	private void WriteTitle()
	{
		this.GetTag().SetFrameText(TagKind.Title, AudioTrack.ReadString(this.title));
	}

	private void WriteArtist()
	{
		this.GetTag().SetFrameText(TagKind.Artist, AudioTrack.ReadString(this.artist));
	}

	private void WriteAlbum()
	{
		this.GetTag().SetFrameText(TagKind.Album, AudioTrack.ReadString(this.album));
	}

	private void WriteGenre()
	{
		this.GetTag().SetFrameText(TagKind.Genre, AudioTrack.ReadString(this.genre));
	}

	private void WriteTrackNumber()
	{
		this.GetTag().SetFrameText(TagKind.TrackNumber, AudioTrack.ReadString(this.trackNumber));
	}

	/// <summary>
	/// Writes the year, when one is set, as the year text.
	/// </summary>
	private void WriteYear()
	{
		if (this.year != -1)
		{
			this.GetTag().SetFrameText(TagKind.TrackNumber, this.year.ToString());
		}
	}

	/// <summary>
	/// Writes the marks into the indexed Copyright frames: a TXXX frame whose description is the
	/// 8-byte prefix "MARK" and the index in four digits, and whose value is the decimal milliseconds;
	/// the zero before the value ends the description, the one after it ends the value.
	/// </summary>
	private void WriteMarks()
	{
		Id3Tag tag = this.GetTag();
		for (int n = 0; n < this.offsets.Count; n++)
		{
			tag[n] = AudioTrack.CreateTag("\0" + this.offsets[n] + "\0");
		}
	}

	/// <summary>
	/// Empties the mark frames past the marks (left from a longer list); an empty frame is not written.
	/// </summary>
	private void ClearUnusedMarks()
	{
		Id3Tag tag = this.GetTag();
		for (int n = this.offsets.Count; n < 30; n++)
		{
			if (!tag[n].IsEmpty())
			{
				tag[n] = new TagValue();
			}
		}
	}

	/// <summary>
	/// Pads the marks with a zero-filled frame, so that the marks and the padding take the same room
	/// whatever the marks (AddZeroedFrame); the padding of an earlier save (index -1) is emptied first.
	/// </summary>
	private void WriteMarkPadding()
	{
		Id3Tag tag = this.GetTag();
		tag.SetFrameTextByIndex(TagKind.Copyright, -1, new TagValue());
		tag.AddZeroedFrame(this.offsets.ToArray());
	}
}
