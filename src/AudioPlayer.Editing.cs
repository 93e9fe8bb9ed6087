using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Writing files: Save (the marks into the file's tag), Save As, Combine and Divide. Each runs on
/// its own thread and reports through the progress callback: 0..100, then a finish; a failure
/// finishes with -1 (save), -2 (save as), -3 (combine) or -4 (divide), an interrupt with 0.
/// </summary>
public partial class AudioPlayer
{
    private Thread editThread;
    private volatile bool saveInterrupted;
    private volatile bool divideInterrupted;

    public bool IsEditing()
    {
        return editThread != null && editThread.IsAlive;
    }

    public void InterruptSave(bool _interrupt)
    {
        saveInterrupted = _interrupt;
    }

    public void InterruptDivide(bool _interrupt)
    {
        divideInterrupted = _interrupt;
    }

    /// <summary>
    /// Writes _marks (ms) into the tag of the open file, or, with a _path, into a copy of it there.
    /// The audio bytes stay as they are.
    /// </summary>
    public bool Save(string _path, long[] _marks)
    {
        string target = _path ?? sourcePath;
        bool copy = !string.Equals(Path.GetFullPath(target), Path.GetFullPath(sourcePath));
        return StartEdit(delegate() { SaveProc(target, _marks, copy, copy ? -2 : -1); });
    }

    /// <summary>
    /// Saves the open file over itself with no marks.
    /// </summary>
    public bool Combine()
    {
        return StartEdit(delegate() { SaveProc(sourcePath, new long[0], false, -3); });
    }

    /// <summary>
    /// Writes one file per piece beside the open one (its name with _1, _2, ... before the
    /// extension), cut at _cutPoints (ms, ascending): an mp3 on frame edges, a wave on sample
    /// frames. Piece i gets the marks _marks[i], counted from its own start.
    /// </summary>
    public bool Divide(List<long> _cutPoints, long[][] _marks)
    {
        long[] cuts = _cutPoints.ToArray();
        return StartEdit(delegate() { DivideProc(cuts, _marks); });
    }

    private bool StartEdit(ThreadStart _proc)
    {
        if (sourceKind == SourceKind.None || IsEditing())
        {
            return false;
        }
        saveInterrupted = false;
        divideInterrupted = false;
        editThread = new Thread(_proc);
        editThread.IsBackground = true;
        editThread.Start();
        return true;
    }

    private void SaveProc(string _target, long[] _marks, bool _copy, int _failure)
    {
        string source = sourcePath;
        string work = _copy ? _target + ".part" + Path.GetExtension(_target) : _target;
        bool saved = false;
        try
        {
            Post(progressCallback, null, 0, false);
            AudioTrack track = NewTrack(source, _marks);
            if (track != null)
            {
                if (_copy)
                {
                    File.Copy(source, work, true);
                }
                Post(progressCallback, null, 50, false);
                if (!saveInterrupted && track.SaveToPath(work))
                {
                    if (_copy)
                    {
                        File.Copy(work, _target, true);
                    }
                    saved = true;
                }
            }
        }
        catch (Exception ex)
        {
            lastError = ex.Message;
        }
        finally
        {
            if (_copy && File.Exists(work))
            {
                File.Delete(work);
            }
        }
        Post(progressCallback, null, saved ? 100 : saveInterrupted ? 0 : _failure, true);
    }

    /// <summary>
    /// The tag of _source with _marks (the unused slots, below 0, left out, the others in order).
    /// </summary>
    private static AudioTrack NewTrack(string _source, long[] _marks)
    {
        AudioTrack track = new AudioTrack();
        if (!track.LoadFromPath(_source))
        {
            return null;
        }
        long[] marks = (long[])_marks.Clone();
        Array.Sort(marks);
        track.ClearOffsets();
        foreach (long mark in marks)
        {
            if (mark >= 0L)
            {
                track.AddOffset(mark);
            }
        }
        return track;
    }

    private void DivideProc(long[] _cuts, long[][] _marks)
    {
        string source = sourcePath;
        List<string> written = new List<string>();
        bool divided = false;
        // The file as it is now: a save since it was opened may have moved its audio.
        BaseSource reading = NewSource(sourceKind);
        try
        {
            if (!reading.Load(source))
            {
                throw new IOException("Cannot read " + source);
            }
            long[] bounds = new long[_cuts.Length + 2];
            Array.Copy(_cuts, 0, bounds, 1, _cuts.Length);
            bounds[bounds.Length - 1] = endMilliseconds;
            string stem = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(source)), Path.GetFileNameWithoutExtension(source));
            for (int i = 0; i + 1 < bounds.Length && !divideInterrupted; i++)
            {
                string piece = stem + "_" + (i + 1) + Path.GetExtension(source);
                written.Add(piece);
                AudioTrack track = NewTrack(source, _marks[i]);
                if (track == null || !WritePiece(reading, source, piece, bounds[i], bounds[i + 1]) || !track.SaveToPath(piece))
                {
                    throw new IOException("Cannot write " + piece);
                }
                Post(progressCallback, null, (i + 1) * 100 / (bounds.Length - 1), false);
            }
            divided = !divideInterrupted;
        }
        catch (Exception ex)
        {
            lastError = ex.Message;
        }
        finally
        {
            reading.Dispose();
        }
        if (!divided)
        {
            foreach (string piece in written)
            {
                if (File.Exists(piece))
                {
                    File.Delete(piece);
                }
            }
        }
        Post(progressCallback, null, divided ? 100 : divideInterrupted ? 0 : -4, true);
    }

    /// <summary>
    /// Writes the audio of _start.._end (ms) of _source to _piece: the frames of an mp3 from the frame
    /// edge that ToFrameAligned gives, the sample frames of a wave under a header of its own.
    /// </summary>
    private bool WritePiece(BaseSource _reading, string _source, string _piece, long _start, long _end)
    {
        long from;
        long to;
        byte[] header = new byte[0];
        if (_reading is Mp3Source)
        {
            Mp3Source mp3 = (Mp3Source)_reading;
            FrameDecoder decoder = mp3.GetDecoder();
            int perFrame = decoder.GetSamplesPerFrame();
            from = decoder.GetFrameOffset((int)(mp3.ToFrameAligned(_start) / perFrame));
            to = decoder.GetFrameOffset(_end >= endMilliseconds ? (int)decoder.GetFrameLength() : (int)(mp3.ToFrameAligned(_end) / perFrame));
        }
        else
        {
            WaveSource wave = (WaveSource)_reading;
            ushort align = wave.GetBlockAlign();
            from = wave.GetDataOffset() + ToSample(_start) * align;
            to = wave.GetDataOffset() + (_end >= endMilliseconds ? wave.GetLengthSamples() : ToSample(_end)) * align;
            header = WaveHeader(align, to - from);
        }
        using (FileStream input = new FileStream(_source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        using (FileStream output = new FileStream(_piece, FileMode.Create, FileAccess.Write))
        {
            output.Write(header, 0, header.Length);
            input.Position = from;
            byte[] buffer = new byte[65536];
            for (long left = to - from; left > 0L; )
            {
                int read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                if (read <= 0)
                {
                    return false;
                }
                output.Write(buffer, 0, read);
                left -= read;
            }
        }
        return true;
    }

    /// <summary>
    /// The RIFF header, "fmt " chunk and "data" chunk header of a PCM wave of the open format.
    /// </summary>
    private byte[] WaveHeader(ushort _align, long _dataLength)
    {
        MemoryStream header = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(header);
        writer.Write(new char[] { 'R', 'I', 'F', 'F' });
        writer.Write((uint)(36L + _dataLength));
        writer.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
        writer.Write(16u);
        writer.Write((ushort)1);
        writer.Write(channels);
        writer.Write(sampleRate);
        writer.Write(sampleRate * _align);
        writer.Write(_align);
        writer.Write(bitsPerSample);
        writer.Write(new char[] { 'd', 'a', 't', 'a' });
        writer.Write((uint)_dataLength);
        writer.Flush();
        return header.ToArray();
    }
}
