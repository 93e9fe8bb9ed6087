/*
 * Drives the main window, Form1, end to end through a WindowHost, reaching its private handlers,
 * fields and methods by name. Each test checks the labels, lists, player state and files on disk
 * that a user action leaves behind. Helpers write test waves byte by byte, read and set the marks
 * stored in a file through AudioTrack, and format times the way the window shows them, so expected
 * values are computed apart from the window. Calls that raise a dialog are started with Begin,
 * answered with Answer and finished with End, so the test thread can reply to a message box while
 * the window's call waits on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZenraVo.Tests
{
    /// <summary>
    /// Each fact builds its own WindowHost inside a using block, so the host is disposed even when
    /// an assertion throws.
    /// </summary>
    public class WindowTests
    {
        // A 44.1 kHz 16-bit stereo wave of a 440 Hz sine, _ms long.
        static string Wav(string _folder, string _name, int _ms = 1000)
        {
            string path = Path.Combine(_folder, _name);
            // The frame count is computed in long before the division, so 44100 * _ms cannot
            // overflow int; 100 ms gives 4410 frames and 1000 ms gives 44100.
            int frames = (int)(44100L * _ms / 1000);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The header is 44 bytes. The RIFF size is 36 plus the data bytes, which is the
                // file length minus the 8 bytes of "RIFF" and of this size field.
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + frames * 4);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // The fmt chunk is 16 bytes: format 1 (PCM), 2 channels, 44100 samples a second,
                // 176400 bytes a second at 4 bytes a frame, block align 4 and 16 bits a sample.
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write(44100);
                w.Write(44100 * 4);
                w.Write((short)4);
                w.Write((short)16);
                // The data chunk size lands at byte offset 40, where DataBytes reads it back; 1000
                // ms gives 44100 * 4 = 176400 bytes.
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(frames * 4);
                for (int i = 0; i < frames; i++)
                {
                    // An amplitude of 8000 stays well inside the short range. The same sample goes
                    // to left and right, so both channel waveforms are equal.
                    short v = (short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 44100));
                    w.Write(v);
                    w.Write(v);
                }
            }
            // The path is returned so that a caller can nest the call, as in SetMarks(Wav(...),
            // ...).
            return path;
        }

        /// <summary>
        /// Reads the marks saved in the file itself, apart from the window, so a test can tell what
        /// a save really wrote from what the window holds live.
        /// </summary>
        static long[] Marks(string _path)
        {
            AudioTrack t = new AudioTrack();
            Assert.True(t.LoadFromPath(_path), _path);
            return Enumerable.Range(0, t.GetCount()).Select(i => t[i]).ToArray();
        }

        /// <summary>
        /// Replaces every mark stored in the file with _marks, in the order given, and saves it, so
        /// a file can be prepared before the window opens it; an empty _marks leaves the file with
        /// no marks.
        /// </summary>
        static void SetMarks(string _path, params long[] _marks)
        {
            AudioTrack t = new AudioTrack();
            Assert.True(t.LoadFromPath(_path), _path);
            // Clearing first keeps any earlier marks of the file from surviving next to the new
            // ones.
            t.ClearOffsets();
            foreach (long mark in _marks)
            {
                t.AddOffset(mark);
            }
            Assert.True(t.SaveToPath(_path));
        }

        /// <summary>
        /// Only the two audio files are listed, in name order, and the text file is skipped. The
        /// window size set while open, and the folder, reach the configuration once the window
        /// closes.
        /// </summary>
        [Fact]
        public void WindowListsTheFolderOfParamsConfAndWritesItsNewSizeOnClosing()
        {
            using (WindowHost w = new WindowHost(folder =>
            {
                Wav(folder, "b.wav", 100);
                File.Copy(WindowHost.Data("mono.mp3"), Path.Combine(folder, "a.mp3"));
                File.WriteAllText(Path.Combine(folder, "c.txt"), "x");
            }))
            {
                // The list fills some time after the window starts, so the test polls instead of
                // reading it at once.
                w.WaitUntil(() => w.Get<DataView>("dataViewFileList").Count == 2, "the list is filled");
                // The rows are read inside Run, like the other reads of list rows in these tests.
                Assert.Equal(new[] { "a.mp3", "b.wav" }, w.Run(() => w.Get<DataView>("dataViewFileList").Cast<DataRowView>().Select(r => (string)r["FileName"]).ToArray()));
                Assert.Equal(w.Folder, w.Get<TextBox>("textBox_directoryName").Text);
                w.Run(() => w.Form.Size = new Size(900, 650));
                w.CloseWindow();
                // The configuration is read only after CloseWindow, because it is written on
                // closing.
                ConfigData conf = WindowHost.ReadConf();
                Assert.Equal(new Size(900, 650), conf.MainWndSize);
                Assert.Equal(w.Folder, conf.DirectoryName);
            }
        }

        /// <summary>
        /// Builds a single left-button click at _x and y 5, used for both presses and releases.
        /// </summary>
        static MouseEventArgs Left(int _x)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, _x, 5, 0);
        }

        /// <summary>
        /// Returns the live marks as the window holds them, with the -1 slots of deleted marks
        /// dropped and the rest sorted, so they compare directly with what Marks reads from a file.
        /// </summary>
        static long[] LiveMarks(WindowHost _w)
        {
            return _w.Run(() => _w.Get<List<long>>("markPoint").Where(m => m >= 0).OrderBy(m => m).ToArray());
        }

        [Fact]
        public void OpenFromTheListOrADropFillsTheLabelsWaveformsAndMarksAndEnablesTheControls()
        {
            using (WindowHost w = new WindowHost(folder => { Wav(folder, "a.wav"); File.WriteAllText(Path.Combine(folder, "bad.wav"), "not a wave"); }))
            {
                string bad = Path.Combine(w.Folder, "bad.wav");
                // Begin starts Open without waiting for it, so the error box it raises can be
                // answered here and its text checked; Open then returns false.
                IAsyncResult failing = w.Begin("Open", bad);
                Assert.Contains("Unable to open the file", w.Answer(DialogResult.OK));
                Assert.False((bool)w.End(failing));
                w.WaitIdle();
                // After the failure no file name is shown and playing stays disabled.
                Assert.Equal("", w.Get<Label>("label_filename").Text);
                Assert.False(w.Get<Control>("label_play").Enabled);

                string path = Path.Combine(w.Folder, "a.wav");
                // The stored 5000 lies past the 1000 ms end of the file, and after opening it
                // shows as 1000.
                SetMarks(path, 200, 600, 5000);
                // The test waits for both files to be listed, so that row 0, first by name, is
                // a.wav.
                w.WaitListSettled(2);
                w.Call("dataGridView_fileList_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                // Right after the double click the progress dialog is titled Open, before the load
                // completes.
                Assert.Equal("Open", w.Get<Form>("prgrsDlg").Text);
                w.WaitIdle();
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);
                Assert.Equal("WAVE", w.Get<Label>("label_type2").Text);
                Assert.Equal("44.1kHz", w.Get<Label>("label_samplesPerSec2").Text);
                Assert.Equal("000:00:01.00", w.Get<Label>("label_duration2").Text);
                Assert.NotNull(w.Get<Bitmap>("bitmap_mixedLR"));
                Assert.NotNull(w.Get<Bitmap>("bitmap_L"));
                Assert.NotNull(w.Get<Bitmap>("bitmap_R"));
                Assert.Equal(new long[] { 200, 600, 1000 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(3, w.Get<List<Label>>("marker").Count);
                // 200 ms is 15 frames of 1/75 s and 600 ms is 45 frames, as Hmsf computes.
                Assert.Equal(new[] { "000:00:00.15", "000:00:00.45", "000:00:01.00" }, w.Run(() => w.Get<DataView>("dataViewMarkPoint").Cast<DataRowView>().Select(r => (string)r[1]).ToArray()));
                foreach (string name in new[] { "label_play", "label_saveAs", "label_save", "label_mark", "label_divide", "label_combine", "label_enlarge", "pictureBox_mixedLR" })
                {
                    Assert.True(w.Get<Control>(name).Enabled, name);
                }
                // Reduce stays disabled at x1, the lowest magnification.
                Assert.False(w.Get<Control>("label_reduce").Enabled);
                Assert.False(w.Get<Form>("prgrsDlg").Visible);

                string mp3 = Path.Combine(w.Folder, "b.mp3");
                File.Copy(WindowHost.Data("mono.mp3"), mp3);
                DataObject drop = new DataObject(DataFormats.FileDrop, new[] { mp3 });
                // A FileDrop of one path opens that file as the list does, and the marks and
                // marker labels of the previous file are gone.
                w.Call("Form1_DragDrop", null, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                w.WaitIdle();
                Assert.Equal("b.mp3", w.Get<Label>("label_filename").Text);
                Assert.Equal("MP3", w.Get<Label>("label_type2").Text);
                Assert.Empty(w.Get<List<long>>("markPoint"));
                Assert.Empty(w.Get<List<Label>>("marker"));

                string stereo = Path.Combine(w.Folder, "c.mp3");
                File.Copy(WindowHost.Data("stereo.mp3"), stereo);
                // The open button shows a file chooser, and ChooseFile answers it with the stereo
                // file while the click waits.
                IAsyncResult open = w.Begin("label_open_Click", null, EventArgs.Empty);
                w.ChooseFile(stereo);
                w.End(open);
                w.WaitIdle();
                Assert.Equal("c.mp3", w.Get<Label>("label_filename").Text);
            }
        }

        [Fact]
        public void OpeningAnotherFileOrClosingAsksToSaveChangedMarks()
        {
            using (WindowHost w = new WindowHost(folder => { Wav(folder, "a.wav"); Wav(folder, "b.wav", 200); }))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                string b = Path.Combine(w.Folder, "b.wav");
                SetMarks(a, 200);
                w.Open(a);
                // A seek followed by UserAddMark adds a live mark at 600, so the marks now differ
                // from the loaded {200}.
                w.Player.Seek(600);
                w.Call("UserAddMark");

                IAsyncResult open = w.Begin("Open", b);
                // The prompt names the file with changed marks. Cancel makes Open return false and
                // keeps a.wav open.
                Assert.Contains("a.wav", w.Answer(DialogResult.Cancel));
                Assert.False((bool)w.End(open));
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);

                open = w.Begin("Open", b);
                // Yes saves a.wav first and then opens b.wav, so the test waits for the label to
                // change before it checks the file.
                w.Answer(DialogResult.Yes);
                w.End(open);
                w.WaitUntil(() => w.Get<Label>("label_filename").Text == "b.wav", "b.wav opens after the save");
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 600 }, Marks(a));

                w.Player.Seek(100);
                w.Call("UserAddMark");
                open = w.Begin("Open", a);
                // No drops the change to b.wav: that file keeps no marks, and a.wav opens with its
                // saved {200, 600}.
                w.Answer(DialogResult.No);
                Assert.True((bool)w.End(open));
                w.WaitIdle();
                Assert.Empty(Marks(b));
                Assert.Equal(new long[] { 200, 600 }, LiveMarks(w));

                // The mark added here is stored as 0, as the saved list below shows.
                w.Call("UserAddMark");
                IAsyncResult close = w.Begin("Close");
                w.Answer(DialogResult.Cancel);
                Assert.False((bool)w.End(close));
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);
                close = w.Begin("Close");
                w.Answer(DialogResult.Yes);
                w.End(close);
                w.WaitUntil(() => w.Get<Label>("label_filename").Text == "", "the file closes after the save");
                Assert.Equal(new long[] { 0, 200, 600 }, Marks(a));
                // After the close the player reports that it is not read-only, and playing is
                // disabled.
                Assert.False(w.Player.IsReadOnly());
                Assert.False(w.Get<Control>("label_play").Enabled);

                w.Open(a);
                w.Player.Seek(300);
                w.Call("UserAddMark");
                close = w.Begin("Close");
                // No closes without saving, so the file keeps {0, 200, 600} and the live list is
                // emptied.
                w.Answer(DialogResult.No);
                Assert.True((bool)w.End(close));
                Assert.Equal(new long[] { 0, 200, 600 }, Marks(a));
                Assert.Empty(w.Get<List<long>>("markPoint"));

                // A follow-up open or close asked for again while the first one still waits runs, with no hang.
                w.Set("autoOpenFilename", b);
                // Each follow-up pairs a method with the operation type put into
                // progressCallbackOperationType before it runs, and with the file name the label
                // should end up showing.
                foreach (var follow in new[] { new { Method = "AutoOpen", Type = 2, File = "b.wav" }, new { Method = "AutoClose", Type = 4, File = "" } })
                {
                    MethodInfo method = typeof(Form1).GetMethod(follow.Method, BindingFlags.Instance | BindingFlags.NonPublic);
                    w.Set("progressCallbackOperationType", follow.Type);
                    // Both calls run inside one BeginInvoke on the window's thread, 200 ms apart,
                    // so the second one arrives while the first is still in progress; End waits
                    // for the pair to return.
                    w.End(w.Form.BeginInvoke(new Action(() => { method.Invoke(w.Form, null); Thread.Sleep(200); method.Invoke(w.Form, null); })));
                    // AutoOpen ends on b.wav and AutoClose on an empty name.
                    w.WaitUntil(() => w.Get<Label>("label_filename").Text == follow.File, follow.Method + " runs");
                    w.WaitIdle();
                }
            }
        }

        // H:M:S.F of _ms, the frame (1/75 s) rounded to the nearest.
        static string Hmsf(long _ms)
        {
            // Adding 500 before dividing by 1000 rounds to the nearest frame: 1995 ms gives
            // (149625 + 500) / 1000 = 150 frames, which formats as 000:00:02.00.
            long f = (_ms * 75 + 500) / 1000;
            // An hour is 270000 frames (75 * 3600) and a minute is 4500 (75 * 60). The hour field
            // has at least three digits and grows past them.
            return string.Format("{0:000}:{1:00}:{2:00}.{3:00}", f / 270000, f / 4500 % 60, f / 75 % 60, f % 75);
        }

        static string TimeShown(WindowHost _w)
        {
            // The window shows the time in four separate labels; joining them gives the shape Hmsf
            // produces, for comparison.
            Func<string, string> shown = n => _w.Get<Label>("label_currentTime_" + n).Text;
            return shown("h") + ":" + shown("m") + ":" + shown("s") + "." + shown("f");
        }

        [Fact]
        public void PlayPauseStopSpaceAndHeldRewindAndForwardMoveThePlayerAndTheTimeShown()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 3000)))
            {
                w.Open(Path.Combine(w.Folder, "a.wav"));
                AudioPlayer p = w.Player;
                w.Call("label_play_Click", null, EventArgs.Empty);
                Assert.Equal(PlayerStatus.Playing, p.GetStatus());
                // Playing disables the play button.
                Assert.False(w.Get<Control>("label_play").Enabled);
                w.WaitUntil(() => p.GetCurrentTime() >= 100, "it plays");
                w.Call("label_pause_Click", null, EventArgs.Empty);
                Assert.Equal(PlayerStatus.Paused, p.GetStatus());
                long paused = p.GetCurrentTime();
                // The time shown at the pause matches the player's own time to the frame.
                Assert.Equal(Hmsf(paused), TimeShown(w));
                // 50 ms later the paused time has not moved.
                Thread.Sleep(50);
                Assert.Equal(paused, p.GetCurrentTime());
                w.Call("label_stop_Click", null, EventArgs.Empty);
                Assert.Equal(PlayerStatus.Stopped, p.GetStatus());
                Assert.Equal("000:00:00.00", TimeShown(w));

                PreviewKeyDownEventArgs space = new PreviewKeyDownEventArgs(Keys.Space);
                // From stopped, Space starts play, and then it alternates between pause and play.
                w.Call("ShortCutKey", space);
                Assert.Equal(PlayerStatus.Playing, p.GetStatus());
                w.Call("ShortCutKey", space);
                Assert.Equal(PlayerStatus.Paused, p.GetStatus());
                w.Call("ShortCutKey", space);
                Assert.Equal(PlayerStatus.Playing, p.GetStatus());
                w.Call("label_stop_Click", null, EventArgs.Empty);

                // Holding forward from stopped moves the position, and on release the player is
                // paused, not stopped.
                w.Call("label_forward_MouseDown", null, Left(5));
                w.WaitUntil(() => p.GetCurrentTime() >= 1000, "it goes forward");
                w.Call("label_forward_MouseUp", null, Left(5));
                Assert.Equal(PlayerStatus.Paused, p.GetStatus());
                long forward = p.GetCurrentTime();
                Assert.Equal(Hmsf(forward), TimeShown(w));
                w.Call("label_play_Click", null, EventArgs.Empty);
                // Holding rewind while playing moves back more than 400 ms, and on release play
                // goes on.
                w.Call("label_rewind_MouseDown", null, Left(5));
                w.WaitUntil(() => p.GetCurrentTime() < forward - 400, "it goes back");
                w.Call("label_rewind_MouseUp", null, Left(5));
                Assert.Equal(PlayerStatus.Playing, p.GetStatus());
                w.Call("label_stop_Click", null, EventArgs.Empty);
            }
        }

        [Fact]
        public void ClicksOnTheNavigatorAndWaveformsSeekAndZoomAndTheRangeBarSetTheZoomedSpan()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav")))
            {
                w.Open(Path.Combine(w.Folder, "a.wav"));
                AudioPlayer p = w.Player;
                PictureBox navigator = w.Get<PictureBox>("pictureBox_mixedLR");
                // A click at the middle of the whole-file navigator seeks to about 500 ms of the
                // 1000 ms file; the accepted range allows 14 ms either side.
                w.Call("pictureBox_mixedLR_MouseUp", navigator, Left(navigator.Width / 2));
                Assert.InRange(p.GetCurrentTime(), 486, 514);
                Assert.Equal(Hmsf(p.GetCurrentTime()), TimeShown(w));

                Bitmap whole = w.Get<Bitmap>("bitmap_L");
                // Enlarge doubles the magnification, so the channel views cover 500 ms from 0 and
                // are drawn into a new bitmap.
                w.Call("label_enlarge_Click", null, EventArgs.Empty);
                Assert.Equal(2, w.Get<int>("magnification"));
                Assert.Equal("x2", w.Get<Label>("label_magnification").Text);
                Assert.Equal(500L, w.Get<long>("seekBar_L_duration"));
                Assert.Equal(0L, w.Get<long>("seekBar_L_startPos"));
                Assert.NotSame(whole, w.Get<Bitmap>("bitmap_L"));
                Assert.True(w.Get<Control>("label_reduce").Enabled);
                PictureBox l = w.Get<PictureBox>("pictureBox_L");
                // In the zoomed view the middle of the left channel is about 250 ms and a quarter
                // of the right channel about 125 ms, both counted from the start position 0.
                w.Call("pictureBox_L_MouseUp", l, Left(l.Width / 2));
                Assert.InRange(p.GetCurrentTime(), 236, 264);
                PictureBox r = w.Get<PictureBox>("pictureBox_R");
                w.Call("pictureBox_R_MouseUp", r, Left(r.Width / 4));
                Assert.InRange(p.GetCurrentTime(), 111, 139);

                Label range = w.Get<Label>("label_expandingRange");
                // Pressing and releasing at the right end of the range bar moves the 500 ms span
                // to the end of the file: the start ends near 500 and the end at 1000.
                w.Call("label_expandingRange_MouseDown", range, Left(range.Width));
                w.Call("label_expandingRange_MouseUp", range, Left(range.Width));
                Assert.InRange(w.Get<long>("seekBar_L_startPos"), 490, 500);
                Assert.Equal(1000L, w.Get<long>("seekBar_L_endPos"));

                // Nine more enlarges make ten doublings, 2^10 = 1024, where enlarge is disabled.
                // Ten reduces then bring the view back to x1 and the full 1000 ms.
                for (int i = 0; i < 9; i++)
                {
                    w.Call("label_enlarge_Click", null, EventArgs.Empty);
                }
                Assert.Equal(1024, w.Get<int>("magnification"));
                Assert.False(w.Get<Control>("label_enlarge").Enabled);
                for (int i = 0; i < 10; i++)
                {
                    w.Call("label_reduce_Click", null, EventArgs.Empty);
                }
                Assert.Equal("x1", w.Get<Label>("label_magnification").Text);
                Assert.Equal(1000L, w.Get<long>("seekBar_L_duration"));
                Assert.False(w.Get<Control>("label_reduce").Enabled);
                Assert.True(w.Get<Control>("label_enlarge").Enabled);
            }
        }

        [Fact]
        public void TheVolumeBarSetsThePlayersVolumeAndMuteSilencesAndRestoresItAndParamsConfKeepsTheVolumeOfBeforeTheMute()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 200)))
            {
                w.Open(Path.Combine(w.Folder, "a.wav"));
                AudioPlayer p = w.Player;
                Label volume = w.Get<Label>("label_volume");
                int x = volume.Width / 4;
                w.Call("label_volume_MouseDown", volume, Left(x));
                // The volume is the click position as a fraction of the bar width: a quarter
                // across gives 0.25, compared to 5 decimal places.
                float set = (float)x / volume.Width;
                Assert.Equal(set, p.GetVolume(), 5);
                w.Call("label_mute_Click", null, EventArgs.Empty);
                Assert.Equal(0f, p.GetVolume());
                w.Call("label_mute_Click", null, EventArgs.Empty);
                Assert.Equal(set, p.GetVolume(), 5);
                // The volume is muted again before closing, yet the configuration holds the volume
                // from before the mute, not 0.
                w.Call("label_mute_Click", null, EventArgs.Empty);
                w.CloseWindow();
                Assert.Equal(set, WindowHost.ReadConf().Volume, 5);
            }
        }

        [Fact]
        public void MarksAreAddedAtThePositionSelectedAndDeletedAndMovedByATypedTime()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav")))
            {
                w.Open(Path.Combine(w.Folder, "a.wav"));
                AudioPlayer p = w.Player;
                foreach (long at in new long[] { 200, 400, 800 })
                {
                    // Each seek followed by a click adds a mark at the player's position, kept in
                    // the order added.
                    p.Seek(at);
                    w.Call("label_mark_Click", null, EventArgs.Empty);
                }
                Assert.Equal(new long[] { 200, 400, 800 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(3, w.Get<List<Label>>("marker").Count);
                Assert.Equal(3, w.Get<DataView>("dataViewMarkPoint").Count);
                // Delete stays disabled until a marker is selected.
                Assert.False(w.Get<Control>("label_deleteMark").Enabled);

                // Pressing the second marker label selects that marker only.
                w.Call("marker_MouseDown", w.Get<List<Label>>("marker")[1], Left(8));
                Assert.Equal(new[] { false, true, false }, w.Get<List<bool>>("markerSelected"));
                Assert.True(w.Get<Control>("label_deleteMark").Enabled);
                w.Call("label_deleteMark_Click", null, EventArgs.Empty);
                // Deleting leaves -1 in that slot instead of removing it, so the list keeps three
                // entries while the mark list drops the row with ID 2.
                Assert.Equal(new long[] { 200, -1, 800 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(new[] { 1, 3 }, w.Run(() => w.Get<DataView>("dataViewMarkPoint").Cast<DataRowView>().Select(r => (int)r["ID"]).ToArray()));
                Assert.False(w.Get<Control>("label_deleteMark").Enabled);

                DataGridView grid = w.Get<DataGridView>("dataGridView_markPoint");
                // The grid's second row is now the mark with ID 3. Typing 45 frames, which is 600
                // ms, into its time cell moves that mark from 800 to 600.
                w.Run(() => grid.Rows[1].Cells["Time(H:M:S.F)"].Value = "000:00:00.45");
                Assert.Equal(new long[] { 200, -1, 600 }, w.Get<List<long>>("markPoint"));

                p.Seek(400);
                // The new mark fills the -1 slot, so all three lists are back to three entries
                // with none deleted.
                w.Call("UserAddMark");
                Assert.Equal(new long[] { 200, 400, 600 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(3, w.Get<List<Label>>("marker").Count);
                Assert.Equal(3, w.Get<DataView>("dataViewMarkPoint").Count);
            }
        }

        [Fact]
        public void TabGoesToTheNextMarkAndShiftTabToThePreviousOneCountedFromTheLastWithin500Ms()
        {
            using (WindowHost w = new WindowHost(folder => SetMarks(Wav(folder, "a.wav"), 200, 400, 600)))
            {
                w.Open(Path.Combine(w.Folder, "a.wav"));
                AudioPlayer p = w.Player;
                PreviewKeyDownEventArgs tab = new PreviewKeyDownEventArgs(Keys.Tab);
                PreviewKeyDownEventArgs shiftTab = new PreviewKeyDownEventArgs(Keys.Tab | Keys.Shift);
                Func<long> at = () => p.GetCurrentTime();
                // Tab from the start jumps to the first mark, pauses, and selects that mark's
                // marker.
                w.Call("ShortCutKey", tab);
                Assert.Equal(200L, at());
                Assert.Equal(PlayerStatus.Paused, p.GetStatus());
                Assert.Equal(new[] { true, false, false }, w.Get<List<bool>>("markerSelected"));
                w.Call("ShortCutKey", tab);
                w.Call("ShortCutKey", tab);
                Assert.Equal(600L, at());
                // At the last mark there is no next one, so Tab stays at 600.
                w.Call("ShortCutKey", tab);
                Assert.Equal(600L, at());

                // Setting the tick count 1000 ms back puts the last Shift+Tab outside 500 ms. The
                // jump then counts from the current position, so 600 goes to 400, which is cached.
                Module1.cycleTargetMarkerTickCount = Environment.TickCount - 1000;
                w.Call("ShortCutKey", shiftTab);
                Assert.Equal(400L, at());
                Assert.Equal(400L, Module1.cacheCyclePosition);
                p.Seek(900);
                // With the tick count set to now, which is within 500 ms, the jump counts from the
                // cached 400 instead of the sought 900 and lands on 200.
                Module1.cycleTargetMarkerTickCount = Environment.TickCount;
                w.Call("ShortCutKey", shiftTab);
                Assert.Equal(200L, at());
                p.Seek(900);
                // Outside 500 ms again, the jump counts from 900, so the previous mark is 600.
                Module1.cycleTargetMarkerTickCount = Environment.TickCount - 1000;
                w.Call("ShortCutKey", shiftTab);
                Assert.Equal(600L, at());

                w.Call("label_stop_Click", null, EventArgs.Empty);
                // After a stop, Shift+Tab lands on 600 and selects the third marker.
                w.Call("ShortCutKey", shiftTab);
                Assert.Equal(600L, at());
                Assert.Equal(new[] { false, false, true }, w.Get<List<bool>>("markerSelected"));
            }
        }

        [Fact]
        public void SaveWritesTheMarksIntoTheFileSaveAsIntoACopyAndCombineClearsThem()
        {
            using (WindowHost w = new WindowHost(folder => SetMarks(Wav(folder, "a.wav"), 200)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                w.Player.Seek(400);
                w.Call("UserAddMark");
                // The added mark makes the live marks differ from those loaded, so a save is
                // needed.
                Assert.True((bool)w.Call("IsSaveNeeded"));
                w.Call("label_save_Click", null, EventArgs.Empty);
                // The progress dialog is titled Save while the write runs.
                Assert.Equal("Save", w.Get<Form>("prgrsDlg").Text);
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 400 }, Marks(a));
                Assert.False((bool)w.Call("IsSaveNeeded"));
                Assert.False(w.Get<Form>("prgrsDlg").Visible);

                string copy = Path.Combine(w.Folder, "copy.wav");
                w.Player.Seek(600);
                w.Call("UserAddMark");
                // Save given a path writes the live marks into that copy only; the opened file
                // keeps {200, 400}.
                Assert.True((bool)w.Call("Save", copy));
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 400, 600 }, Marks(copy));
                Assert.Equal(new long[] { 200, 400 }, Marks(a));
                // The copy shows up as a second file in the folder list.
                w.WaitUntil(() => w.Get<DataView>("dataViewFileList").Count == 2, "the copy is listed");

                // Combine clears the marks from both the file and the window, leaving nothing to
                // save.
                w.Call("label_combine_Click", null, EventArgs.Empty);
                Assert.Equal("Combine", w.Get<Form>("prgrsDlg").Text);
                w.WaitIdle();
                Assert.Empty(Marks(a));
                Assert.Empty(LiveMarks(w));
                Assert.Empty(w.Get<DataView>("dataViewMarkPoint"));
                Assert.False((bool)w.Call("IsSaveNeeded"));
                Assert.False(w.Get<Form>("prgrsDlg").Visible);
            }
        }

        [Fact]
        public void AfterAReopenOrADeleteTheMarkListHoldsOneRowAMarkAndCombineRemovesThemAll()
        {
            using (WindowHost w = new WindowHost(folder => { SetMarks(Wav(folder, "a.wav", 600), 100, 300, 500); Wav(folder, "b.wav", 200); }))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                // Opening a, then b, then a again must not pile up rows: the grid shows IDs 1, 2
                // and 3 once each.
                w.Open(a);
                w.Open(Path.Combine(w.Folder, "b.wav"));
                w.Open(a);
                DataGridView grid = w.Get<DataGridView>("dataGridView_markPoint");
                Assert.Equal(new object[] { 1, 2, 3 }, w.Run(() => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["ID"]).ToArray()));
                // the mark of the current last row is deleted, then row 1 is clicked
                w.Run(() => grid.CurrentCell = grid.Rows[2].Cells[1]);
                // Pressing the third marker and deleting removes its mark while the grid's current
                // row is that mark's row.
                w.Call("marker_MouseDown", w.Get<List<Label>>("marker")[2], Left(8));
                w.Call("label_deleteMark_Click", null, EventArgs.Empty);
                w.Run(() => grid.CurrentCell = grid.Rows[0].Cells[1]);
                // Clicking row 0 afterwards leaves the table with IDs 1 and 2 only.
                w.Call("dataGridView_markPoint_CellClick", grid, new DataGridViewCellEventArgs(1, 0));
                Assert.Equal(new object[] { 1, 2 }, w.Run(() => w.Get<DataView>("dataViewMarkPoint").Table.Rows.Cast<DataRow>().Select(r => r["ID"]).ToArray()));

                // Combine then removes every mark from the file and from the list.
                w.Call("label_combine_Click", null, EventArgs.Empty);
                w.WaitIdle();
                Assert.Empty(Marks(a));
                Assert.Empty(w.Get<DataView>("dataViewMarkPoint"));
            }
        }

        [Fact]
        public void ATimeTypedIntoTheMarkListsNewRowAddsAMarkThatSaveWritesAndAnEmptyOneAddsNone()
        {
            using (WindowHost w = new WindowHost(folder => SetMarks(Wav(folder, "a.wav"), 200, 600)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                DataGridView grid = w.Get<DataGridView>("dataGridView_markPoint");
                // the time column in full view: a sideways scroll of Mono's grid at times waits forever on X
                w.Run(() => grid.Columns["ID"].Width = 20);
                // ProcessDialogKey is protected, so it is reached by reflection; it is called with
                // Enter to commit the cell edit.
                MethodInfo key = typeof(DataGridView).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic);
                // type selects the time cell of the new row, opens it for editing, sets the text
                // and commits it, all inside Run.
                Action<string> type = text => w.Run(() =>
                {
                    grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["Time(H:M:S.F)"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = text;
                    key.Invoke(grid, new object[] { Keys.Enter });
                });
                // entered from the first row, as after an open, which moves the list's position to the last mark first
                type("");
                // An empty time adds no mark.
                Assert.Equal(new long[] { 200, 600 }, w.Get<List<long>>("markPoint"));
                // 30 frames is 400 ms. The new mark is appended at the end instead of being sorted
                // in, and its row gets ID 3.
                type("000:00:00.30");
                Assert.Equal(new long[] { 200, 600, 400 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(3, w.Get<List<Label>>("marker").Count);
                Assert.Equal(new object[] { 1, 2, 3 }, w.Run(() => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["ID"]).ToArray()));
                Assert.Equal(3, w.Run(() => w.Get<DataView>("dataViewMarkPoint").Table.Rows.Count));

                // Save writes the marks in time order: {200, 400, 600}.
                w.Call("label_save_Click", null, EventArgs.Empty);
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 400, 600 }, Marks(a));
            }
        }

        [Fact]
        public void ClosingTheFileWhileItLoadsEndsTheLoadsProgressDialog()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 40000)))
            {
                // Open and Close run in one call on the window's thread, so Close arrives while
                // the 40 s wave is still loading, as IsBusy confirms.
                w.Run(() =>
                {
                    w.Call("Open", Path.Combine(w.Folder, "a.wav"));
                    Assert.True(w.Player.IsBusy());
                    w.Call("Close");
                });
                w.WaitIdle();
                // The load's progress dialog ends, and the window accepts window messages again.
                Assert.False(w.Get<Form>("prgrsDlg").Visible);
                Assert.True(w.Get<bool>("acceptingWindowMessage"));
            }
        }

        [Fact]
        public void AFailedSaveSaysSoAndNeitherClosesTheFileNorForgetsTheChangedMarks()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 500)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                w.Player.Seek(200);
                w.Call("UserAddMark");
                // Deleting the file makes the save asked for on closing fail.
                File.Delete(a);
                IAsyncResult close = w.Begin("Close");
                w.Answer(DialogResult.Yes);
                w.End(close);
                // The error box follows the Yes answer. The file stays open, its changed marks
                // still need saving, and the operation type is back to 0.
                Assert.Contains("Unable to save the file", w.Answer(DialogResult.OK));
                w.WaitIdle();
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);
                Assert.True((bool)w.Call("IsSaveNeeded"));
                Assert.Equal(0, w.Get<int>("progressCallbackOperationType"));
                Assert.False(w.Get<Form>("prgrsDlg").Visible);
            }
        }

        /// <summary>
        /// Reads the data chunk size at byte 40 of a wave written with the 44-byte header of Wav;
        /// 176400 bytes hold one second.
        /// </summary>
        static int DataBytes(string _wav)
        {
            return BitConverter.ToInt32(File.ReadAllBytes(_wav), 40);
        }

        [Fact]
        public void DivideByMarksAndByThePlayingPositionWritesPiecesBesideTheFileWithTheirMarks()
        {
            using (WindowHost w = new WindowHost(folder => SetMarks(Wav(folder, "a.wav"), 200, 600)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                // The pieces are named after the source with _1, _2 and so on before the
                // extension.
                Func<int, string> piece = i => Path.Combine(w.Folder, "a_" + i + ".wav");
                w.Open(a);
                // Dividing at the marks 200 and 600 writes three pieces: 0-200, 200-600 and
                // 600-1000.
                w.Call("divideByEachMarksToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("Divide", w.Get<Form>("prgrsDlg").Text);
                w.WaitIdle();
                Assert.False(w.Get<Form>("prgrsDlg").Visible);
                // Each piece keeps the cuts at its own ends, shifted to its start: the first holds
                // its end at 200, the middle one 0 and 400, and the last only 0, because the
                // file's end is no mark.
                Assert.Equal(new long[] { 200 }, Marks(piece(1)));
                Assert.Equal(new long[] { 0, 400 }, Marks(piece(2)));
                Assert.Equal(new long[] { 0 }, Marks(piece(3)));
                // A data size is milliseconds times 176400 / 1000, so 200 ms gives 35280 bytes and
                // 400 ms gives 70560.
                Assert.Equal(new[] { 200 * 176400 / 1000, 400 * 176400 / 1000, 400 * 176400 / 1000 }, new[] { DataBytes(piece(1)), DataBytes(piece(2)), DataBytes(piece(3)) });
                // Three pieces plus the source make four listed files.
                w.WaitUntil(() => w.Get<DataView>("dataViewFileList").Count == 4, "the pieces are listed");

                // The pieces are deleted so that no leftover file can satisfy the checks of the
                // next divide.
                File.Delete(piece(1));
                File.Delete(piece(2));
                File.Delete(piece(3));
                w.Player.Seek(400);
                // Dividing at the 400 ms position gives 0-400, which holds the mark 200, and
                // 400-1000, which holds 600 moved to 200; their data is 70560 and 105840 bytes,
                // and no third piece is written.
                w.Call("label_divide_Click", null, EventArgs.Empty);
                w.WaitIdle();
                Assert.Equal(new long[] { 200 }, Marks(piece(1)));
                Assert.Equal(new long[] { 200 }, Marks(piece(2)));
                Assert.False(File.Exists(piece(3)));
                Assert.Equal(new[] { 400 * 176400 / 1000, 600 * 176400 / 1000 }, new[] { DataBytes(piece(1)), DataBytes(piece(2)) });
            }
        }

        [Fact]
        public void PiecesTakeTheMarksOfTheirSpanWithTheCutsAtBothEndsAndNoCutAtTheFilesEnds()
        {
            // The file has marks on both of its ends, at 0 and at 1000, and two inside it, at 200
            // and 500.
            using (WindowHost w = new WindowHost(folder => SetMarks(Wav(folder, "a.wav"), 0, 200, 500, 1000)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                Func<int, string> piece = i => Path.Combine(w.Folder, "a_" + i + ".wav");
                w.Open(a);
                // Marks at 0 and 1000 sit on the file's ends and make no cut, so only 200 and 500
                // divide it into three pieces, each with a mark at 0 and one at its own length.
                w.Call("DivideOnMarkPoint");
                w.WaitIdle();
                Assert.Equal(new long[] { 0, 200 }, Marks(piece(1)));
                Assert.Equal(new long[] { 0, 300 }, Marks(piece(2)));
                Assert.Equal(new long[] { 0, 500 }, Marks(piece(3)));
                Assert.False(File.Exists(piece(4)));

                // Dividing at the cursor here writes a single piece, the whole 1000 ms with every
                // mark, and it replaces the first piece of the earlier divide.
                w.Call("DivideOnCursor");
                w.WaitIdle();
                Assert.Equal(new long[] { 0, 200, 500, 1000 }, Marks(piece(1)));
                Assert.Equal(1000 * 176400 / 1000, DataBytes(piece(1)));
            }
        }

        [Fact]
        public void DeleteTakesTheFileOutOfTheFolderAndTheListClosingItFirstWhenOpen()
        {
            using (WindowHost w = new WindowHost(folder => { Wav(folder, "a.wav", 200); Wav(folder, "b.wav", 200); }))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                DataGridView list = w.Get<DataGridView>("dataGridView_fileList");
                // The test waits for both files, so that row 0 is a.wav, the open file.
                w.WaitListSettled(2);
                w.Run(() =>
                {
                    list.ClearSelection();
                    list.Rows[0].Selected = true;
                });
                // Deleting the open file asks first and names it. After OK the file is closed and
                // removed from disk and from the list, and the next row, b.wav, becomes selected.
                IAsyncResult delete = w.Begin("label_delete_Click", null, EventArgs.Empty);
                Assert.Contains("a.wav", w.Answer(DialogResult.OK));
                w.End(delete);
                Assert.False(File.Exists(a));
                Assert.False(w.Player.IsReadOnly());
                Assert.Equal("", w.Get<Label>("label_filename").Text);
                w.WaitUntil(() => list.Rows.Count == 1, "the list loses the file");
                Assert.Equal("b.wav", w.Run(() => (string)list.Rows[0].Cells["FileName"].Value));
                w.WaitUntil(() => list.Rows[0].Selected, "the next file is selected");
            }
        }

        [Fact]
        public void ImportOldMarkWritesTheMarksOfAMarkFileIntoTheOpenFileAndShowsThem()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav")))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                string edl = Path.Combine(w.Folder, "a.edl");
                // The mark file holds H:M:S.F times out of order with a line between them that is
                // not a time; 45 frames is 600 ms and 15 frames is 200 ms.
                File.WriteAllText(edl, "0:00:00.45\nnot a mark\n0:00:00.15\n");
                // with no file open there is no tag to write into
                IAsyncResult early = w.Begin("importOldMarkToolStripMenuItem_Click", null, EventArgs.Empty);
                // The chooser is answered with the mark file while the menu click waits.
                w.ChooseFile(edl);
                w.End(early);
                Assert.Contains("Unable to save the imported file", w.Answer(DialogResult.OK));
                w.Open(a);
                IAsyncResult import = w.Begin("importOldMarkToolStripMenuItem_Click", null, EventArgs.Empty);
                w.ChooseFile(edl);
                w.End(import);
                // The import writes the marks into the file and shows them: both come back in time
                // order as {200, 600}, the non-time line is skipped, and nothing is left to save.
                w.WaitUntil(() => w.Get<List<long>>("markPoint").Count == 2, "the imported marks show");
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 600 }, Marks(a));
                Assert.Equal(new long[] { 200, 600 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(2, w.Get<List<Label>>("marker").Count);
                Assert.False(w.Get<Form>("importPrgrsDlg").Visible);
                Assert.False((bool)w.Call("IsSaveNeeded"));
            }
        }

        /// <summary>
        /// Hands one message with a zero handle and zero parameters to the window's WndProc.
        /// WndProc takes the message by reference, and reflection writes the updated struct back
        /// into args, so the result is read from args[0] after the call.
        /// </summary>
        static long Send(WindowHost _w, int _msg)
        {
            object[] args = { Message.Create(IntPtr.Zero, _msg, IntPtr.Zero, IntPtr.Zero) };
            _w.Call("WndProc", args);
            return ((Message)args[0]).Result.ToInt64();
        }

        [Fact]
        public void WindowMessagesPlayPauseChangeTheVolumeAndJumpOnceALoadHasFinished()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 6000)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                // Open and message 0x8100 run in one call on the window's thread, so the message
                // arrives during the load; it is answered with 0, and the player is still stopped
                // once the load is done.
                long early = w.Run(() =>
                {
                    w.Call("Open", a);
                    return Send(w, 0x8100);
                });
                Assert.Equal(0L, early);
                w.WaitIdle();
                AudioPlayer p = w.Player;
                Assert.Equal(PlayerStatus.Stopped, p.GetStatus());

                // Once the file is loaded, 0x8104 returns 1 and moves to 5000 ms of the 6000 ms
                // file. Sent again it returns 0, and 0x8105 returns 1 and brings the position back
                // to 0.
                Assert.Equal(1L, Send(w, 0x8104));
                Assert.Equal(5000L, p.GetCurrentTime());
                Assert.Equal(Hmsf(5000), TimeShown(w));
                Assert.Equal(0L, Send(w, 0x8104));
                Assert.Equal(1L, Send(w, 0x8105));
                Assert.Equal(0L, p.GetCurrentTime());

                float volume = p.GetVolume();
                // 0x8102 raises the volume and 0x8103 lowers it, each returning 1.
                Assert.Equal(1L, Send(w, 0x8102));
                Assert.True(p.GetVolume() > volume);
                float up = p.GetVolume();
                Assert.Equal(1L, Send(w, 0x8103));
                Assert.True(p.GetVolume() < up);

                // 0x8100 starts play and 0x8101 pauses, each returning 1, while 0x8106 is answered
                // with 0.
                Assert.Equal(1L, Send(w, 0x8100));
                Assert.Equal(PlayerStatus.Playing, p.GetStatus());
                Assert.Equal(1L, Send(w, 0x8101));
                Assert.Equal(PlayerStatus.Paused, p.GetStatus());
                Assert.Equal(0L, Send(w, 0x8106));
            }
        }

        [Fact]
        public void ClosingTheWindowAsksAboutChangedMarksAndWritesParamsConf()
        {
            using (WindowHost w = new WindowHost(f => Wav(f, "a.wav", 500)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                w.Player.Seek(200);
                w.Call("UserAddMark");
                // BeginClose asks the window to close without waiting, so the prompt about the
                // changed marks can be answered; Cancel keeps the window open.
                w.BeginClose();
                Assert.Contains("a.wav", w.Answer(DialogResult.Cancel));
                w.WaitIdle();
                Assert.True(w.IsOpen);

                // The configuration is deleted first, which shows that closing writes a new one
                // holding the folder.
                File.Delete(WindowHost.Conf);
                w.BeginClose();
                // No closes the window without writing the mark into the file.
                w.Answer(DialogResult.No);
                w.WaitClosed();
                Assert.Empty(Marks(a));
                Assert.Equal(w.Folder, WindowHost.ReadConf().DirectoryName);
            }
            // A second window checks that Yes saves the mark before closing.
            using (WindowHost w = new WindowHost(f => Wav(f, "a.wav", 500)))
            {
                string a = Path.Combine(w.Folder, "a.wav");
                w.Open(a);
                w.Player.Seek(200);
                w.Call("UserAddMark");
                File.Delete(WindowHost.Conf);
                w.BeginClose();
                w.Answer(DialogResult.Yes);
                w.WaitClosed();
                Assert.Equal(new long[] { 200 }, Marks(a));
                Assert.Equal(w.Folder, WindowHost.ReadConf().DirectoryName);
            }
        }

        [Fact]
        public void TheFolderSearchFillsTheFileListOnlyThroughTheWindowsOwnThread()
        {
            // A folder with a random name under the temp path keeps this run apart from the host's
            // own folders.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Wav(folder, "a.wav", 100);
            // The existing configuration is kept as bytes, or as null when there is none, and is
            // put back with RestoreConf after the run.
            byte[] oldConf = File.Exists(WindowHost.Conf) ? File.ReadAllBytes(WindowHost.Conf) : null;
            // The configuration points at the new folder before the form is built, so the form
            // searches that folder.
            WindowHost.WriteConf(new ConfigData { DirectoryName = folder });
            int rows = -1;
            bool laidOut = false;
            // The form is created, used and disposed on its own STA thread, as Windows Forms
            // requires.
            Thread ui = new Thread(() =>
            {
                using (Form1 form = new Form1())
                {
                    // no message loop runs on this thread meanwhile, so nothing may change the list
                    Thread.Sleep(500);
                    // The list is read from the private field on the form's own thread. With no
                    // messages pumped it has no rows, although the folder holds a.wav.
                    rows = ((DataView)typeof(Form1).GetField("dataViewFileList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Count;
                    // A non-null config field shows the form got through its setup.
                    laidOut = typeof(Form1).GetField("config", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) != null;
                    // Pumping messages for about 200 ms before disposing lets queued work reach
                    // the form on its thread.
                    for (int i = 0; i < 20; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // The test waits up to 20 s for the thread to finish.
            Assert.True(ui.Join(20000));
            WindowHost.RestoreConf(oldConf);
            Directory.Delete(folder, true);
            // The asserts come after the configuration and the folder are restored, so a failed
            // assert leaves neither behind.
            Assert.Equal(0, rows);
            Assert.True(laidOut);
        }

        [Fact]
        public void ExitFromTheMenuClosesAndDisposesTheWindowWhileAListedFileIsSelected()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav", 100)))
            {
                DataGridView list = w.Get<DataGridView>("dataGridView_fileList");
                w.WaitListSettled(1);
                w.Run(() => list.Rows[0].Selected = true);
                // Record.Exception captures anything the exit handler throws, so the test still
                // waits for the close before checking.
                Exception failure = Record.Exception(() => w.Call("exitToolStripMenuItem_Click", null, EventArgs.Empty));
                w.WaitClosed();
                Assert.Null(failure);
                Assert.True(w.Form.IsDisposed);
            }
        }

        [Fact]
        public void TimesParseFromAndFormatToHoursMinutesSecondsAndFramesOf75PerSecond()
        {
            using (WindowHost w = new WindowHost())
            {
                // parse returns milliseconds, and format returns the window's H:M:S.F text.
                Func<string, double> parse = text => ((TimeSpan)w.Call("ImprovedTimeSpanParse", text)).TotalMilliseconds;
                Func<long, string> format = ms => (string)w.Call("TimeSpanToHMSF", TimeSpan.FromMilliseconds(ms));
                // 1 min 34 s is 94000 ms and 30 frames is 400 ms. A one-digit frame of 5 is 5/75
                // s, or 66.67 ms, cut down to 66.
                Assert.Equal(94000d, parse("00:01:34.00"));
                Assert.Equal(1400d, parse("0:00:01.30"));
                Assert.Equal(1066d, parse("000:00:01.5"));
                Assert.Equal((25 * 3600 + 10 * 60 + 5) * 1000d + 400, parse("25:10:05.30"));
                // 2400 hours, which is 100 days, comes back as 99 days.
                Assert.Equal(99 * 86400000d, parse("2400:00:00.00"));
                // A frame of 75 or more, three frame digits, too few fields, minutes past 59,
                // empty text or a non-digit each parse to zero.
                foreach (string bad in new[] { "00:00:01.75", "00:00:01.300", "0:00.00", "1:34", "abc", "", "00:61:00.00", "x0:00:01.00" })
                {
                    Assert.Equal(0d, parse(bad));
                }
                Assert.Equal("000:00:01.30", format(1400));
                // 995 ms is 74.625 frames, which rounds to 75 and carries into the next second.
                Assert.Equal("000:00:01.00", format(995));
                Assert.Equal("025:10:05.30", format((25 * 3600 + 10 * 60 + 5) * 1000L + 400));
                // 1000 hours widens the hour field to four digits.
                Assert.Equal("1000:00:00.00", format(3600000000L));
                // Every frame from 0 to 74 survives a round trip through parse and format.
                for (int frame = 0; frame < 75; frame++)
                {
                    string text = string.Format("012:34:56.{0:00}", frame);
                    Assert.Equal(text, format((long)parse(text)));
                }

                // 1995 ms rounds to 150 frames, exactly 2 s, as in the Hmsf example.
                w.Call("DrawCurrentTimeText", 1995L);
                Assert.Equal("000:00:02.00", TimeShown(w));
            }
        }

        [Fact]
        public void SaveIsNeededOnlyWhenTheLiveMarksDifferFromThoseLoaded()
        {
            using (WindowHost w = new WindowHost())
            {
                Func<long[], long[], bool> needed = (loaded, now) =>
                {
                    w.Set("oldMarkPoint", loaded);
                    w.Set("markPoint", now.ToList());
                    return (bool)w.Call("IsSaveNeeded");
                };
                // With no loaded marks (null) nothing needs saving. The -1 slots are ignored, and
                // the order of the marks does not matter.
                Assert.False(needed(null, new long[] { 100 }));
                Assert.False(needed(new long[0], new long[] { -1 }));
                Assert.False(needed(new long[] { 100, 300 }, new long[] { 300, -1, 100 }));
                // A missing mark, an extra mark or a moved mark each makes a save needed.
                Assert.True(needed(new long[] { 100, 300 }, new long[] { 100, -1 }));
                Assert.True(needed(new long[] { 100, 300 }, new long[] { 100, 300, 500 }));
                Assert.True(needed(new long[] { 100, 300 }, new long[] { 100, 200 }));
                // The fields are put back empty, with null loaded marks, a state IsSaveNeeded
                // reports as unchanged, as the first case shows.
                w.Set("markPoint", new List<long>());
                w.Set("oldMarkPoint", null);
            }
        }

        [Fact]
        public void HelpShowsTheVersionAndHandsTheWebSiteToTheDesktopsOpener()
        {
            // an opener of our own, first in PATH, writes down the address it gets
            string bin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The script and its output file live in one temp folder that the finally block
            // deletes.
            Directory.CreateDirectory(bin);
            string opened = Path.Combine(bin, "opened");
            string opener = Path.Combine(bin, "xdg-open");
            // The script writes its arguments to a .part file and then renames it, so the file
            // appears only when complete and the wait below never reads half a line.
            File.WriteAllText(opener, "#!/bin/sh\necho \"$@\" > " + opened + ".part && mv " + opened + ".part " + opened + "\n");
            // chmod +x makes the script runnable, and the test waits for chmod to finish before
            // going on.
            System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first in PATH makes this script the opener that is found.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (WindowHost w = new WindowHost())
                {
                    // The version dialog is answered, and its text is checked for the version.
                    w.Begin("versionInfoToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Contains("Version 1.1.0.", w.Answer(DialogResult.OK));
                    // The web site item starts the opener, and the argument the script writes down
                    // is compared with the site's address.
                    w.Call("ourWebSiteToolStripMenuItem_Click", null, EventArgs.Empty);
                    w.WaitUntil(() => File.Exists(opened), "the opener runs");
                    Assert.Equal("http://www.vendor.example/", File.ReadAllText(opened).Trim());
                }
            }
            finally
            {
                // PATH is restored and the folder removed even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }
    }
}
