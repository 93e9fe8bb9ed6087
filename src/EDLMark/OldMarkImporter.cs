using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace EDLMark
{
    /// <summary>
    /// Imports marks kept outside the audio file, one mark a line in the window's H:M:S.F notation
    /// (F counts frames of 1/75 s), into the audio file's own tag.
    /// </summary>
    public class OldMarkImporter : IDisposable
    {
        private volatile bool cancel;
        private Thread importThread;

        public void SetCancel(bool _cancel)
        {
            this.cancel = _cancel;
        }

        /// <summary>
        /// The marks of a mark file in milliseconds; a line that is not H:M:S.F is skipped.
        /// </summary>
        public List<long> ReadMarks(string _markFile)
        {
            List<long> marks = new List<long>();
            foreach (string line in File.ReadAllLines(_markFile))
            {
                string[] parts = line.Trim().Split(':', '.');
                int hour;
                int minute;
                int second;
                int frame;
                if (parts.Length == 4 && int.TryParse(parts[0], out hour) && int.TryParse(parts[1], out minute)
                    && int.TryParse(parts[2], out second) && int.TryParse(parts[3], out frame)
                    && minute < 60 && second < 60 && frame < 75)
                {
                    marks.Add(((hour * 60L + minute) * 60L + second) * 1000L + frame * 1000L / 75L);
                }
            }
            return marks;
        }

        /// <summary>
        /// Writes the marks of _markFile into the tag of _audioFile on a thread of its own, in place of
        /// the marks there, and reports through _progress (int percent, bool isFinish) on the
        /// calling thread's synchronization context: 100 when written, 0 when cancelled, -1 when the
        /// file could not be written.
        /// </summary>
        public bool Import(string _markFile, string _audioFile, Delegate _progress)
        {
            if (this.importThread != null && this.importThread.IsAlive)
            {
                return false;
            }
            this.cancel = false;
            SynchronizationContext context = SynchronizationContext.Current;
            this.importThread = new Thread(delegate()
            {
                int result = -1;
                try
                {
                    List<long> marks = this.ReadMarks(_markFile);
                    AudioTrack track = new AudioTrack();
                    if (!this.cancel && track.LoadFromPath(_audioFile))
                    {
                        track.ClearOffsets();
                        marks.Sort();
                        foreach (long mark in marks)
                        {
                            track.AddOffset(mark);
                        }
                        result = this.cancel ? 0 : track.SaveToPath(_audioFile) ? 100 : -1;
                    }
                    else if (this.cancel)
                    {
                        result = 0;
                    }
                }
                catch (Exception)
                {
                    result = -1;
                }
                if (context != null)
                {
                    context.Post(delegate(object _state) { _progress.DynamicInvoke(result, true); }, null);
                }
                else
                {
                    _progress.DynamicInvoke(result, true);
                }
            });
            this.importThread.IsBackground = true;
            this.importThread.Start();
            return true;
        }

        public void Dispose()
        {
            if (this.importThread != null)
            {
                this.importThread.Join();
                this.importThread = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
