using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZenraVo.Tests
{
    public class WindowTests
    {
        // A 44.1 kHz 16-bit stereo wave of a 440 Hz sine, _ms long.
        static string Wav(string _folder, string _name, int _ms = 1000)
        {
            string path = Path.Combine(_folder, _name);
            int frames = 44100 * _ms / 1000;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + frames * 4);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write(44100);
                w.Write(44100 * 4);
                w.Write((short)4);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(frames * 4);
                for (int i = 0; i < frames; i++)
                {
                    short v = (short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 44100));
                    w.Write(v);
                    w.Write(v);
                }
            }
            return path;
        }

        static long[] Marks(string _path)
        {
            AudioTrack t = new AudioTrack();
            Assert.True(t.LoadFromPath(_path), _path);
            return Enumerable.Range(0, t.GetCount()).Select(i => t[i]).ToArray();
        }

        static void SetMarks(string _path, params long[] _marks)
        {
            AudioTrack t = new AudioTrack();
            Assert.True(t.LoadFromPath(_path), _path);
            t.ClearOffsets();
            foreach (long mark in _marks)
            {
                t.AddOffset(mark);
            }
            Assert.True(t.SaveToPath(_path));
        }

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
                w.WaitUntil(() => w.Get<DataView>("dataViewFileList").Count == 2, "the list is filled");
                Assert.Equal(new[] { "a.mp3", "b.wav" }, w.Run(() => w.Get<DataView>("dataViewFileList").Cast<DataRowView>().Select(r => (string)r["FileName"]).ToArray()));
                Assert.Equal(w.Folder, w.Get<TextBox>("textBox_directoryName").Text);
                w.Run(() => w.Form.Size = new Size(900, 650));
                w.CloseWindow();
                ConfigData conf = WindowHost.ReadConf();
                Assert.Equal(new Size(900, 650), conf.MainWndSize);
                Assert.Equal(w.Folder, conf.DirectoryName);
            }
        }

        static MouseEventArgs Left(int _x)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, _x, 5, 0);
        }

        static long[] LiveMarks(WindowHost _w)
        {
            return _w.Run(() => _w.Get<List<long>>("markPoint").Where(m => m >= 0).OrderBy(m => m).ToArray());
        }

        [Fact]
        public void OpenFromTheListOrADropFillsTheLabelsWaveformsAndMarksAndEnablesTheControls()
        {
            using (WindowHost w = new WindowHost(folder => Wav(folder, "a.wav")))
            {
                string path = Path.Combine(w.Folder, "a.wav");
                SetMarks(path, 200, 600);
                w.WaitUntil(() => w.Get<DataGridView>("dataGridView_fileList").Rows.Count == 1, "the list is filled");
                w.Call("dataGridView_fileList_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                w.WaitIdle();
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);
                Assert.Equal("WAVE", w.Get<Label>("label_type2").Text);
                Assert.Equal("44.1kHz", w.Get<Label>("label_samplesPerSec2").Text);
                Assert.Equal("000:00:01.00", w.Get<Label>("label_duration2").Text);
                Assert.NotNull(w.Get<Bitmap>("bitmap_mixedLR"));
                Assert.NotNull(w.Get<Bitmap>("bitmap_L"));
                Assert.NotNull(w.Get<Bitmap>("bitmap_R"));
                Assert.Equal(new long[] { 200, 600 }, w.Get<List<long>>("markPoint"));
                Assert.Equal(2, w.Get<List<Label>>("marker").Count);
                Assert.Equal(new[] { "000:00:00.15", "000:00:00.45" }, w.Run(() => w.Get<DataView>("dataViewMarkPoint").Cast<DataRowView>().Select(r => (string)r[1]).ToArray()));
                foreach (string name in new[] { "label_play", "label_saveAs", "label_save", "label_mark", "label_divide", "label_combine", "label_enlarge", "pictureBox_mixedLR" })
                {
                    Assert.True(w.Get<Control>(name).Enabled, name);
                }
                Assert.False(w.Get<Control>("label_reduce").Enabled);
                Assert.False(w.Get<Form>("prgrsDlg").Visible);

                string mp3 = Path.Combine(w.Folder, "b.mp3");
                File.Copy(WindowHost.Data("mono.mp3"), mp3);
                DataObject drop = new DataObject(DataFormats.FileDrop, new[] { mp3 });
                w.Call("Form1_DragDrop", null, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                w.WaitIdle();
                Assert.Equal("b.mp3", w.Get<Label>("label_filename").Text);
                Assert.Equal("MP3", w.Get<Label>("label_type2").Text);
                Assert.Empty(w.Get<List<long>>("markPoint"));
                Assert.Empty(w.Get<List<Label>>("marker"));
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
                w.Player.Seek(600);
                w.Call("UserAddMark");

                IAsyncResult open = w.Begin("Open", b);
                Assert.Contains("a.wav", w.Answer(DialogResult.Cancel));
                Assert.False((bool)w.End(open));
                Assert.Equal("a.wav", w.Get<Label>("label_filename").Text);

                open = w.Begin("Open", b);
                w.Answer(DialogResult.Yes);
                w.End(open);
                w.WaitUntil(() => w.Get<Label>("label_filename").Text == "b.wav", "b.wav opens after the save");
                w.WaitIdle();
                Assert.Equal(new long[] { 200, 600 }, Marks(a));

                w.Player.Seek(100);
                w.Call("UserAddMark");
                open = w.Begin("Open", a);
                w.Answer(DialogResult.No);
                Assert.True((bool)w.End(open));
                w.WaitIdle();
                Assert.Empty(Marks(b));
                Assert.Equal(new long[] { 200, 600 }, LiveMarks(w));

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
                Assert.False(w.Player.IsReadOnly());
                Assert.False(w.Get<Control>("label_play").Enabled);

                w.Open(a);
                w.Player.Seek(300);
                w.Call("UserAddMark");
                close = w.Begin("Close");
                w.Answer(DialogResult.No);
                Assert.True((bool)w.End(close));
                Assert.Equal(new long[] { 0, 200, 600 }, Marks(a));
                Assert.Empty(w.Get<List<long>>("markPoint"));
            }
        }
    }
}
