using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FileSearcher
{
    /// <summary>
    /// Receives the files a search found, on the searcher's thread.
    /// </summary>
    public delegate void SearchCallback(List<FileInfo> _files);

    /// <summary>
    /// Lists the files of a folder whose extension is one of the search patterns (".wav"),
    /// whatever its case, on a thread of its own.
    /// </summary>
    public class Searcher : IDisposable
    {
        private string[] patterns = new string[0];
        private SearchOption option = SearchOption.TopDirectoryOnly;
        // Stops the running search; a new search or Dispose cancels it.
        private CancellationTokenSource running;

        public void SetSearchPatterns(string[] _patterns, SearchOption _option)
        {
            patterns = _patterns;
            option = _option;
        }

        /// <summary>
        /// Starts listing _folder and calls _onFinished with the files found, sorted by name. A
        /// search still running is stopped and never calls back. A folder that does not exist or
        /// can't be read gives an empty list.
        /// </summary>
        public void Search(string _folder, SearchCallback _onFinished)
        {
            StopRunning();
            running = new CancellationTokenSource();
            CancellationToken stop = running.Token;
            string[] extensions = patterns;
            SearchOption searchOption = option;
            Thread thread = new Thread(() =>
            {
                List<FileInfo> files = new List<FileInfo>();
                try
                {
                    foreach (FileInfo file in new DirectoryInfo(_folder).EnumerateFiles("*", searchOption))
                    {
                        if (stop.IsCancellationRequested)
                        {
                            return;
                        }
                        if (Array.Exists(extensions, e => string.Equals(e, file.Extension, StringComparison.OrdinalIgnoreCase)))
                        {
                            files.Add(file);
                        }
                    }
                }
                catch (Exception)
                {
                    files.Clear();
                }
                files.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
                if (!stop.IsCancellationRequested)
                {
                    _onFinished(files);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Stops a running search without waiting for it.
        /// </summary>
        public void Dispose()
        {
            StopRunning();
        }

        private void StopRunning()
        {
            if (running != null)
            {
                running.Cancel();
            }
        }
    }
}
