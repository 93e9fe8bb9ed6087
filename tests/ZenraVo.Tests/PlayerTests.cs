/*
 * Tests drive AudioPlayer the way the main window does. Session registers callbacks that keep
 * cloned waveform layers and record each finishing percent; its Open and Run block until the
 * player's background work is done. AudioFolder gives each test class a temp folder: it writes PCM
 * WAV files sample by sample, copies sample mp3s from a data folder, or writes raw bytes, and
 * deletes the folder on dispose. The tests check format reporting, real-time playback,
 * frame-aligned seeks, decibel volume steps, refusal of damaged files, transport status, where
 * waveforms show each channel, and how stored marks convert to milliseconds. Timing checks rely on
 * wall-clock sleeps, with ranges for tolerance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ZenraVo.Tests
{
    // The player as the window drives it: its callbacks keep what they are handed.
    sealed class Session : IDisposable
    {
        public readonly AudioPlayer Player = new AudioPlayer(0);
        // The L, R and mixed layers of the whole file's finished waveform, and the L and R of the last range drawn.
        public Bitmap[] Whole;
        /// <summary>
        /// Both arrays are replaced, not filled, each time a callback fires, so a reference read
        /// earlier keeps the older layers.
        /// </summary>
        public Bitmap[] Range;
        // Runs on each progress that is not a finish (where the window's dialog may cancel).
        public Action<int> Progress = percent => { };
        /// <summary>
        /// Percents reported by finishing progress callbacks, in order; guarded by a lock because,
        /// with no synchronization context, the callbacks run on the player's own threads.
        /// </summary>
        readonly List<int> finishes = new List<int>();

        public Session()
        {
            // Whole is kept only from the finished whole-file render, so it is not replaced by a
            // half-drawn one; Range is kept on every call.
            Player.SetCallbacks(new Action<ChartRenderer, bool>((gen, done) => { if (done) Whole = Layers(gen); }),
                new Action<ChartRenderer, bool>((gen, done) => Range = Layers(gen)),
                new Action<int, bool>((percent, done) =>
                {
                    if (!done)
                    {
                        Progress(percent);
                        return;
                    }
                    lock (finishes)
                    {
                        finishes.Add(percent);
                    }
                }));
        }

        static Bitmap[] Layers(ChartRenderer gen)
        {
            // Clones keep the stored copies independent of the renderer's bitmaps; a missing
            // layer, such as R for a mono file, stays null, which the waveform tests assert.
            return new[] { LevelFlags.Bit0, LevelFlags.Bit1, LevelFlags.Bit2 }.Select(l => (Bitmap)gen.GetLayerBitmap(l)?.Clone()).ToArray();
        }

        // Opens the file as the window does and waits for its load to finish. The player keeps the opening thread's
        // synchronization context to run the callbacks in; with none (not xunit's own) they run in order on its threads.
        public void Open(string path)
        {
            // Clearing the context only around the Open call makes the player capture none; the
            // finally restores xunit's context even when the assertion fails.
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // A finished load is expected to report 100 percent.
                Assert.Equal(100, Run(() => Player.Open(path, 200, 40)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        // Starts a load or an edit and returns the percent its finish reports, once the player is idle.
        public int Run(Func<bool> start)
        {
            // The count taken before start() marks where this run's finish will land, so an
            // earlier finish is never mistaken for it.
            int count;
            lock (finishes)
            {
                count = finishes.Count;
            }
            Assert.True(start());
            // Waits, up to 5 s each, first for a new finish and then for the player to go idle, so
            // the next call never meets a busy player.
            Assert.True(AudioFolder.WaitFor(() => { lock (finishes) { return finishes.Count > count; } }) && AudioFolder.WaitFor(() => !Player.IsBusy()));
            lock (finishes)
            {
                return finishes[count];
            }
        }

        public void Dispose()
        {
            Player.Dispose();
        }
    }

    // A temp folder for the audio files that a test makes or copies.
    public abstract class AudioFolder : IDisposable
    {
        public const int Rate = 48000;
        /// <summary>
        /// A random name under the temp path gives each test class instance its own folder, so
        /// parallel classes do not clash over file names.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected AudioFolder()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive delete removes every file the test wrote along with the folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Polls every 5 ms; a condition already true returns at once, and false comes back only
        /// once more than the timeout has passed without it.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(5);
            }
            return true;
        }

        // A 440 Hz tone at half of full scale.
        public static double Tone(int frame)
        {
            // At 48 kHz a 440 Hz period is about 109 frames; an amplitude of 0.5 is what Loud's
            // top-quarter test is tuned to.
            return 0.5 * Math.Sin(2 * Math.PI * 440 * frame / Rate);
        }

        // A PCM wave at 48 kHz of `bits` (8 or 16) and `milliseconds`; signal(channel, frame) gives each sample in -1..1.
        protected string Wave(string name, int bits, int channels, int milliseconds, Func<int, int, double> signal)
        {
            string path = Path.Combine(dir, name);
            // Frames are 48 a millisecond, so 500 ms is 24000 frames; align is bytes a frame, 4
            // for 16-bit stereo and 1 for 8-bit mono.
            int frames = Rate / 1000 * milliseconds;
            int align = channels * bits / 8;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size is the 36 header bytes after this field plus the data; the whole
                // header is 44 bytes.
                w.Write(36 + frames * align);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                // A 16-byte fmt chunk with format 1 (PCM); the bits-per-sample field ends up at
                // byte offset 34, which the damaged-file test overwrites.
                w.Write((short)1);
                w.Write((short)channels);
                w.Write(Rate);
                // The byte rate is 48000 × 4 = 192000 for 16-bit stereo, which is the 1536 kbps
                // the format test expects.
                w.Write(Rate * align);
                w.Write((short)align);
                w.Write((short)bits);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(frames * align);
                for (int i = 0; i < frames; i++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        double v = signal(c, i);
                        if (bits == 8)
                        {
                            // 8-bit PCM is unsigned around 128: -1 maps to 1, 0 to 128 and 1 to
                            // 255.
                            w.Write((byte)Math.Round(128 + v * 127));
                        }
                        else
                        {
                            // 16-bit samples are signed within ±32767, so a 0.5 tone peaks near
                            // 16384.
                            w.Write((short)Math.Round(v * 32767));
                        }
                    }
                }
            }
            return path;
        }

        // A copy of a test mp3 in the temp folder.
        protected string Copy(string name)
        {
            string path = Path.Combine(dir, name);
            // The "data" folder is resolved against the current directory, where the test's sample
            // mp3s are expected.
            File.Copy(Path.Combine("data", name), path);
            return path;
        }

        protected string Write(string name, byte[] bytes)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }

    public class PlayerTests : AudioFolder
    {
        // Whether columns from..to-1 of a layer have a pixel in the top quarter: a level of at least a half.
        static bool Loud(Bitmap layer, int from, int to)
        {
            // Columns run from `from` up to, but not including, `to`; rows 0 to Height / 4
            // inclusive are scanned, and a non-transparent pixel in any of them counts.
            for (int x = from; x < to; x++)
            {
                for (int y = 0; y <= layer.Height / 4; y++)
                {
                    if (layer.GetPixel(x, y).A != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void AWavAndAnMp3OpenWithTheirFormatAndPlayInRealTimeToTheEnd()
        {
            string wav = Wave("a.wav", 16, 2, 500, (c, i) => Tone(i));
            // A bitrate of -1 marks the VBR file, whose average bitrate is not checked; only the
            // wav and the stereo mp3 are played.
            var files = new[] {
                new { Path = wav, Channels = 2, Rate = 48000, Bitrate = 1536, Length = 500, Vbr = false, Play = true },
                new { Path = "data/stereo.mp3", Channels = 2, Rate = 44100, Bitrate = 128, Length = 1000, Vbr = false, Play = true },
                new { Path = "data/mono.mp3", Channels = 1, Rate = 44100, Bitrate = 64, Length = 1000, Vbr = false, Play = false },
                new { Path = "data/vbr.mp3", Channels = 2, Rate = 44100, Bitrate = -1, Length = 1000, Vbr = true, Play = false } };
            foreach (var file in files)
            {
                using (Session s = new Session())
                {
                    AudioPlayer p = s.Player;
                    s.Open(file.Path);
                    Assert.Equal(file.Channels, p.GetChannels());
                    Assert.Equal((uint)file.Rate, p.GetSampleRateValue());
                    Assert.Equal(16, p.GetBitsPerSampleValue());
                    if (file.Bitrate > 0)
                    {
                        Assert.Equal((uint)file.Bitrate, p.GetAverageBitrate());
                    }
                    Assert.Equal(file.Length, p.GetDuration());
                    Assert.Equal(file.Vbr, p.IsVBR());
                    if (!file.Play)
                    {
                        continue;
                    }
                    // The last 400 ms, played 200 ms, paused, then played to the end.
                    long start = file.Length - 400;
                    // Starts 400 ms before the end: at 100 ms for the 500 ms wav and 600 ms for
                    // the 1000 ms mp3.
                    Assert.True(p.Seek(start));
                    Stopwatch playing = Stopwatch.StartNew();
                    Assert.True(p.Play());
                    Thread.Sleep(200);
                    // After a 200 ms sleep, the position is allowed 100..300 ms of progress to
                    // absorb scheduling and buffering.
                    Assert.InRange(p.GetCurrentTime() - start, 100, 300);
                    Assert.True(p.Pause());
                    playing.Stop();
                    long held = p.GetCurrentTime();
                    Thread.Sleep(100);
                    // While paused the reported time must not move at all.
                    Assert.Equal(held, p.GetCurrentTime());
                    playing.Start();
                    Assert.True(p.Play());
                    Assert.True(WaitFor(() => p.GetStatus() == PlayerStatus.END));
                    // The stopwatch runs only while playing, so it measures about the 400 ms of
                    // audio left; 350..900 ms checks that playback was real-time.
                    Assert.InRange(playing.ElapsedMilliseconds, 350, 900);
                    Assert.Equal(file.Length, p.GetCurrentTime());
                }
            }
        }

        [Fact]
        public void AnMp3SeekLandsOnAFrameEdge()
        {
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                s.Open("data/stereo.mp3");
                // 100 ms is 4410 samples: nearer to 4 frames of 1152 (4608, 104 ms) than to 3; 10 ms rounds down to 0.
                Assert.Equal(104, p.RoundToFrame(100));
                Assert.Equal(0, p.RoundToFrame(10));
                // A time past the 1000 ms file rounds to the file's end.
                Assert.Equal(1000, p.RoundToFrame(5000));
                long edge = p.RoundToFrame(100);
                Assert.True(p.Seek(edge));
                Assert.Equal(edge, p.GetCurrentTime());
                // PositionToBlock turns the sample position back into milliseconds, which has to
                // give the same frame edge.
                Assert.Equal(edge, p.PositionToBlock(p.GetPosition()));
                // Within 44 samples (1 ms at 44.1 kHz) of the 4608 boundary.
                Assert.InRange(p.GetPosition(), 4608 - 44, 4608 + 44);
            }
        }

        [Fact]
        public void VolumeStepsAreDecibelsAndSetTheLevelPlayed()
        {
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                // 46 steps: silence, -60..-45 dB by 5, -40..0 dB by 1; a gain is 10^(dB/20).
                p.SetVolumeStep(25);
                // Step 25 is 25 − 5 = 20 steps above -40 dB, -20 dB, and 10^(-20/20) = 0.1; step 1
                // is -60 dB, 0.001.
                Assert.Equal(0.1, p.GetVolume(), 6);
                Assert.Equal(25, p.GetVolumeStep());
                p.SetVolumeStep(1);
                Assert.Equal(0.001, p.GetVolume(), 6);
                Assert.Equal(1, p.GetVolumeStep());
                p.SetVolumeStep(99);
                Assert.Equal(1.0, p.GetVolume(), 6);
                // Step 99 is clamped to 45, 0 dB, gain 1.
                Assert.Equal(45, p.GetVolumeStep());
                p.SetVolume((float)Math.Pow(10, -20.4 / 20));
                // A gain is mapped back to its nearest step: -20.4 dB is nearer to step 25's -20
                // dB, and -20.6 dB is nearer to step 24's -21 dB.
                Assert.Equal(25, p.GetVolumeStep());
                p.SetVolume((float)Math.Pow(10, -20.6 / 20));
                Assert.Equal(24, p.GetVolumeStep());
                // A fraction of the bar picks the nearest step: 0.5 of 45 steps is step 23, -22 dB.
                p.SetVolumeFraction(0.5f);
                // 0.5 × 45 = 22.5 rounds up to step 23, which is -40 + 18 = -22 dB.
                Assert.Equal(23, p.GetVolumeStep());
                Assert.Equal(Math.Pow(10, -22 / 20.0), p.GetVolume(), 6);
                p.SetVolumeFraction(2f);
                // A fraction of 2 is clamped to the top step, and a step of -3 to step 0, which is
                // silence with gain 0.
                Assert.Equal(45, p.GetVolumeStep());
                p.SetVolumeStep(-3);
                Assert.Equal(0f, p.GetVolume());
                Assert.Equal(0, p.GetVolumeStep());

                // The gain set before a file opens is what it plays at: silence, then the tone (on L only) once raised.
                s.Open(Wave("a.wav", 16, 2, 1000, (c, i) => c == 0 ? Tone(i) : 0));
                // One pixel of channel 0's peak meter, taken before playing; silence at step 0
                // must leave it unchanged while the tone plays.
                int idle = p.GetPeakLevelBitmap(0).GetPixel(4, 150).ToArgb();
                Assert.True(p.Play());
                Thread.Sleep(150);
                Assert.Equal(idle, p.GetPeakLevelBitmap(0).GetPixel(4, 150).ToArgb());
                p.SetVolumeStep(45);
                Thread.Sleep(250);
                // Raising the gain mid-play changes L's meter within 250 ms, while R, fed only
                // zeros, keeps its idle pixel.
                Assert.NotEqual(idle, p.GetPeakLevelBitmap(0).GetPixel(4, 150).ToArgb());
                Assert.Equal(idle, p.GetPeakLevelBitmap(1).GetPixel(4, 150).ToArgb());
                p.Stop();
            }
        }

        [Fact]
        public void ADamagedFileIsRefusedAndNoFileStaysOpen()
        {
            string good = Wave("good.wav", 16, 1, 100, (c, i) => 0);
            byte[] wave = File.ReadAllBytes(good);
            byte[] bits24 = (byte[])wave.Clone();
            // Offset 34 is the bits-per-sample field that Wave writes, so this copy claims 24-bit
            // samples.
            bits24[34] = 24;
            // Damage covered: a path that does not exist, an mp3 cut to 300 bytes, plain text, a
            // wav header without its data chunk (36 bytes), and a 24-bit header.
            string[] damaged = {
                Path.Combine(dir, "missing.wav"),
                Write("cut.mp3", File.ReadAllBytes("data/stereo.mp3").Take(300).ToArray()),
                Write("text.mp3", Encoding.ASCII.GetBytes("not audio at all, only text")),
                Write("nodata.wav", wave.Take(36).ToArray()),
                Write("24bit.wav", bits24) };
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                foreach (string path in damaged)
                {
                    // A good file is opened before each damaged one, so a refusal must also leave
                    // the previous file closed: no status, zero duration, no play, not busy.
                    s.Open(good);
                    Assert.False(p.Open(path, 200, 40), path);
                    Assert.Equal(PlayerStatus.NONE, p.GetStatus());
                    Assert.Equal(0, p.GetDuration());
                    Assert.False(p.Play());
                    Assert.False(p.IsBusy());
                }
            }
        }

        static void Status(AudioPlayer p, PlayerStatus status, FileStatus file)
        {
            Assert.Equal(status, p.GetStatus());
            Assert.Equal(file, p.GetFileStatus());
        }

        [Fact]
        public void TheTransportOfAWavMovesThePositionAndReportsItsStatus()
        {
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                s.Open(Wave("a.wav", 16, 2, 600, (c, i) => Tone(i)));
                // A freshly loaded file is stopped; a pause shows up as READY in the player status
                // but PAUSED in the file status.
                Status(p, PlayerStatus.STOP, FileStatus.STOPPED);
                Assert.True(p.Play());
                Status(p, PlayerStatus.PLAYING, FileStatus.PLAYING);
                Assert.True(WaitFor(() => p.GetCurrentTime() > 0));
                Assert.True(p.Pause());
                Status(p, PlayerStatus.READY, FileStatus.PAUSED);
                long paused = p.GetCurrentTime();
                // A jump or a seek while paused stays paused; while playing, playing goes on from there.
                Assert.True(p.Jump(200));
                // A 200 ms jump while paused moves the time exactly, without resuming.
                Assert.Equal(PlayerStatus.READY, p.GetStatus());
                Assert.NotEqual(FileStatus.PLAYING, p.GetFileStatus());
                Assert.Equal(paused + 200, p.GetCurrentTime());
                Assert.True(p.Seek(50));
                Assert.Equal(PlayerStatus.READY, p.GetStatus());
                Assert.Equal(50, p.GetCurrentTime());
                Assert.True(p.Play());
                Assert.True(p.Seek(300));
                Status(p, PlayerStatus.PLAYING, FileStatus.PLAYING);
                // While playing, the position after the seek is allowed up to 100 ms of progress
                // past 300.
                Assert.InRange(p.GetCurrentTime(), 300, 400);
                Assert.True(p.Jump(-200));
                Status(p, PlayerStatus.PLAYING, FileStatus.PLAYING);
                Assert.InRange(p.GetCurrentTime(), 100, 250);
                Assert.True(p.Stop());
                Status(p, PlayerStatus.STOP, FileStatus.STOPPED);
                // A stop returns the time to 0.
                Assert.Equal(0, p.GetCurrentTime());
                // Forward and Rewind hold the output and move 500 ms a step, up to either end.
                Assert.True(p.Forward());
                // Forward reports PAUSE while the file status stays PLAYING; it then reaches the
                // 600 ms end, and Rewind reaches 0.
                Status(p, PlayerStatus.PAUSE, FileStatus.PLAYING);
                Assert.True(WaitFor(() => p.GetCurrentTime() == 600));
                Assert.True(p.Rewind());
                Assert.True(WaitFor(() => p.GetCurrentTime() == 0));
                Assert.True(p.Pause());
                Status(p, PlayerStatus.READY, FileStatus.PAUSED);
                Assert.Equal(0, p.GetCurrentTime());
                // A resync keeps the position, on a frame edge; a stop ends the output threads that a pause suspended.
                Assert.True(p.Seek(300));
                // After a resync the time is the frame-rounded 300, not exactly 300.
                Assert.True(p.TryResync());
                Assert.Equal(p.RoundToFrame(300), p.GetCurrentTime());
                Assert.True(p.Play());
                Assert.True(p.PausePlayback() && p.PausePrefetch());
                // The stop runs on another task and gets 5 s, so a stop that hangs on the
                // suspended threads fails the test instead of blocking it.
                Assert.True(Task.Run(() => p.Stop()).Wait(5000), "the stop did not return");
            }
        }

        [Fact]
        public void WaveformsShowTheSignalWhereItIsOnItsChannels()
        {
            using (Session s = new Session())
            {
                // Stereo: the tone on L in the first half, on R in the second.
                s.Open(Wave("stereo.wav", 16, 2, 1000, (c, i) => (c == 0) == (i < Rate / 2) ? Tone(i) : 0));
                // Whole is filled by the finished callback during Open; with columns 10..90 and
                // 110..190 the border at column 100 is avoided.
                Bitmap[] whole = s.Whole;
                Assert.True(Loud(whole[0], 10, 90) && !Loud(whole[0], 110, 190));
                Assert.True(!Loud(whole[1], 10, 90) && Loud(whole[1], 110, 190));
                Assert.True(Loud(whole[2], 10, 90) && Loud(whole[2], 110, 190));
                // A range of at least a millisecond a pixel, and a shorter one (read from the file), both across the middle.
                foreach (long from in new long[] { 300, 425 })
                {
                    // from and 1000 − from put 500 ms, where the tone changes channel, in the
                    // middle of each range: 300..700 and 425..575.
                    Assert.True(s.Player.DrawWaveRange(from, 1000 - from));
                    Assert.True(Loud(s.Range[0], 10, 90) && !Loud(s.Range[0], 110, 190));
                    Assert.True(!Loud(s.Range[1], 10, 90) && Loud(s.Range[1], 110, 190));
                }

                // Mono, 8 bits: the tone in the second half; no R layer.
                s.Open(Wave("mono.wav", 8, 1, 1000, (c, i) => i < Rate / 2 ? 0 : Tone(i)));
                whole = s.Whole;
                // A mono file has no R layer in either the whole-file or the range waveform; the
                // mixed layer follows the single channel.
                Assert.Null(whole[1]);
                Assert.True(!Loud(whole[0], 10, 90) && Loud(whole[0], 110, 190));
                Assert.True(!Loud(whole[2], 10, 90) && Loud(whole[2], 110, 190));
                Assert.True(s.Player.DrawWaveRange(425, 575));
                Assert.Null(s.Range[1]);
                Assert.True(!Loud(s.Range[0], 10, 90) && Loud(s.Range[0], 110, 190));
            }
        }

        [Fact]
        public void MarksInAFileBecomeMillisecondsAsTheWindowLoadsThem()
        {
            string wav = Wave("a.wav", 16, 1, 500, (c, i) => 0);
            foreach (string path in new[] { wav, Copy("stereo.mp3") })
            {
                AudioTrack track = new AudioTrack();
                Assert.True(track.LoadFromPath(path));
                track.AddOffset(250);
                track.AddOffset(1234);
                track.AddOffset(99999);
                // Three offsets are written: one inside the file, one past the 500 ms wav's end
                // but inside the 1000 ms mp3, and one past both.
                Assert.True(track.SaveToPath(path));
                using (Session s = new Session())
                {
                    AudioPlayer p = s.Player;
                    s.Open(path);
                    // The wav is expected to report VDRTIME and the mp3 DMPTIME; the chosen mode
                    // decides which time base the conversion below uses.
                    Assert.Equal(path == wav ? DDJPlayer.QUABETROTimeMode.VDRTIME : DDJPlayer.QUABETROTimeMode.DMPTIME, p.GetMarkPointTimeMode());
                    AudioTrack marks = new AudioTrack();
                    Assert.True(marks.LoadFromPath(path));
                    // As Form1.Helpers.cs LoadMarkPoint: the mark's seconds by the time base, over the block length, clamped to the blocks.
                    long[] loaded = Enumerable.Range(0, marks.GetCount()).Select(i =>
                    {
                        double time = p.GetMarkPointTimeMode() == DDJPlayer.QUABETROTimeMode.VDRTIME ? p.GetStartTime() : p.GetQuabetroTime();
                        // The +0.5 rounds to the nearest block, and the Min holds marks past the
                        // end at the block count, which the assertion expects to equal the
                        // duration.
                        long block = (long)(time * (marks[i] / 1000.0) * 1000 / p.GetWaveDuration() + 0.5);
                        return Math.Min(block, p.GetWaveBlockCount());
                    }).ToArray();
                    long end = p.GetDuration();
                    // For the 500 ms wav this gives 250, 500, 500; for the 1000 ms mp3, 250, 1000,
                    // 1000.
                    Assert.Equal(new long[] { 250, Math.Min(1234, end), end }, loaded);
                }
            }
        }

        [Fact]
        public void AJumpPastEitherEndIsRefused()
        {
            using (Session s = new Session())
            {
                AudioPlayer p = s.Player;
                s.Open(Wave("a.wav", 16, 2, 600, (c, i) => 0));
                // At 0, a jump of -1 is refused; a jump landing exactly on the 600 ms end is
                // allowed, and one more millisecond is not.
                Assert.False(p.Jump(-1));
                Assert.True(p.Jump(600));
                Assert.Equal(600, p.GetCurrentTime());
                Assert.False(p.Jump(1));
                Assert.True(p.Jump(-600));
                Assert.Equal(0, p.GetCurrentTime());
                Assert.True(p.Seek(300));
                Assert.True(p.Play());
                Assert.False(p.Jump(-5000));
                Assert.False(p.Jump(5000));
                Status(p, PlayerStatus.PLAYING, FileStatus.PLAYING);
                // Refused jumps while playing leave playback running from 300 ms, with up to 200
                // ms of progress allowed.
                Assert.InRange(p.GetCurrentTime(), 300, 500);
                p.Stop();
            }
        }
    }
}
