/*
 * Plays audio from one of two source kinds, a wave source or an mp3 source, picked by sourceKind.
 * Most queries and commands are forwarded to whichever source is set, and they return false, 0,
 * Lowest or null when there is none. Each worker thread has its own stop flag. Its Stop method
 * sets the flag, polls IsAlive with 1 ms sleeps until the thread has ended, and only then disposes
 * readers, deletes temp files and clears buffers. Close calls these Stop methods in a fixed order
 * and then releases the sources. Volume is kept as a linear gain and is mapped to and from a
 * decibel step table with 10^(dB/20).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

public partial class AudioPlayer : IDisposable
{
    private int deviceNo;
    /// <summary>
    /// Gain remembered by SetVolume; GetVolume returns it only while no source is set.
    /// </summary>
    private float volume;
    private WaveSource waveSource;
    private Mp3Source mp3Source;
    /// <summary>
    /// Format of the open source; Close zeroes these four fields.
    /// </summary>
    private ushort channels;
    private uint sampleRate;
    private uint averageBitrate;
    private ushort bitsPerSample;
    /// <summary>
    /// endMilliseconds is the upper clamp in RoundToFrame.
    /// </summary>
    private long startMilliseconds;
    private long endMilliseconds;
    /// <summary>
    /// Frame lengths in samples; RoundToFrame picks one of the two by sourceKind.
    /// </summary>
    private double waveFrameSamples;
    private double mp3FrameSamples;
    /// <summary>
    /// Decides which of the two sources each forwarding method calls; None sends none of them
    /// anywhere.
    /// </summary>
    private SourceKind sourceKind;
    private string sourcePath;
    private Thread playbackWorker;
    private long[] peakData;
    private string peakTempFile;
    private string peakTempName;
    /// <summary>
    /// Set by StopPlaybackThread before it waits for playbackWorker to end; it stays set afterwards
    /// until SetStopRequested clears it.
    /// </summary>
    private bool stopRequested;
    private Thread readThread;
    private BlockReader blockReader;
    private FrameDecoder readDecoder;
    private long[] readData;
    private string readTempFile;
    private string readTempName;
    private bool readStopRequested;
    private Thread bufferThread;
    private long[] bufferData;
    private long[][] bufferChannels;
    private string[] bufferColors;
    private bool bufferStopRequested;
    private Thread outputThread;
    private AudioOutput output;
    private bool outputStopRequested;
    private Thread prefetchThread;
    private long prefetchStart;
    private long prefetchEnd;
    private int prefetchCount;
    private bool prefetchStopRequested;
    private string lastError;
    /// <summary>
    /// Decibel values, lowest first, built by InitVolumeSteps; an index into this list is a volume
    /// step.
    /// </summary>
    private List<int> volumeSteps;

    public static int GetDriverCount()
    {
        return NativeAudio.GetDeviceCount(0);
    }

    public static void ShutdownDriver()
    {
        NativeAudio.Shutdown();
    }

    /// <summary>
    /// Every field starts empty and no source is opened; volume starts at 1.0 (0 dB) and the step
    /// table is built last.
    /// </summary>
    public AudioPlayer(int deviceNo)
    {
        this.deviceNo = deviceNo;
        volume = 1f;
        waveSource = null;
        mp3Source = null;
        channels = 0;
        sampleRate = 0u;
        averageBitrate = 0u;
        bitsPerSample = 0;
        startMilliseconds = 0L;
        endMilliseconds = 0L;
        waveFrameSamples = 0d;
        mp3FrameSamples = 0d;
        sourceKind = SourceKind.None;
        sourcePath = null;
        playbackWorker = null;
        peakData = null;
        peakTempFile = null;
        peakTempName = null;
        fastStepCount = 0;
        stopRequested = false;
        readThread = null;
        blockReader = null;
        readDecoder = null;
        readData = null;
        readTempFile = null;
        readTempName = null;
        readCount = 0;
        readStopRequested = false;
        bufferThread = null;
        bufferData = null;
        bufferChannels = null;
        bufferColors = null;
        bufferCount = 0;
        bufferStopRequested = false;
        outputThread = null;
        output = null;
        outputState = 0;
        outputStopRequested = false;
        prefetchThread = null;
        prefetchStart = 0L;
        prefetchEnd = 0L;
        prefetchCount = 0;
        prefetchState = 0;
        prefetchStopRequested = false;
        lastError = string.Empty;
        volumeSteps = null;
        InitVolumeSteps();
    }

    /// <summary>
    /// Same as Close, with its result discarded.
    /// </summary>
    private void Destroy()
    {
        Close();
    }

    /// <summary>
    /// Stops playback and the reading threads before clearing format fields and releasing sources.
    /// If a source refuses release, this returns false early and leaves that source and any later
    /// one in place, though the format fields are already zeroed.
    /// </summary>
    public bool Close()
    {
        // A write of the file runs to its end first.
        while (IsEditing())
        {
            // Polls every millisecond; nothing is stopped until IsEditing reports false.
            Thread.Sleep(1);
        }
        StopPlaybackThread();
        StopBufferThread();
        StopReadThread();
        StopPlayback();
        ReleaseViews();
        sourcePath = null;
        sourceKind = SourceKind.None;
        endMilliseconds = 0L;
        startMilliseconds = 0L;
        bitsPerSample = 0;
        averageBitrate = 0u;
        sampleRate = 0u;
        channels = 0;
        if (mp3Source != null)
        {
            if (!mp3Source.Release())
            {
                return false;
            }
            // Dispose runs only after Release succeeded, and nulling the field makes a second
            // Close skip this source.
            mp3Source.Dispose();
            mp3Source = null;
        }
        if (waveSource != null)
        {
            if (!waveSource.Release())
            {
                return false;
            }
            waveSource.Dispose();
            waveSource = null;
        }
        return true;
    }

    /// <summary>
    /// False when no source is set.
    /// </summary>
    public bool IsSourceReady()
    {
        bool ready = false;
        if (sourceKind == SourceKind.Wave)
        {
            ready = waveSource.IsReady();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            ready = mp3Source.IsReady();
        }
        return ready;
    }

    /// <summary>
    /// False for a wave source or no source; for mp3 the answer comes from the source's decoder.
    /// </summary>
    public bool IsMp3Finished()
    {
        if (sourceKind != SourceKind.Mp3)
        {
            return false;
        }
        return mp3Source.GetDecoder().IsFinished();
    }

    /// <summary>
    /// Sets the flag, waits for the worker to end, then drops the peak temp file and peak data.
    /// Always returns true.
    /// </summary>
    public bool StopPlaybackThread()
    {
        stopRequested = true;
        if (playbackWorker != null)
        {
            while (playbackWorker.IsAlive)
            {
                Thread.Sleep(1);
            }
            playbackWorker = null;
        }
        peakTempName = null;
        // The temp file is deleted only after the wait, when the worker has ended.
        if (peakTempFile != null)
        {
            File.Delete(peakTempFile);
            peakTempFile = null;
        }
        peakData = null;
        fastStepCount = 0;
        return true;
    }

    public bool IsPlaybackThreadAlive()
    {
        return playbackWorker != null && playbackWorker.IsAlive;
    }

    public void SetStopRequested(bool _requested)
    {
        stopRequested = _requested;
    }

    public SourceKind GetSourceKind()
    {
        return sourceKind;
    }

    public string GetSourcePath()
    {
        return sourcePath;
    }

    /// <summary>
    /// Sets the flag, waits for readThread to end, then disposes the block reader and decoder,
    /// deletes the read temp file and clears readData. Always returns true.
    /// </summary>
    public bool StopReadThread()
    {
        readStopRequested = true;
        if (readThread != null)
        {
            while (readThread.IsAlive)
            {
                Thread.Sleep(1);
            }
            readThread = null;
        }
        if (blockReader != null)
        {
            blockReader.Dispose();
            blockReader = null;
        }
        if (readDecoder != null)
        {
            readDecoder.Dispose();
            readDecoder = null;
        }
        readTempName = null;
        if (readTempFile != null)
        {
            File.Delete(readTempFile);
            readTempFile = null;
        }
        readData = null;
        readCount = 0;
        return true;
    }

    public bool IsReadThreadAlive()
    {
        return readThread != null && readThread.IsAlive;
    }

    public void SetReadStopRequested(bool _requested)
    {
        readStopRequested = _requested;
    }

    /// <summary>
    /// Same pattern as the other Stop methods. Each per-channel array is cleared before the outer
    /// array is dropped. Always returns true.
    /// </summary>
    public bool StopBufferThread()
    {
        bufferStopRequested = true;
        if (bufferThread != null)
        {
            while (bufferThread.IsAlive)
            {
                Thread.Sleep(1);
            }
            bufferThread = null;
        }
        bufferData = null;
        if (bufferChannels != null)
        {
            for (int i = 0; i < bufferChannels.Length; i++)
            {
                bufferChannels[i] = null;
            }
            bufferChannels = null;
        }
        bufferColors = null;
        bufferCount = 0;
        return true;
    }

    public bool IsBufferThreadAlive()
    {
        return bufferThread != null && bufferThread.IsAlive;
    }

    public void SetBufferStopRequested(bool _requested)
    {
        bufferStopRequested = _requested;
    }

    public ushort GetChannels()
    {
        return channels;
    }

    public uint GetSampleRateValue()
    {
        return sampleRate;
    }

    public uint GetAverageBitrate()
    {
        return averageBitrate;
    }

    public ushort GetBitsPerSampleValue()
    {
        return bitsPerSample;
    }

    public long GetStartMilliseconds()
    {
        return startMilliseconds;
    }

    public long GetEndMilliseconds()
    {
        return endMilliseconds;
    }

    public double GetWaveFrameSamples()
    {
        return waveFrameSamples;
    }

    public double GetMp3FrameSamples()
    {
        return mp3FrameSamples;
    }

    /// <summary>
    /// Like the other forwarding queries below, this returns false when sourceKind is None.
    /// </summary>
    public bool HasReachedEnd()
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.HasReachedEnd();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.HasReachedEnd();
        }
        return result;
    }

    public bool IsLooping()
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.IsLooping();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.IsLooping();
        }
        return result;
    }

    public bool IsPrefetched()
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.IsPrefetched();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.IsPrefetched();
        }
        return result;
    }

    /// <summary>
    /// Returns the source's own TryResync result. The seek that follows does not change it.
    /// </summary>
    public bool TryResync()
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.TryResync();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.TryResync();
        }
        // The seek runs for a wave source, for no source (where SeekToSample just returns false),
        // and for mp3 only while its decoder is not finished.
        if (sourceKind != SourceKind.Mp3 || !mp3Source.GetDecoder().IsFinished())
        {
            // The current position, passed through PositionToBlock and then ToSample, gives the
            // target sample; the seek's own result is discarded.
            SeekToSample(ToSample(PositionToBlock(GetPosition())));
        }
        return result;
    }

    /// <summary>
    /// Calls Open on the source, which resets its priority and seeks to sample 0.
    /// </summary>
    public bool OpenSource()
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.Open();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.Open();
        }
        return result;
    }

    /// <summary>
    /// Lowest when no source is set.
    /// </summary>
    public Priority GetPriority()
    {
        Priority priority = Priority.Lowest;
        if (sourceKind == SourceKind.Wave)
        {
            priority = waveSource.GetPriority();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            priority = mp3Source.GetPriority();
        }
        return priority;
    }

    /// <summary>
    /// False when no source is set; otherwise the source's own seek result.
    /// </summary>
    public bool SeekToSample(long _sample)
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.SeekToSample(_sample);
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.SeekToSample(_sample);
        }
        return result;
    }

    /// <summary>
    /// 現在の再生位置を取得する.
    /// </summary>
    /// <returns></returns>
    public long GetPosition()
    {
        long position = 0L;
        // outputState is reset to 0 by StopPlayback, after which the position comes from the
        // source again.
        if (outputState != 0)
        {
            // While playing, the source reads ahead of what has been played.
            position = playedSample;
        }
        else if (sourceKind == SourceKind.Wave)
        {
            position = waveSource.GetPosition();
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            position = mp3Source.GetPosition();
        }
        return position;
    }

    /// <summary>
    /// False when no source is set.
    /// </summary>
    public bool IsSampleValid(long _sample)
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.IsSampleValid(_sample);
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.IsSampleValid(_sample);
        }
        return result;
    }

    /// <summary>
    /// Converts a millisecond time to samples, rounds to the nearest frame, and converts back to
    /// milliseconds. The frame length comes from the per-kind frame field. A time at or after
    /// endMilliseconds, the end of the file, returns endMilliseconds unchanged, and with no source the result
    /// is 0. Example: at 44100 Hz with a frame of 1152, 100 ms is 4410 samples. The remainder is
    /// 954, which is more than 576, so the value rounds up to 4608 samples, giving 104 ms.
    /// </summary>
    public long RoundToFrame(long _time)
    {
        if (_time >= endMilliseconds)
        {
            return endMilliseconds;
        }
        double frame;
        if (sourceKind == SourceKind.Wave)
        {
            frame = waveFrameSamples;
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            frame = mp3FrameSamples;
        }
        else
        {
            return 0L;
        }
        double rate = sampleRate;
        double samples = _time * rate / 1000d;
        // FMod truncates toward zero, so a negative time gives a negative remainder, which never
        // exceeds half a frame, and the value is cut toward zero.
        double remainder = FMod(samples, frame);
        samples = samples - remainder;
        if (remainder > frame * 0.5)
        {
            samples = samples + frame;
        }
        // Adding 0.5 before the cast rounds a positive millisecond value to the nearest whole,
        // e.g. 104.49 + 0.5 gives 104.
        return (long)(samples * 1000d / rate + 0.5);
    }

    /// <summary>
    /// 指定した倍率に音量を設定する.
    /// </summary>
    /// <param name="_volume"></param>
    /// <returns></returns>
    public bool SetVolume(float _volume)
    {
        // The field is written before forwarding, so the value is kept even when no source is set,
        // in which case the result is true.
        volume = _volume;
        if (sourceKind == SourceKind.Wave)
        {
            return waveSource.SetVolume(_volume);
        }
        if (sourceKind == SourceKind.Mp3)
        {
            return mp3Source.SetVolume(_volume);
        }
        return true;
    }

    /// <summary>
    /// 現在の音量を取得する.
    /// </summary>
    /// <returns></returns>
    public float GetVolume()
    {
        // A set source's gain wins over the stored field.
        if (sourceKind == SourceKind.Wave)
        {
            return waveSource.GetVolume();
        }
        if (sourceKind == SourceKind.Mp3)
        {
            return mp3Source.GetVolume();
        }
        return volume;
    }

    /// <summary>
    /// The index is clamped to 0..Count-1, then turned into a gain by 10^(dB/20). Step 25 is -20
    /// dB, giving 0.1. Step 45 is 0 dB, giving 1.0. Step 0 is -10000 dB, whose power underflows to
    /// a gain of 0.
    /// </summary>
    public bool SetVolumeStep(int _index)
    {
        if (_index < 0)
        {
            _index = 0;
        }
        else if (_index >= volumeSteps.Count)
        {
            _index = volumeSteps.Count - 1;
        }
        return SetVolume((float)Math.Pow(10d, volumeSteps[_index] / 20d));
    }

    /// <summary>
    /// Clamps the ratio to 0..1 and maps it to the nearest step index. With 46 steps, a ratio of
    /// 0.5 gives (45 * 0.5 + 0.5) = 23 after truncation, which is -22 dB.
    /// </summary>
    public bool SetVolumeFraction(float _ratio)
    {
        if (_ratio < 0f)
        {
            _ratio = 0f;
        }
        else if (_ratio > 1f)
        {
            _ratio = 1f;
        }
        // A ratio of 0 gives index 0, which is silence; a ratio of 1 gives the last index, 45,
        // which is 0 dB.
        int index = (int)((volumeSteps.Count - 1) * (double)_ratio + 0.5);
        return SetVolume((float)Math.Pow(10d, volumeSteps[index] / 20d));
    }

    /// <summary>
    /// Turns the current gain back into dB, then looks for the pair of neighbouring steps that
    /// brackets it. It picks the nearer one, and on a tie the lower. Example: gain 0.5 is about
    /// -6.02 dB, which lies between -7 and -6 and is nearer -6, so the result is step 39.
    /// </summary>
    public int GetVolumeStep()
    {
        double db = Math.Log10(GetVolume()) * 20d;
        // A gain of 0 gives log10 = -infinity, which lands here together with anything below -60
        // dB.
        if (db < -60d)
        {
            return 0;
        }
        int last = volumeSteps.Count - 1;
        int step = 0;
        for (int i = 1; i < last; i++)
        {
            if (db >= volumeSteps[i] && db <= volumeSteps[i + 1])
            {
                if (Math.Abs(db - volumeSteps[i]) <= Math.Abs(db - volumeSteps[i + 1]))
                {
                    step = i;
                }
                else
                {
                    step = i + 1;
                }
                break;
            }
        }
        return step;
    }

    public float GetVolumeFraction()
    {
        // Step divided by the last index, e.g. step 23 of 45 gives about 0.511.
        return (float)((double)GetVolumeStep() / (volumeSteps.Count - 1));
    }

    /// <summary>
    /// 停止する.
    /// </summary>
    /// <returns></returns>
    public bool StopPlayback()
    {
        // Prefetch is stopped before the output thread so the output never waits on a prefetch
        // that is still running. The output is disposed only after its thread has exited. A
        // paused (suspended) output thread is resumed first, so that it can let go of the lock
        // and end.
        if (outputThread != null && (outputThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
        {
            outputThread.Resume();
        }
        StopPrefetch();
        outputStopRequested = true;
        if (outputThread != null)
        {
            while (outputThread.IsAlive)
            {
                Thread.Sleep(1);
            }
            outputThread = null;
        }
        if (output != null)
        {
            output.Dispose();
            output = null;
        }
        // Reset so that GetPosition reads from the source instead of the played-sample count.
        outputState = 0;
        return true;
    }

    /// <summary>
    /// 一時停止する.
    /// </summary>
    /// <returns></returns>
    public bool PausePlayback()
    {
        if (outputThread == null)
        {
            return false;
        }
        // Thread.Suspend halts the thread wherever it happens to be. Resume has to be called on
        // the same thread object; StopPlayback resumes it before it waits for the thread to end.
        outputThread.Suspend();
        return true;
    }

    /// <summary>
    /// 一時停止解除する.
    /// </summary>
    /// <returns></returns>
    public bool ResumePlayback()
    {
        if (outputThread == null)
        {
            return false;
        }
        // Meant to follow PausePlayback; Thread.Resume throws ThreadStateException on a thread
        // that is not suspended.
        outputThread.Resume();
        return true;
    }

    /// <summary>
    /// 再生中か取得する.
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        // True only while the output thread exists and has not ended.
        return outputThread != null && outputThread.IsAlive;
    }

    /// <summary>
    /// A suspended prefetch thread is resumed first so it can run to its end; the wait then polls
    /// every millisecond. Always returns true.
    /// </summary>
    public bool StopPrefetch()
    {
        prefetchStopRequested = true;
        if (prefetchThread != null)
        {
            if ((prefetchThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                prefetchThread.Resume();
            }
            while (prefetchThread.IsAlive)
            {
                Thread.Sleep(1);
            }
            prefetchThread = null;
        }
        prefetchState = 0;
        return true;
    }

    public bool PausePrefetch()
    {
        if (prefetchThread == null)
        {
            return false;
        }
        prefetchThread.Suspend();
        return true;
    }

    public bool ResumePrefetch()
    {
        if (prefetchThread == null)
        {
            return false;
        }
        prefetchThread.Resume();
        return true;
    }

    public bool IsPrefetchAlive()
    {
        return prefetchThread != null && prefetchThread.IsAlive;
    }

    /// <summary>
    /// The index is passed to the source unchanged; null when no source is set.
    /// </summary>
    public Bitmap GetWaveform(int _index)
    {
        if (sourceKind == SourceKind.Wave)
        {
            return waveSource.GetWaveform(_index);
        }
        if (sourceKind == SourceKind.Mp3)
        {
            return mp3Source.GetWaveform(_index);
        }
        return null;
    }

    public string GetLastError()
    {
        return lastError;
    }

    /// <summary>
    /// sourceKind and the matching source must be set before this is called; with None it returns
    /// false and loads nothing.
    /// </summary>
    private bool LoadSource(string _filePath)
    {
        bool result = false;
        if (sourceKind == SourceKind.Wave)
        {
            result = waveSource.Load(_filePath);
        }
        else if (sourceKind == SourceKind.Mp3)
        {
            result = mp3Source.Load(_filePath);
        }
        return result;
    }

    /// <summary>
    /// The mp3 source is released first, and the wave source is tried only if that succeeds or
    /// there is no mp3 source. With neither source present the result is true.
    /// </summary>
    private bool ReleaseSources()
    {
        bool result = false;
        if (mp3Source == null || mp3Source.ReleaseSources())
        {
            if (waveSource == null || waveSource.ReleaseSources())
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds 46 entries. Index 0 is a silence entry, indexes 1 to 4 are -60, -55, -50 and -45 dB
    /// in 5 dB steps, and indexes 5 to 45 run from -40 to 0 dB in 1 dB steps.
    /// </summary>
    private void InitVolumeSteps()
    {
        volumeSteps = new List<int>();
        // At -10000 dB, 10^(dB/20) underflows to a gain of 0.
        volumeSteps.Add(-10000);
        for (int i = -60; -40 > i; i += 5)
        {
            volumeSteps.Add(i);
        }
        for (int i = -40; 0 >= i; i++)
        {
            volumeSteps.Add(i);
        }
    }

    /// <summary>
    /// Remainder with the quotient truncated by the long cast, e.g. FMod(4410, 1152) = 4410 - 3 *
    /// 1152 = 954.
    /// </summary>
    double FMod(double _value, double _divisor)
    {
        return _value - (long)(_value / _divisor) * _divisor;
    }

    /// <summary>
    /// Only the managed path does anything; false does nothing here.
    /// </summary>
    protected virtual void Dispose(bool _disposing)
    {
        if (_disposing)
        {
            Close();
        }
    }

    /// <summary>
    /// Only the managed path is taken, and it closes the player. The class has no finalizer, but
    /// suppressing one is harmless.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public enum Priority { High = 4, AboveNormal = 3, Normal = 2, Low = 1, Lowest = 0, }

public enum SourceKind { Mp3 = 2, Wave = 1, None = 0, }
