using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ZenraVo.Tests
{
    public class EditTests : AudioFolder
    {
        static long[] Marks(string path)
        {
            AudioTrack track = new AudioTrack();
            Assert.True(track.LoadFromPath(path), path);
            return Enumerable.Range(0, track.GetCount()).Select(i => track[i]).ToArray();
        }

        // Whether the audio that `path` held (kept in path.orig: a wav's chunks after the RIFF size, an mp3's frames)
        // is in `written` as it was.
        static bool SameAudio(string path, string written)
        {
            byte[] before = File.ReadAllBytes(path + ".orig");
            byte[] after = File.ReadAllBytes(written);
            if (path.EndsWith(".wav"))
            {
                return after.Skip(8).Take(before.Length - 8).SequenceEqual(before.Skip(8));
            }
            return after.Skip(after.Length - before.Length).SequenceEqual(before);
        }

        // A 16-bit stereo wav and an mp3, each with a copy of it as it was.
        IEnumerable<string> Files()
        {
            foreach (string path in new[] { Wave("a.wav", 16, 2, 300, (c, i) => Tone(i)), Copy("stereo.mp3") })
            {
                File.Copy(path, path + ".orig");
                yield return path;
            }
        }

        [Fact]
        public void SaveWritesTheMarksIntoTheOpenFileAndKeepsItsAudio()
        {
            foreach (string path in Files())
            {
                using (Session s = new Session())
                {
                    s.Open(path);
                    // A deleted slot (-1) is left out; the marks are kept in order.
                    Assert.Equal(100, s.Run(() => s.Player.Save(null, new long[] { 250, -1, 100 })));
                    Assert.Equal(new long[] { 100, 250 }, Marks(path));
                    Assert.True(SameAudio(path, path));
                }
            }
        }

        [Fact]
        public void SaveAsWritesACopyWithTheMarksAndLeavesTheOriginal()
        {
            foreach (string path in Files())
            {
                string copy = Path.Combine(Path.GetDirectoryName(path), "copy" + Path.GetExtension(path));
                using (Session s = new Session())
                {
                    s.Open(path);
                    Assert.Equal(100, s.Run(() => s.Player.Save(copy, new long[] { 200 })));
                }
                Assert.Equal(new long[] { 200 }, Marks(copy));
                Assert.True(SameAudio(path, copy));
                Assert.Equal(File.ReadAllBytes(path + ".orig"), File.ReadAllBytes(path));
                Assert.Empty(Directory.GetFiles(dir, "*.part*"));
            }
        }

        [Fact]
        public void CombineLeavesTheFileWithNoMarks()
        {
            foreach (string path in Files())
            {
                AudioTrack track = new AudioTrack();
                Assert.True(track.LoadFromPath(path));
                track.AddOffset(100);
                track.AddOffset(200);
                Assert.True(track.SaveToPath(path));
                using (Session s = new Session())
                {
                    s.Open(path);
                    Assert.Equal(100, s.Run(() => s.Player.Combine()));
                }
                Assert.Empty(Marks(path));
                Assert.True(SameAudio(path, path));
            }
        }

        // The lengths (ms) of the pieces name_1.ext, name_2.ext, ... of a divided file, as the player opens them.
        static long[] PieceLengths(string path, int count)
        {
            return Enumerable.Range(1, count).Select(i =>
            {
                using (Session s = new Session())
                {
                    s.Open(Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_" + i + Path.GetExtension(path)));
                    return s.Player.GetDuration();
                }
            }).ToArray();
        }

        [Fact]
        public void DivideWritesPiecesBesideTheFileWithTheirMarks()
        {
            // An 8-bit mono wav is cut on its sample frames: the pieces hold its samples from cut to cut.
            string wav = Wave("a.wav", 8, 1, 1000, (c, i) => Tone(i));
            string mp3 = Copy("stereo.mp3");
            long[][] marks = { new long[] { 100 }, new long[] { 50, 150 }, new long[0] };
            foreach (string path in new[] { wav, mp3 })
            {
                byte[] original = File.ReadAllBytes(path);
                using (Session s = new Session())
                {
                    s.Open(path);
                    Assert.Equal(100, s.Run(() => s.Player.Divide(new List<long> { 250, 700 }, marks)));
                }
                string stem = Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + "_");
                string ext = Path.GetExtension(path);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(marks[i], Marks(stem + (i + 1) + ext));
                }
                Assert.False(File.Exists(stem + 4 + ext));
                Assert.Equal(original, File.ReadAllBytes(path));
                long[] lengths = PieceLengths(path, 3);
                if (path == wav)
                {
                    Assert.Equal(new long[] { 250, 450, 300 }, lengths);
                    byte[] data = original.Skip(44).ToArray();
                    Assert.Equal(data.Skip(250 * 48).Take(450 * 48), File.ReadAllBytes(stem + 2 + ext).Skip(44).Take(450 * 48));
                }
                else
                {
                    // Cut on frame edges (1152 samples, 26 ms). The pieces add up to the whole within two frames: the
                    // encoder's delay and padding, which the whole file's Info frame lets the decoder drop, stay in them.
                    Assert.InRange(lengths.Sum(), 1000 - 52, 1000 + 52);
                    Assert.InRange(lengths[0], 250 - 26, 250 + 26);
                    Assert.InRange(lengths[1], 450 - 26, 450 + 26);
                }
            }
        }

        [Fact]
        public void AWriteThatFailsOrIsInterruptedReportsItAndLeavesNoFileBehind()
        {
            string path = Copy("stereo.mp3");
            byte[] original = File.ReadAllBytes(path);
            // A copy into a folder that isn't there, and a folder where the second piece would go.
            string nowhere = Path.Combine(dir, "gone", "copy.mp3");
            Directory.CreateDirectory(Path.Combine(dir, "stereo_2.mp3"));
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                s.Open(path);
                long[][] marks = { new long[] { 10 }, new long[] { 20 } };
                Assert.Equal(-2, s.Run(() => p.Save(nowhere, new long[] { 10 })));
                Assert.Equal(-4, s.Run(() => p.Divide(new List<long> { 500 }, marks)));
                // Another program has moved the file away meanwhile.
                File.Move(path, path + ".away");
                Assert.Equal(-1, s.Run(() => p.Save(null, new long[] { 10 })));
                Assert.Equal(-3, s.Run(() => p.Combine()));
                File.Move(path + ".away", path);
                // The window's cancel during the progress.
                s.Progress = percent => { p.InterruptSave(true); p.InterruptDivide(true); };
                Assert.Equal(0, s.Run(() => p.Save(null, new long[] { 10 })));
                Assert.Equal(0, s.Run(() => p.Save(Path.Combine(dir, "other.mp3"), new long[] { 10 })));
                Directory.Delete(Path.Combine(dir, "stereo_2.mp3"));
                Assert.Equal(0, s.Run(() => p.Divide(new List<long> { 500 }, marks)));
            }
            Assert.Equal(original, File.ReadAllBytes(path));
            Assert.Equal(new[] { "stereo.mp3" }, Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
