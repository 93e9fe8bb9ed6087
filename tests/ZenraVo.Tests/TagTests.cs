/*
 * Round-trips ID3v2.3 tags through AudioTrack. The tags sit in front of the audio in mp3 files and
 * inside an "ID32" chunk in RIFF/WAVE files. The static helpers build every byte by hand: Frame
 * makes a text frame, Tag puts a header on frames, Chunk and Riff lay out RIFF chunks, and Cat
 * joins them. Each test writes its files into its own temporary folder through Write and reads
 * them back through Load. It then compares the title, the year and the marks that Marks collects
 * through the indexer. SetMarks replaces the marks before a save.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ZenraVo.Tests
{
    public class TagTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder, and
        /// Dispose deletes that folder with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // An MPEG frame header and a few bytes: the audio of an "mp3" for tag purposes.
        static readonly byte[] Audio = { 0xFF, 0xFB, 0x90, 0x64, 1, 2, 3, 4, 5 };

        /// <summary>
        /// This fmt body is only ever compared byte for byte after a save, never read for meaning.
        /// </summary>
        static readonly byte[] Fmt = Chunk("fmt ", new byte[] { 1, 0, 1, 0, 0x44, 0xAC, 0, 0, 0x88, 0x58, 1, 0, 2, 0, 16, 0 });

        static readonly byte[] Data = Chunk("data", new byte[] { 1, 2, 3, 4, 5, 6 });

        public TagTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static byte[] Cat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        // A v2.3 frame of text in encoding 0.
        static byte[] Frame(string id, string text)
        {
            // The size counts the text plus the encoding byte, which is the last of the seven
            // header bytes after the id: four size bytes, most significant first, then two flag
            // bytes, then the encoding. "Song" gives a size of 5, written as 00 00 00 05.
            int size = text.Length + 1;
            return Cat(Ascii(id), new byte[] { 0, (byte)(size >> 16), (byte)(size >> 8), (byte)size, 0, 0, 0 }, Ascii(text));
        }

        static byte[] Tag(params byte[][] frames)
        {
            int size = frames.Sum(f => f.Length);
            // The four size bytes are 0, 0, size>>7 and size&127, which is the seven-bits-per-byte
            // form for tags under 16384 bytes. A 300-byte body gives 2 and 44, since 2*128+44 is
            // 300.
            return Cat(Ascii("ID3"), new byte[] { 3, 0, 0, 0, 0, (byte)(size >> 7), (byte)(size & 127) }, Cat(frames));
        }

        static byte[] Chunk(string id, byte[] body)
        {
            // BitConverter writes the length in the host's byte order, which is the little-endian
            // order RIFF uses on little-endian hosts.
            return Cat(Ascii(id), BitConverter.GetBytes(body.Length), body);
        }

        static byte[] Riff(params byte[][] chunks)
        {
            byte[] body = Cat(Ascii("WAVE"), Cat(chunks));
            // The RIFF size covers "WAVE" and the chunks but not the first 8 bytes; the save tests
            // check it against bytes.Length - 8.
            return Cat(Ascii("RIFF"), BitConverter.GetBytes(body.Length), body);
        }

        /// <summary>
        /// The two TXXX values are split from their MARK descriptions by a zero. The second value
        /// also ends in a zero, so marks of 1500 and 42000 must come from both forms.
        /// </summary>
        static readonly byte[] SongTag = Tag(Frame("TIT2", "Song"), Frame("TYER", "2004"),
            Frame("TXXX", "MARK0000\0" + "1500"), Frame("TXXX", "MARK0001\0" + "42000\0"));

        string Write(string name, byte[] bytes)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        static AudioTrack Load(string path)
        {
            AudioTrack track = new AudioTrack();
            // The path is the assert message, so a failure names the file that would not load.
            Assert.True(track.LoadFromPath(path), path);
            return track;
        }

        static long[] Marks(AudioTrack track)
        {
            return Enumerable.Range(0, track.GetCount()).Select(i => track[i]).ToArray();
        }

        static void SetMarks(AudioTrack track, params long[] marks)
        {
            // The marks are cleared first, so they replace those of the last load instead of
            // adding to them.
            track.ClearOffsets();
            foreach (long mark in marks)
            {
                track.AddOffset(mark);
            }
        }

        static bool EndsWith(byte[] bytes, byte[] end)
        {
            // Only the last end.Length bytes are compared; this shows the audio still closes the
            // file once a tag is put in front of it.
            return bytes.Skip(bytes.Length - end.Length).SequenceEqual(end);
        }

        [Fact]
        public void TitleYearAndMarksAreReadFromAnMp3TagAndAWavChunk()
        {
            // The same tag bytes go in front of the mp3 audio and after the fmt and data chunks of
            // the wav, so both readers must give the same title, year and marks.
            foreach (string path in new[] { Write("a.mp3", Cat(SongTag, Audio)), Write("a.wav", Riff(Fmt, Data, Chunk("ID32", SongTag))) })
            {
                AudioTrack track = Load(path);
                Assert.Equal("Song", AudioTrack.ReadString(track.Title));
                Assert.Equal(2004, track.Year);
                Assert.Equal(new long[] { 1500, 42000 }, Marks(track));
            }

            // A track made from the path of a file in a folder finds it by the root, folder and file names.
            string sub = Path.Combine(dir, "sub");
            Directory.CreateDirectory(sub);
            string inSub = Path.Combine(sub, "a.mp3");
            File.WriteAllBytes(inSub, Cat(SongTag, Audio));
            // Building a track from a path loads the file as well, which the marks show.
            Assert.Equal(new long[] { 1500, 42000 }, Marks(new AudioTrack(inSub)));
            string folder = null;
            string file = null;
            string root = AudioTrack.ToShortPath(inSub, ref folder, ref file);
            Assert.Equal(inSub, Path.Combine(root, folder, file));
            // Zero-terminated text: each run between zeros, the last one with no zero after it too.
            Assert.Equal("abcd", AudioTrack.ReadZeroTerminated(AudioTrack.CreateTag("\0ab\0\0cd")));
        }

        [Fact]
        public void SavedMarksAndFieldsReadBackAndTheAudioIsUnchanged()
        {
            // This tagged track supplies the title, year and marks that are saved onto a bare mp3
            // and onto a wav with no tag chunk.
            AudioTrack track = Load(Write("a.mp3", Cat(SongTag, Audio)));
            foreach (string path in new[] { Write("b.mp3", Audio), Write("b.wav", Riff(Fmt, Data)) })
            {
                // 123456789 checks that an offset far above the others survives the round trip.
                SetMarks(track, 0, 61000, 123456789);
                Assert.True(track.SaveToPath(path));
                byte[] bytes = File.ReadAllBytes(path);
                if (path.EndsWith(".wav"))
                {
                    // The 12 bytes skipped are "RIFF", its size and "WAVE"; the fmt and data
                    // chunks must follow them unchanged.
                    Assert.Equal(Cat(Fmt, Data), bytes.Skip(12).Take(Fmt.Length + Data.Length));
                    Assert.Equal(bytes.Length - 8, BitConverter.ToInt32(bytes, 4));
                }
                else
                {
                    // For the mp3, the tag comes first and the audio bytes stay at the end.
                    Assert.Equal(Ascii("ID3"), bytes.Take(3));
                    Assert.True(EndsWith(bytes, Audio));
                }
                AudioTrack saved = Load(path);
                Assert.Equal(new long[] { 0, 61000, 123456789 }, Marks(saved));
                Assert.Equal("Song", AudioTrack.ReadString(saved.Title));
                Assert.Equal(2004, saved.Year);

                // Saving again replaces the tag: a dropped mark is gone, and the padding keeps the size.
                track.RemoveOffsetAt(1);
                Assert.True(track.SaveToPath(path));
                Assert.Equal(new long[] { 0, 123456789 }, Marks(Load(path)));
                Assert.Equal(bytes.Length, new FileInfo(path).Length);
            }
        }

        [Fact]
        public void FilesWithNoWholeV2TagReadWhatTheyHoldAndGetATagOnSave()
        {
            // No tag: a track that read a tagged file before keeps none of its fields or marks.
            AudioTrack track = Load(Write("a.mp3", Cat(SongTag, Audio)));
            // This file has no tag, and it is loaded into the track that just read SongTag.
            string plain = Write("plain.mp3", Audio);
            Assert.True(track.LoadFromPath(plain));
            Assert.Equal("", AudioTrack.ReadString(track.Title));
            // -1 is the year of a file that gives none.
            Assert.Equal(-1, track.Year);
            Assert.Equal(0, track.GetCount());
            track.AddOffset(700);
            // The save gives the plain file a tag that holds the mark.
            Assert.True(track.SaveToPath(plain));
            Assert.Equal(new long[] { 700 }, Marks(Load(plain)));

            // v1 only: the fields come from the block at the end, which a save keeps as it is.
            byte[] v1 = Cat(Ascii("TAG"), Ascii("Old".PadRight(30, '\0')), new byte[60], Ascii("1999"), new byte[30], new byte[] { 17 });
            // The 128-byte v1 block after the audio is "TAG", a 30-byte zero-padded title, 60 zero
            // bytes, a four-digit year, 30 more zero bytes and one final byte.
            string old = Write("old.mp3", Cat(Audio, v1));
            track = Load(old);
            Assert.Equal("Old", AudioTrack.ReadString(track.Title));
            Assert.Equal(1999, track.Year);
            track.AddOffset(900);
            Assert.True(track.SaveToPath(old));
            // The save puts the v2 tag in front, and the audio and v1 block stay as the file's
            // end.
            Assert.True(EndsWith(File.ReadAllBytes(old), Cat(Audio, v1)));
            AudioTrack saved = Load(old);
            Assert.Equal(new long[] { 900 }, Marks(saved));
            // A length of 3 shows that the zero padding of the 30-byte title field is not kept.
            Assert.Equal(3, saved.Title.GetLength());

            // A chunk cut short reads as no tag, and a save puts one whole chunk in its place.
            byte[] wav = Riff(Fmt, Data, Chunk("ID32", SongTag));
            // Cutting 6 bytes leaves the ID32 chunk shorter than its size field says.
            string cut = Write("cut.wav", wav.Take(wav.Length - 6).ToArray());
            track = Load(cut);
            Assert.Equal(0, track.GetCount());
            track.AddOffset(5);
            Assert.True(track.SaveToPath(cut));
            byte[] bytes = File.ReadAllBytes(cut);
            Assert.Equal(new long[] { 5 }, Marks(Load(cut)));
            Assert.Equal(bytes.Length - 8, BitConverter.ToInt32(bytes, 4));
            // The new chunk starts where the cut one did: 12 + 24 (fmt chunk) + 14 (data chunk) =
            // 50. ASCII decoding keeps one character per byte, so the index is a byte offset.
            Assert.Equal(12 + Fmt.Length + Data.Length, Encoding.ASCII.GetString(bytes).IndexOf("ID32"));
        }

        [Fact]
        public void MarksStopAtThirtyAndFailuresLeaveTheFilesAlone()
        {
            AudioTrack track = new AudioTrack();
            // 31 marks are added, at 0, 1000 and so on up to 30000, and only the first 30 are
            // kept.
            SetMarks(track, Enumerable.Range(0, 31).Select(i => i * 1000L).ToArray());
            Assert.Equal(30, track.GetCount());
            string path = Write("a.mp3", Audio);
            Assert.True(track.SaveToPath(path));
            Assert.Equal(Enumerable.Range(0, 30).Select(i => i * 1000L), Marks(Load(path)));

            string text = Write("a.txt", Ascii("not audio"));
            // A text file fails both to load and to save, and its content is untouched.
            Assert.False(track.LoadFromPath(text));
            Assert.False(track.SaveToPath(text));
            Assert.Equal("not audio", File.ReadAllText(text));
            string missing = Path.Combine(dir, "missing.mp3");
            Assert.False(track.LoadFromPath(missing));
            Assert.False(track.SaveToPath(missing));
            // Failing on the missing path created no file, so only the two files written by this
            // test remain.
            Assert.Equal(new[] { "a.mp3", "a.txt" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
