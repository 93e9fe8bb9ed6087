/*
 * Checks two window parts on their own. The first is settings, where CSharpUtility.SaveSettings
 * saves a ConfigData to a file and reads it back into a fresh object. The second is
 * FileSearcher.Searcher, whose search reports through a callback on its own schedule. Search turns
 * that callback into a blocking call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZenraVo.Tests
{
    public class WindowPartsTests
    {
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SettingsComeBackFromTheirFileAndAMissingFileKeepsTheDefaults()
        {
            string file = Path.Combine(NewFolder(), "Params.conf");
            CSharpUtility.SaveSettings missing = new CSharpUtility.SaveSettings(file);
            missing.GenericSettingsObject = new ConfigData();
            // The file does not exist yet, so loading leaves the object set beforehand as it was,
            // with its default size of 875 by 596.
            missing.LoadGeneric(typeof(ConfigData));
            Assert.Equal(new Size(875, 596), ((ConfigData)missing.GenericSettingsObject).MainWndSize);

            CSharpUtility.SaveSettings saved = new CSharpUtility.SaveSettings(file);
            saved.GenericSettingsObject = new ConfigData { MainWndSize = new Size(1000, 700), DirectoryName = "/music", Volume = 0.25f, FileListWidth1 = 123, SplitterDistance3 = 0.3f };
            saved.SaveGeneric();

            CSharpUtility.SaveSettings loaded = new CSharpUtility.SaveSettings(file);
            loaded.GenericSettingsObject = new ConfigData();
            // The type comes from the object already placed in GenericSettingsObject.
            loaded.LoadGeneric(loaded.GenericSettingsObject.GetType());
            ConfigData data = (ConfigData)loaded.GenericSettingsObject;
            Assert.Equal(new Size(1000, 700), data.MainWndSize);
            Assert.Equal("/music", data.DirectoryName);
            Assert.Equal(0.25f, data.Volume);
            Assert.Equal(123, data.FileListWidth1);
            Assert.Equal(0.3f, data.SplitterDistance3);
        }

        static List<FileInfo> Search(string folder)
        {
            FileSearcher.Searcher searcher = new FileSearcher.Searcher();
            searcher.SetSearchPatterns(new string[] { ".wav", ".mp3" }, SearchOption.TopDirectoryOnly);
            List<FileInfo> found = null;
            ManualResetEvent finished = new ManualResetEvent(false);
            // The callback sets the event, and the wait gives the search up to 5 seconds before
            // the assert fails.
            searcher.Search(folder, files => { found = files; finished.Set(); });
            Assert.True(finished.WaitOne(5000));
            searcher.Dispose();
            return found;
        }

        [Fact]
        public void SearcherListsOnlyTheWavAndMp3FilesOfTheFolder()
        {
            string folder = NewFolder();
            DateTime time = new DateTime(2020, 5, 6, 7, 8, 9);
            string[] names = { "b.mp3", "a.wav", "C.MP3", "d.txt", "e.wav.bak" };
            for (int i = 0; i < names.Length; i++)
            {
                string path = Path.Combine(folder, names[i]);
                // File i gets 100*(i+1) bytes and a write time i days after the base time, so
                // a.wav, at index 1, has 200 bytes and is dated a day later.
                File.WriteAllBytes(path, new byte[100 * (i + 1)]);
                File.SetLastWriteTime(path, time.AddDays(i));
            }
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllBytes(Path.Combine(folder, "sub", "f.wav"), new byte[1]);

            List<FileInfo> files = Search(folder);
            // C.MP3 matches ".mp3" despite its case, while d.txt, e.wav.bak and sub/f.wav are left
            // out. The result is in alphabetical order regardless of case, not in the order the
            // files were made.
            Assert.Equal(new[] { "a.wav", "b.mp3", "C.MP3" }, files.Select(f => f.Name));
            Assert.Equal(new long[] { 200, 100, 300 }, files.Select(f => f.Length));
            Assert.Equal(new[] { time.AddDays(1), time, time.AddDays(2) }, files.Select(f => f.LastWriteTime));

            // A folder that does not exist still calls back, with an empty list.
            Assert.Empty(Search(Path.Combine(folder, "gone")));
        }
    }
}
