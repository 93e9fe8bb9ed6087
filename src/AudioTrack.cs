/*
 * Reads song tag data from audio files and keeps it per track. RiffReader checks a 12-byte
 * container header, walks the chunk list and hands the stream at the matching chunk to a new
 * Id3Tag. AudioTrack finds its file from a root plus short folder and file names, reads tag fields
 * into TagValue fields, and for a v2 tag can fill empty fields from the older v1 block at the end
 * of the same file. Loading and the save check can also run on a new thread and report through
 * LoadCompleted and SaveCompleted. TrackList holds tracks and finds them by id or by
 * case-insensitive names, passing the search key to its predicates through static fields.
 * FolderName and FileName must be set, by a constructor or directly, before a track is loaded from
 * a root.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;

public class RiffReader : IDisposable
{
	/// <summary>
	/// The finalizer passes false, and Dispose passes true and suppresses finalization, so
	/// ReleaseResources runs once either way.
	/// </summary>
	~RiffReader()
	{
		this.ReleaseResources(false);
	}

	public RiffReader()
	{
		this.Content = null;
		this.Loaded = false;
	}

	/// <summary>
	/// Exceptions thrown inside ReadChunks are logged and give false, but an exception from
	/// File.OpenRead reaches the caller. The stream is closed in the finally block in both cases.
	/// </summary>
	public bool LoadFile(string path)
	{
		FileStream fileStream = File.OpenRead(path);
		try
		{
			BinaryReader binaryReader = new BinaryReader(fileStream);
			try
			{
				return this.ReadChunks(binaryReader);
			}
			catch (Exception ex)
			{
				Module1.LogError(ex, "BELVELIOContets.dll [RiffTag::Load]");
				return false;
			}
		}
		finally
		{
			fileStream.Close();
		}
	}

	/// <summary>
	/// Returns true only when a chunk with the wanted id is found, even if parsing its tag then
	/// fails; Loaded records that result. Returns false for a null reader, a stream shorter than 12
	/// bytes, a header that does not match, or a chunk list that ends first.
	/// </summary>
	public bool ReadChunks(BinaryReader reader)
	{
		bool result;
		if (reader == null)
		{
			result = false;
		}
		else
		{
			if (reader.BaseStream.Length < 12L)
			{
				result = false;
			}
			else
			{
				// Bytes 0–3 and 8–11 of the header are compared against fixed values, and bytes
				// 4–7 are not checked.
				byte[] header = reader.ReadBytes(12);
				if (header[0] == 82 && header[1] == 73 && header[2] == 70 && header[3] == 70 && header[8] == 87 && header[9] == 65 && header[10] == 86 && header[11] == 69)
				{
					if (reader.BaseStream.Position >= reader.BaseStream.Length)
					{
						result = false;
					}
					else
					{
						do
						{
							// Each chunk header needs 8 bytes (a 4-byte id and a 4-byte size), so
							// a shorter tail ends the scan with false.
							if (reader.BaseStream.Length - reader.BaseStream.Position < 8L)
							{
								result = false;
								return result;
							}
							byte[] chunkId = reader.ReadBytes(4);
							byte[] sizeBytes = reader.ReadBytes(4);
							// The four size bytes are first packed big-endian, then passed through
							// ByteOrder.Reverse before use as the chunk length.
							uint size = (((uint)sizeBytes[0] << 8 | sizeBytes[1]) << 8 | sizeBytes[2]) << 8 | sizeBytes[3];
							size = ByteOrder.Reverse(size);
							if (chunkId[0] == 73 && chunkId[1] == 68 && chunkId[2] == 51 && chunkId[3] == 50)
							{
								// The reader is left at the start of the chunk body, so the tag is
								// parsed from there.
								this.ReadId3Chunk(reader);
								result = true;
								return result;
							}
							// Skips the chunk body by its declared size and the pad byte after an
							// odd-sized body.
							reader.BaseStream.Position = reader.BaseStream.Position + size + (size & 1u);
						}
						while (reader.BaseStream.Position < reader.BaseStream.Length);
						result = false;
					}
				}
				else
				{
					result = false;
				}
			}
		}
		return result;
	}

	private void ReadId3Chunk(BinaryReader reader)
	{
		this.Content = new Id3Tag();
		this.Loaded = this.Content.LoadFromStream(reader);
	}

	protected virtual void ReleaseResources(bool disposing)
	{
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	private FrameHeaderList headers = null;

	public Id3Tag Content = null;

	public bool Loaded = false;
}

public partial class AudioTrack : IDisposable
{
	/// <summary>
	/// Reset runs first because it clears mode to None, so the mode is stored after it. The root is
	/// taken from the full path, and SetShortFileName stores the rest as short folder and file
	/// names, so LoadContent can rebuild the path.
	/// </summary>
	public AudioTrack(string path, LoadMode mode)
	{
		this.Reset();
		string pathRoot = Path.GetPathRoot(path);
		this.SetShortFileName(path);
		this.mode = mode;
		if (this.LoadContent(pathRoot))
		{
			this.ApplyTrackTag(pathRoot);
		}
	}

	/// <summary>
	/// As the constructor above, but mode stays None as Reset leaves it.
	/// </summary>
	public AudioTrack(string path)
	{
		this.Reset();
		string pathRoot = Path.GetPathRoot(path);
		this.SetShortFileName(path);
		if (this.LoadContent(pathRoot))
		{
			this.ApplyTrackTag(pathRoot);
		}
	}

	public AudioTrack()
	{
		this.Reset();
	}

	/// <summary>
	/// Only stores the names; nothing is read until LoadContent or LoadAsync is called.
	/// </summary>
	public AudioTrack(string folderName, string fileName)
	{
		this.Reset();
		this.FolderName = folderName;
		this.FileName = fileName;
	}

	public void Reset()
	{
		this.id3Tag = null;
		// 65535 is the largest ushort; FindByTrackId returns null for this value.
		this.TrackId = 65535;
		this.SortOrder = 65535;
		this.title = new TagValue();
		this.artist = new TagValue();
		this.album = new TagValue();
		this.trackNumber = new TagValue();
		this.auxValue1 = new TagValue();
		this.auxValue2 = new TagValue();
		this.genre = new TagValue();
		this.index = -1;
		this.year = -1;
		this.fourCC = 808529968u;
		this.attributes = 0u;
		this.offsets.Clear();
		this.FileName = "";
		this.FolderName = "";
		this.Comment = "";
		this.Subtitle = "";
		this.Format = ContainerFormat.None;
		this.Source = SourceType.None;
		this.LoadCompleted = null;
		this.SaveCompleted = null;
		this.loading = false;
		this.writing = false;
		this.loadRoot = "";
		this.saveRoot = "";
		this.loaded = false;
		this.saved = false;
		this.cache = null;
		this.codec = CodecKind.None;
		this.mode = LoadMode.None;
		// Unlike the other fields, offsets is cleared rather than replaced, because it is
		// readonly.
		this.useV1Fallback = true;
	}

	/// <summary>
	/// The loading flag is true only while this runs, and the finally block clears it on success,
	/// failure or exception. Exceptions are logged and give false.
	/// </summary>
	public bool LoadContent(string root)
	{
		this.loading = true;
		bool result;
		try
		{
			if (this.LoadFromRoot(root))
			{
				this.ApplyTrackTag(root);
				result = true;
				return result;
			}
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "BELVELIOContets.dll [Content::Load]");
		}
		finally
		{
			this.loading = false;
		}
		result = false;
		return result;
	}

	public bool LoadFromPath(string path)
	{
		this.loading = true;
		bool result;
		try
		{
			if (this.LoadTagFile(path))
			{
				this.ApplyFileTag(path);
				result = true;
				return result;
			}
		}
		catch (Exception ex)
		{
			Module1.LogError(ex, "BELVELIOContets.dll [Content::Load]");
		}
		finally
		{
			this.loading = false;
		}
		result = false;
		return result;
	}

	/// <summary>
	/// The thread is started with no argument, so LoadWorker and LoadCompleted get a null state.
	/// loaded is cleared first so IsLoaded reads false until the worker finishes.
	/// </summary>
	public void LoadAsync(string root)
	{
		this.loaded = false;
		this.loadRoot = root;
		new Thread(new ParameterizedThreadStart(this.LoadWorker)).Start();
	}

	public bool IsLoading()
	{
		return this.loading;
	}

	public bool IsLoaded()
	{
		return this.loaded;
	}

	/// <summary>
	/// Returns false when root or FileName is null or empty, or FolderName is null; an empty
	/// FolderName is allowed.
	/// </summary>
	public bool CheckFileExists(string root)
	{
		bool result;
		if (root != null && this.FolderName != null && this.FileName != null && !(root == "") && !(this.FileName == ""))
		{
			string path = Path.Combine(Path.Combine(root, this.FolderName), this.FileName);
			result = this.FileExists(path);
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// The worker only sets saved from whether the file exists under this root, then raises
	/// SaveCompleted with a null state on that thread.
	/// </summary>
	public void SaveAsync(string root)
	{
		this.saved = false;
		this.saveRoot = root;
		new Thread(new ParameterizedThreadStart(this.SaveWorker)).Start();
	}

	public bool IsWriting()
	{
		return this.writing;
	}

	public bool IsSaved()
	{
		return this.saved;
	}

	/// <summary>
	/// On success returns the path root and sets folderName and fileName to their short forms; on
	/// an empty path, a missing file or an exception it returns an empty string and leaves the ref
	/// arguments unchanged.
	/// </summary>
	public static string ToShortPath(string path, ref string folderName, ref string fileName)
	{
		// step records the last step reached and is written to the log when an exception occurs.
		int step = 100;
		string result;
		try
		{
			if (path == "")
			{
				result = "";
				return result;
			}
			step = 101;
			if (!File.Exists(path))
			{
				Logger.GetInstance().Write("not exist path: " + path);
				result = "";
				return result;
			}
			step = 102;
			string pathRoot = Path.GetPathRoot(path);
			step = 103;
			step = 104;
			StringBuilder stringBuilder = new StringBuilder(1024);
			step = 105;
			Module1.GetShortPathName(path, stringBuilder, (uint)stringBuilder.Capacity);
			step = 106;
			fileName = Path.GetFileName(stringBuilder.ToString());
			step = 107;
			stringBuilder = new StringBuilder(1024);
			step = 108;
			string directoryName = Path.GetDirectoryName(path);
			step = 109;
			Module1.GetShortPathName(directoryName, stringBuilder, (uint)stringBuilder.Capacity);
			step = 110;
			// The folder is the short directory name below the root.
			folderName = stringBuilder.ToString().Substring(pathRoot.Length);
			step = 111;
			result = pathRoot;
		}
		catch (Exception ex)
		{
			Logger.GetInstance().Write("ExMsg: " + ex.Message);
			Logger.GetInstance().Write("errorCode: " + step);
			result = "";
		}
		return result;
	}

	/// <summary>
	/// Does nothing for an empty path or a missing file, so the names stay as Reset left them.
	/// </summary>
	private void SetShortFileName(string path)
	{
		if (path != "" && File.Exists(path))
		{
			StringBuilder stringBuilder = new StringBuilder(1024);
			Module1.GetShortPathName(path, stringBuilder, (uint)stringBuilder.Capacity);
			this.FileName = Path.GetFileName(stringBuilder.ToString());
			StringBuilder stringBuilder2 = new StringBuilder(1024);
			Module1.GetShortPathName(Path.GetDirectoryName(path), stringBuilder2, (uint)stringBuilder2.Capacity);
			this.FolderName = stringBuilder2.ToString().Substring(Path.GetPathRoot(path).Length);
		}
	}

	public TagValue Title
	{
		get
		{
			return this.title;
		}
		set
		{
			this.title = value;
		}
	}

	/// <summary>
	/// Only -1 or years 1901 to 2100 are kept; any other value, such as 1899 or 2101, is stored as
	/// -1.
	/// </summary>
	public short Year
	{
		get
		{
			return this.year;
		}
		set
		{
			if (value == -1)
			{
				this.year = -1;
			}
			else if (value >= 1901 && value <= 2100)
			{
				this.year = value;
			}
			else
			{
				this.year = -1;
			}
		}
	}

	public int Index
	{
		get
		{
			return this.index;
		}
		set
		{
			this.index = value;
		}
	}

	public uint FourCC
	{
		get
		{
			return this.fourCC;
		}
	}

	public uint Attributes
	{
		get
		{
			return this.attributes;
		}
		set
		{
			this.attributes = value;
		}
	}

	/// <summary>
	/// Reads and writes go straight to the offsets list, so a position outside 0 to Count - 1
	/// throws.
	/// </summary>
	[IndexerName("Offset")]
	public long this[int position]
	{
		get
		{
			return this.offsets[position];
		}
		set
		{
			this.offsets[position] = value;
		}
	}

	public CodecKind Codec
	{
		get
		{
			return this.codec;
		}
	}

	public LoadMode Mode
	{
		get
		{
			return this.mode;
		}
		set
		{
			this.mode = value;
		}
	}

	public TrackCache Cache
	{
		get
		{
			return this.cache;
		}
	}

	public bool UseV1Fallback
	{
		get
		{
			return this.useV1Fallback;
		}
		set
		{
			this.useV1Fallback = value;
		}
	}

	/// <summary>
	/// The text encoding is taken from the ID3 frame for this kind only when Source is Id3 and a
	/// tag is loaded; otherwise the system default encoding is used. The encoding is set on the
	/// passed value itself before its text is read.
	/// </summary>
	public string ReadTag(TagKind kind, TagValue value)
	{
		// IsEmpty reports an empty value, and then an empty string is returned.
		if (value.IsEmpty())
		{
			return "";
		}
		Encoding encoding = Encoding.Default;
		if (this.Source == SourceType.Id3)
		{
			Id3Tag tag = this.id3Tag;
			if (tag != null)
			{
				encoding = EncodingLookup.GetEncoding(tag.GetFrameEncoding(kind));
			}
		}
		value.SetEncoding(encoding);
		return value.GetText();
	}

	public static string ReadString(TagValue value)
	{
		string result;
		if (!value.IsEmpty())
		{
			result = value.GetText();
		}
		else
		{
			result = "";
		}
		return result;
	}

	/// <summary>
	/// Joins every run of non-zero bytes, dropping the zero bytes between them, and decodes each
	/// run with the default encoding. For bytes [A, B, 0, C] the runs AB and C give "ABC". When no
	/// byte is non-zero the result stays null.
	/// </summary>
	public static string ReadZeroTerminated(TagValue value)
	{
		string result = null;
		// A non-zero result from CheckReadable means the value is not read, and an empty string is returned.
		if (value.CheckReadable(null) != 0)
		{
			return "";
		}
		int start = 0;
		int length = 0;
		int position = 0;
		byte[] bytes = value.GetBytes();
		int count = bytes.Length;
		if (0 < count)
		{
			do
			{
				if (bytes[position] != 0)
				{
					length++;
				}
				if ((bytes[position] == 0 || position == count - 1) && length > 0)
				{
					byte[] part = new byte[length];
					Array.Copy(bytes, start, part, 0, length);
					result = result + Encoding.Default.GetString(part);
					// start jumps past the run and the zero that ended it; when the run ends at
					// the last byte instead, start moves past the end, which is no longer read.
					start = length + start + 1;
					length = 0;
				}
				else if (bytes[position] == 0)
				{
					start++;
				}
				position++;
				count = bytes.Length;
			}
			while (position < count);
		}
		return result;
	}

	public static TagValue CreateTag(string text)
	{
		TagValue value = new TagValue();
		value.SetText(text);
		return value;
	}

	public static ushort ParseUShort(TagValue value, ushort defaultValue)
	{
		ushort result = defaultValue;
		// Parsing runs only when IsEmpty reports false; if TryParse fails the result is the default.
		if (!value.IsEmpty() && !ushort.TryParse(value.GetText(), out result))
		{
			result = defaultValue;
		}
		return result;
	}

	public static double ParseDouble(TagValue value, double defaultValue)
	{
		double result = defaultValue;
		// As in ParseUShort, a failed TryParse gives the default.
		if (!value.IsEmpty() && !double.TryParse(value.GetText(), out result))
		{
			result = defaultValue;
		}
		return result;
	}

	/// <summary>
	/// Trailing '\0' characters are trimmed from the root and both names before they are combined,
	/// for example "C:\\\0" with "MUSIC" and "A.MP3\0" gives "C:\MUSIC\A.MP3".
	/// </summary>
	private bool LoadFromRoot(string root)
	{
		char[] rootTrim = new char[] { '\0' };
		char[] folderTrim = new char[] { '\0' };
		char[] fileTrim = new char[] { '\0' };
		string path = Path.Combine(root.TrimEnd(rootTrim), Path.Combine(this.FolderName.TrimEnd(folderTrim), this.FileName.TrimEnd(fileTrim)));
		return this.LoadTagFile(path);
	}

	private bool ReadId3Tag(BinaryReader reader)
	{
		Id3Tag tag = new Id3Tag();
		this.id3Tag = tag;
		return tag.LoadFromStream(reader);
	}

	private bool LoadId3File(string path)
	{
		if (File.Exists(path))
		{
			Id3Tag tag = new Id3Tag();
			this.id3Tag = tag;
			return tag.LoadFile(path);
		}
		return false;
	}

	private bool ReadRiffTag(BinaryReader reader)
	{
		RiffReader riff = new RiffReader();
		this.riffReader = riff;
		return riff.ReadChunks(reader);
	}

	private bool LoadRiffFile(string path)
	{
		if (File.Exists(path))
		{
			RiffReader riff = new RiffReader();
			this.riffReader = riff;
			return riff.LoadFile(path);
		}
		return false;
	}

	private void ApplyTagsFromRoot(string root)
	{
		string path = Path.Combine(root, Path.Combine(this.FolderName, this.FileName));
		this.ApplyId3Tag(path);
	}

	/// <summary>
	/// Reads the fields from the loaded tag first; the fallback runs only when title, artist, album
	/// or genre is empty, or when both the track number and the year are missing.
	/// </summary>
	private void ApplyId3Tag(string path)
	{
		Id3Tag tag = this.id3Tag;
		if (tag == null)
		{
			return;
		}
		bool isV1 = tag.GetKind() == 1;
		this.ReadTitle(isV1);
		this.ReadArtist(isV1);
		this.ReadAlbum(isV1);
		this.ReadGenre(isV1);
		this.ReadTrackNumber(isV1);
		this.ReadMarks();
		this.ReadYear();
		if (this.title.IsEmpty() || this.artist.IsEmpty() || this.album.IsEmpty() || this.genre.IsEmpty() || (this.trackNumber.IsEmpty() && this.year == -1))
		{
			// Only a v2 tag falls back to the v1 block at the end of the same file.
			if (this.id3Tag.GetKind() == 2 && this.useV1Fallback)
			{
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo.Exists)
				{
					Id3Tag v1Tag = new Id3Tag();
					if (v1Tag.LoadV1Tag(fileInfo.FullName))
					{
						if (this.title.IsEmpty() && !v1Tag.GetFrameText(TagKind.Title).IsEmpty())
						{
							TagValue v1Title = v1Tag.GetFrameText(TagKind.Title);
							this.id3Tag.SetFrameText(TagKind.Title, v1Title);
							this.ReadTitle(true);
						}
						if (this.artist.IsEmpty() && !v1Tag.GetFrameText(TagKind.Artist).IsEmpty())
						{
							TagValue v1Artist = v1Tag.GetFrameText(TagKind.Artist);
							this.id3Tag.SetFrameText(TagKind.Artist, v1Artist);
							this.ReadArtist(true);
						}
						if (this.album.IsEmpty() && !v1Tag.GetFrameText(TagKind.Album).IsEmpty())
						{
							TagValue v1Album = v1Tag.GetFrameText(TagKind.Album);
							this.id3Tag.SetFrameText(TagKind.Album, v1Album);
							this.ReadAlbum(true);
						}
						if (this.genre.IsEmpty() && !v1Tag.GetFrameText(TagKind.Genre).IsEmpty())
						{
							// The first byte of the older genre field is an index into
							// GenreTable.Genres; only indexes up to GenreTable.LastGenreIndex are used.
							ushort genreIndex = v1Tag.GetFrameText(TagKind.Genre).GetBytes()[0];
							// Bytes whose value is above GenreTable.LastGenreIndex leave the genre
							// empty.
							if (genreIndex < GenreTable.LastGenreIndex + 1)
							{
								TagValue v1Genre = v1Tag.GetFrameText(TagKind.Genre);
								this.genre.SetEncoding(v1Genre.GetEncoding());
								this.genre.SetText(GenreTable.Genres[genreIndex]);
							}
						}
						// The track number is copied only when the year is also missing, matching
						// the condition above.
						if (this.trackNumber.IsEmpty() && this.year == -1 && !v1Tag.GetFrameText(TagKind.TrackNumber).IsEmpty())
						{
							TagValue v1TrackNumber = v1Tag.GetFrameText(TagKind.TrackNumber);
							this.id3Tag.SetFrameText(TagKind.TrackNumber, v1TrackNumber);
							this.ReadTrackNumber(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs riffReader to be set by ReadRiffTag or LoadRiffFile first, since it is read without a
	/// null check.
	/// </summary>
	private void ApplyRiffTag()
	{
		RiffReader riff = this.riffReader;
		if (riff.Content != null)
		{
			bool isV1 = riff.Content.GetKind() == 1;
			this.ReadTitle(isV1);
			this.ReadArtist(isV1);
			this.ReadAlbum(isV1);
			this.ReadGenre(isV1);
			this.ReadTrackNumber(isV1);
			this.ReadMarks();
			this.ReadYear();
		}
	}

	private void LoadWorker(object state)
	{
		this.loaded = this.LoadContent(this.loadRoot);
		if (this.LoadCompleted != null)
		{
			this.LoadCompleted(state, new EventArgs());
		}
	}

	/// <summary>
	/// Makes sure a v2 tag exists and then writes every field into it in a fixed order; the marks
	/// are written before unused marks are cleared and padding is added.
	/// </summary>
	private void PrepareId3Tag()
	{
		if (this.id3Tag == null)
		{
			Id3Tag tag = new Id3Tag();
			this.id3Tag = tag;
			// A new tag starts as a v2 tag of version 3 and revision 0, and the source is marked as
			// ID3.
			tag.Initialize(2, 3, 0);
			this.Source = SourceType.Id3;
		}
		// A v1 tag is raised to a v2 tag with InitializeV2Tag(3, 0) before the fields are written.
		if (this.id3Tag.GetKind() == 1)
		{
			this.InitializeV2Tag(3, 0);
		}
		this.WriteTitle();
		this.WriteArtist();
		this.WriteAlbum();
		this.WriteGenre();
		this.WriteTrackNumber();
		this.WriteYear();
		this.WriteMarks();
		this.ClearUnusedMarks();
		this.WriteMarkPadding();
	}

	/// <summary>
	/// Same steps as PrepareId3Tag but on the tag held by riffReader, which must already exist.
	/// </summary>
	private void PrepareRiffTag()
	{
		if (this.riffReader.Content == null)
		{
			this.riffReader.Content = new Id3Tag();
			this.riffReader.Content.Initialize(2, 3, 0);
			this.Source = SourceType.Riff;
		}
		if (this.riffReader.Content.GetKind() == 1)
		{
			this.InitializeV2Tag(3, 0);
		}
		this.WriteTitle();
		this.WriteArtist();
		this.WriteAlbum();
		this.WriteGenre();
		this.WriteTrackNumber();
		this.WriteYear();
		this.WriteMarks();
		this.ClearUnusedMarks();
		this.WriteMarkPadding();
	}

	private void SaveWorker(object state)
	{
		this.saved = this.CheckFileExists(this.saveRoot);
		if (this.SaveCompleted != null)
		{
			this.SaveCompleted(state, new EventArgs());
		}
	}

	public int GetCount()
	{
		return this.offsets.Count;
	}

	public void AddOffset(long offset)
	{
		// The list holds at most 30 offsets; further adds are ignored without error.
		if (this.offsets.Count < 30)
		{
			try
			{
				this.offsets.Add(offset);
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}
	}

	public void InsertOffset(long offset, int position)
	{
		// position must point at an existing entry, so this cannot append at the end; AddOffset
		// does that.
		if (this.offsets.Count < 30 && position < this.offsets.Count && position >= 0)
		{
			try
			{
				this.offsets.Insert(position, offset);
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}
	}

	public void RemoveOffsetAt(int position)
	{
		if (position < this.offsets.Count && position >= 0)
		{
			try
			{
				this.offsets.RemoveAt(position);
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}
	}

	public void ClearOffsets()
	{
		this.offsets.Clear();
	}

	protected virtual void ReleaseResources(bool disposing)
	{
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	public string FileName;

	public string FolderName;

	public string Comment;

	public string Subtitle;

	public ContainerFormat Format;

	public SourceType Source;

	public ushort TrackId;

	public ushort SortOrder;

	public EventHandler LoadCompleted;

	public EventHandler SaveCompleted;

	private TagValue title;

	private TagValue artist;

	private TagValue album;

	private TagValue trackNumber;

	private short year;

	private TagValue auxValue1;

	private TagValue auxValue2;

	private TagValue genre;

	private int index;

	/// <summary>
	/// Readonly so Reset can clear it in place; AddOffset and InsertOffset keep it to at most 30
	/// entries.
	/// </summary>
	private readonly List<long> offsets = new List<long>();

	private uint fourCC;

	private uint attributes;

	private Id3Tag id3Tag;

	private RiffReader riffReader;

	private bool loading;

	private bool writing;

	private string loadRoot;

	private string saveRoot;

	private bool loaded;

	private bool saved;

	private CodecKind codec;

	private LoadMode mode;

	private TrackCache cache;

	/// <summary>
	/// When true, ApplyId3Tag may fill empty fields of a v2 tag from the v1 block of the same file.
	/// </summary>
	private bool useV1Fallback = true;
}

[DefaultMember("Item")]
public class TrackList : List<AudioTrack>, IDisposable
{
	~TrackList()
	{
		this.ReleaseResources(false);
	}

	public TrackList()
	{
		this.codec = CodecKind.None;
	}

	public AudioTrack GetLast()
	{
		AudioTrack result;
		if (this.Count != 0)
		{
			result = this[this.Count - 1];
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// The id is stored in a static field just before Find because the static predicate can take no
	/// extra argument. Returns the first match, or null for an empty list or the id 65535.
	/// </summary>
	public AudioTrack FindByTrackId(ushort trackId)
	{
		AudioTrack result;
		if (this.Count > 0 && trackId != 65535)
		{
			TrackList.searchTrackId = trackId;
			result = base.Find(new Predicate<AudioTrack>(TrackList.MatchesTrackId));
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Both names are compared ignoring case; a null folderName matches no track, while a null or
	/// empty fileName returns null at once.
	/// </summary>
	public AudioTrack FindByFileName(string folderName, string fileName)
	{
		AudioTrack result;
		if (this.Count > 0 && fileName != null && fileName.Length > 0)
		{
			TrackList.searchFolderName = folderName;
			TrackList.searchFileName = fileName;
			result = base.Find(new Predicate<AudioTrack>(TrackList.MatchesFileName));
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// The array grows by one element per track, so it ends with Count paths in list order; an
	/// empty list gives an empty array.
	/// </summary>
	public string[] BuildFullPaths(string root)
	{
		int i = 0;
		string[] paths = new string[0];
		if (0 < this.Count)
		{
			do
			{
				int length = paths.Length;
				Array.Resize<string>(ref paths, length + 1);
				paths[length] = Path.Combine(root, Path.Combine(this[i].FolderName, this[i].FileName));
				i++;
			}
			while (i < this.Count);
		}
		return paths;
	}

	private static bool MatchesTrackId(AudioTrack track)
	{
		return track.TrackId == TrackList.searchTrackId;
	}

	private static bool MatchesFileName(AudioTrack track)
	{
		return track.FolderName.Equals(TrackList.searchFolderName, StringComparison.OrdinalIgnoreCase) && track.FileName.Equals(TrackList.searchFileName, StringComparison.OrdinalIgnoreCase);
	}

	public CodecKind Codec
	{
		get
		{
			return this.codec;
		}
	}

	protected virtual void ReleaseResources(bool disposing)
	{
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Holds the key of the latest FindByTrackId call, read by MatchesTrackId.
	/// </summary>
	private static ushort searchTrackId;

	private CodecKind codec;

	/// <summary>
	/// Hold the keys of the latest FindByFileName call, read by MatchesFileName.
	/// </summary>
	private static string searchFolderName;

	private static string searchFileName;
}

public enum WaitLimits
{
	MaxWait = 59999,
	ShortWait = 6000,
	Default = -1
}

public enum CodecKind
{
	Generic = 99,
	Other = 12,
	Ape = 11,
	Mod = 10,
	Aiff = 9,
	Wav = 8,
	Midi = 7,
	Wma = 6,
	Flac = 5,
	Aac = 4,
	Ogg = 3,
	Mp3 = 2,
	Pcm = 1,
	Raw = 0,
	/// <summary>
	/// Reset and the TrackList constructor start with None.
	/// </summary>
	None = -1
}

/// <summary>
/// Values passed to Id3Tag lookups such as GetFrameEncoding and GetFrameText.
/// </summary>
public enum TagKind
{
	Copyright = 24,
	Composer = 23,
	Conductor = 22,
	Publisher = 21,
	Encoder = 20,
	Software = 19,
	Producer = 18,
	Engineer = 17,
	Keywords = 16,
	Subject = 15,
	Source = 14,
	Location = 13,
	Director = 12,
	Lyrics = 11,
	Comment = 10,
	Rating = 9,
	Language = 8,
	Date = 7,
	Disc = 6,
	TrackNumber = 5,
	Genre = 4,
	Album = 3,
	Artist = 2,
	Title = 1,
	Unknown = 0
}

/// <summary>
/// AudioTrack starts with None, and only the first constructor sets another value.
/// </summary>
public enum LoadMode
{
	Any = 255,
	ReadWrite = 3,
	Write = 2,
	Read = 1,
	None = 0
}
