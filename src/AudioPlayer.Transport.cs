using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

/// <summary>
/// The player's threads and the calls the window makes. Positions and lengths that the window
/// passes are milliseconds; the sources count sample frames.
/// </summary>
public partial class AudioPlayer
{
    private const int BlockFrames = 1024;
    private const int QueuedBlocks = 3;
    private const int FastStepMilliseconds = 500;

    // Steps taken by Forward or Rewind.
    private int fastStepCount;
    // Milliseconds of readData filled by the read thread.
    private volatile int readCount;
    // Milliseconds of readData fed into the waveform by the buffer thread.
    private int bufferCount;
    // 0 no output, 1 playing.
    private volatile int outputState;
    // 0 idle, 1 reading ahead, 2 the source reached its end.
    private volatile int prefetchState;

    private object sync = new object();
    private volatile PlayerStatus status;
    private Queue<float[]> prefetchBlocks = new Queue<float[]>();
    private long playedSample;
    private int fastDirection;
    private ChartRenderer renderer;
    private ChartRenderer rangeRenderer;
    private int rendererWidth;
    private int rendererHeight;
    private LevelMeter[] meters;
    private Delegate createBitmapCallback;
    private Delegate drawBitmapCallback;
    private Delegate progressCallback;
    private SynchronizationContext context;

    /// <summary>
    /// The window's callbacks: createBitmap(ChartRenderer, bool isFinish) gets the whole file's
    /// waveform, drawBitmap(ChartRenderer, bool) a zoomed range, progress(int percent, bool
    /// isFinish) the progress of a load or an edit (a negative percent is a failure).
    /// </summary>
    public void SetCallbacks(Delegate _createBitmap, Delegate _drawBitmap, Delegate _progress)
    {
        createBitmapCallback = _createBitmap;
        drawBitmapCallback = _drawBitmap;
        progressCallback = _progress;
    }

    /// <summary>
    /// Loads a .wav or .mp3 file, then reads it whole on the read and buffer threads, which hand
    /// the waveform (of _width x _height) and the progress to the callbacks. Callbacks run on the
    /// thread that calls Open when it has a synchronization context (the window's), else on the
    /// worker. False when the file can't be loaded.
    /// </summary>
    public bool Open(string _path, int _width, int _height)
    {
        Close();
        bool wave = string.Equals(Path.GetExtension(_path), ".wav", StringComparison.OrdinalIgnoreCase);
        SourceKind kind = wave ? SourceKind.Wave : SourceKind.Mp3;
        BaseSource source = NewSource(kind);
        BaseSource reading = NewSource(kind);
        if (!source.Load(_path) || !reading.Load(_path))
        {
            source.Dispose();
            reading.Dispose();
            lastError = "Cannot open " + _path;
            return false;
        }
        sourcePath = _path;
        channels = source.GetChannelCount();
        sampleRate = source.GetSampleRate();
        bitsPerSample = source.GetBitsPerSample();
        startMilliseconds = 0L;
        // The samples of one frame: 1/75 s of a wave, the frame of an mp3.
        waveFrameSamples = sampleRate / 75d;
        if (wave)
        {
            waveSource = (WaveSource)source;
            sourceKind = SourceKind.Wave;
            averageBitrate = sampleRate * channels * bitsPerSample / 1000u;
            endMilliseconds = ToMilliseconds(source.GetLengthSamples());
        }
        else
        {
            mp3Source = (Mp3Source)source;
            sourceKind = SourceKind.Mp3;
            FrameDecoder decoder = mp3Source.GetDecoder();
            averageBitrate = decoder.GetBitrate();
            mp3FrameSamples = decoder.GetSamplesPerFrame();
            endMilliseconds = ToMilliseconds(decoder.GetSampleCount());
        }
        source.SetVolume(volume);
        meters = new LevelMeter[] { new LevelMeter(8, 200), new LevelMeter(8, 200) };
        rendererWidth = Math.Max(_width, 1);
        rendererHeight = Math.Max(_height, 1);
        context = SynchronizationContext.Current;
        status = PlayerStatus.Stopped;

        readData = new long[endMilliseconds + 1];
        readCount = 0;
        readStopRequested = false;
        blockReader = new BlockReader(reading, BlockFrames);
        readThread = new Thread(ReadProc);
        readThread.IsBackground = true;
        bufferCount = 0;
        bufferStopRequested = false;
        bufferThread = new Thread(BufferProc);
        bufferThread.IsBackground = true;
        readThread.Start();
        bufferThread.Start();
        return true;
    }

    /// <summary>
    /// Reads the whole file once and keeps, for each millisecond, the highest and lowest sample of
    /// each channel (a mono file's one channel stands for both).
    /// </summary>
    private void ReadProc()
    {
        float[] left = new float[BlockFrames];
        float[] right = new float[BlockFrames];
        float[] bin = { -1f, 1f, -1f, 1f };
        long sample = 0L;
        long current = 0L;
        bool empty = true;
        while (!readStopRequested)
        {
            int frames = blockReader.ReadBlock(left, right);
            if (frames == 0)
            {
                break;
            }
            for (int i = 0; i < frames; i++)
            {
                long ms = Math.Min((sample + i) * 1000L / sampleRate, readData.Length - 1);
                if (ms != current && !empty)
                {
                    readData[current] = Pack(bin);
                    readCount = (int)ms;
                    bin[0] = -1f;
                    bin[1] = 1f;
                    bin[2] = -1f;
                    bin[3] = 1f;
                }
                current = ms;
                empty = false;
                bin[0] = Math.Max(bin[0], left[i]);
                bin[1] = Math.Min(bin[1], left[i]);
                bin[2] = Math.Max(bin[2], right[i]);
                bin[3] = Math.Min(bin[3], right[i]);
            }
            sample += frames;
        }
        if (!empty)
        {
            readData[current] = Pack(bin);
        }
        readCount = readStopRequested ? readCount : readData.Length;
    }

    private static long Pack(float[] _bin)
    {
        long packed = 0L;
        for (int i = 0; i < 4; i++)
        {
            packed |= (long)(ushort)(short)(_bin[i] * 32767f) << (16 * i);
        }
        return packed;
    }

    private static float Unpack(long _packed, int _index)
    {
        return (short)(_packed >> (16 * _index)) / 32767f;
    }

    /// <summary>
    /// Feeds the read milliseconds into the whole file's waveform as they come, hands it to the
    /// createBitmap callback at every quarter and at the end, and reports the load's progress.
    /// </summary>
    private void BufferProc()
    {
        int total = readData.Length;
        int mask = channels == 1 ? 5 : 7;
        ChartRenderer chart = NewRenderer(total * 2L, mask);
        renderer = chart;
        float[] primary = new float[2048];
        float[] secondary = new float[2048];
        int reported = -1;
        while (!bufferStopRequested && bufferCount < total)
        {
            int available = Math.Min(readCount, bufferCount + primary.Length / 2);
            if (available <= bufferCount)
            {
                if (!IsReadThreadAlive() && readCount <= bufferCount)
                {
                    break;
                }
                Thread.Sleep(5);
                continue;
            }
            Feed(chart, bufferCount, available, primary, secondary);
            bufferCount = available;
            int percent = (int)((long)bufferCount * 100 / total);
            if (percent / 25 != reported / 25 && percent < 100)
            {
                Render(chart, total * 2L, mask);
                Post(createBitmapCallback, chart, chart, false);
            }
            if (percent != reported)
            {
                Post(progressCallback, chart, percent, false);
                reported = percent;
            }
        }
        Render(chart, total * 2L, mask);
        Post(createBitmapCallback, chart, chart, true);
        Post(progressCallback, chart, bufferStopRequested || readStopRequested ? 0 : 100, true);
    }

    /// <summary>
    /// A waveform of _length samples at the open size, with a whole number of level entries per
    /// pixel column (at most 8, and not more entries than samples where the length allows).
    /// </summary>
    private ChartRenderer NewRenderer(long _length, int _mask)
    {
        long perColumn = Math.Max(1L, Math.Min(8L, _length / rendererWidth));
        return new ChartRenderer(_length, (int)(perColumn * rendererWidth), rendererWidth, rendererHeight, _mask);
    }

    private void Feed(ChartRenderer _chart, int _from, int _to, float[] _primary, float[] _secondary)
    {
        int count = 0;
        for (int ms = _from; ms < _to; ms++)
        {
            long packed = readData[ms];
            _primary[count] = Unpack(packed, 0);
            _primary[count + 1] = Unpack(packed, 1);
            _secondary[count] = Unpack(packed, 2);
            _secondary[count + 1] = Unpack(packed, 3);
            count += 2;
        }
        lock (_chart)
        {
            _chart.AddBlock(_primary, _secondary, count);
        }
    }

    private void Render(ChartRenderer _chart, long _length, int _mask)
    {
        lock (_chart)
        {
            _chart.ConfigureRange(0L, _length, rendererWidth, _mask);
        }
    }

    /// <summary>
    /// Runs a callback on the window's thread when there is one. A call of the load of a waveform
    /// (_owner) is dropped when that waveform was let go meanwhile (the file was closed), and runs
    /// under its lock.
    /// </summary>
    private void Post(Delegate _callback, ChartRenderer _owner, params object[] _args)
    {
        if (_callback == null)
        {
            return;
        }
        SendOrPostCallback call = delegate(object _state)
        {
            if (_owner == null)
            {
                _callback.DynamicInvoke(_args);
                return;
            }
            lock (_owner)
            {
                if (_owner == renderer)
                {
                    _callback.DynamicInvoke(_args);
                }
            }
        };
        if (context != null)
        {
            context.Post(call, null);
        }
        else
        {
            call(null);
        }
    }

    /// <summary>
    /// Draws the L and R waveforms of _start.._end (ms) at the open size and hands them to the
    /// drawBitmap callback before returning. A span of at least a millisecond per pixel is drawn
    /// from what the read thread kept; a shorter one from the file's own samples.
    /// </summary>
    public bool DrawWaveRange(long _start, long _end)
    {
        if (sourceKind == SourceKind.None || readData == null || _end <= _start || _start < 0L)
        {
            return false;
        }
        int mask = channels == 1 ? 1 : 3;
        long span = Math.Min(_end, readData.Length) - _start;
        ChartRenderer chart;
        long length;
        if (span >= rendererWidth)
        {
            length = span * 2L;
            chart = NewRenderer(length, mask);
            float[] primary = new float[2048];
            float[] secondary = new float[2048];
            for (long ms = _start; ms < _start + span; ms += primary.Length / 2)
            {
                Feed(chart, (int)ms, (int)Math.Min(ms + primary.Length / 2, _start + span), primary, secondary);
            }
        }
        else
        {
            BaseSource source = NewSource(sourceKind);
            BlockReader reader = new BlockReader(source, BlockFrames);
            try
            {
                length = ToSample(_end) - ToSample(_start);
                if (!source.Load(sourcePath) || !source.SeekToSample(ToSample(_start)) || length <= 0L)
                {
                    return false;
                }
                chart = NewRenderer(length, mask);
                float[] left = new float[BlockFrames];
                float[] right = new float[BlockFrames];
                for (long done = 0L; done < length; )
                {
                    int frames = reader.ReadBlock(left, right);
                    if (frames == 0)
                    {
                        break;
                    }
                    frames = (int)Math.Min(frames, length - done);
                    chart.AddBlock(left, right, frames);
                    done += frames;
                }
            }
            finally
            {
                reader.Dispose();
            }
        }
        chart.ConfigureRange(0L, length, rendererWidth, mask);
        ChartRenderer old = rangeRenderer;
        rangeRenderer = chart;
        if (old != null)
        {
            lock (old)
            {
                old.Dispose();
            }
        }
        if (drawBitmapCallback != null)
        {
            drawBitmapCallback.DynamicInvoke(chart, true);
        }
        return true;
    }

    /// <summary>
    /// Reads the source ahead of the output, a few blocks at a time.
    /// </summary>
    private void PrefetchProc()
    {
        BaseSource source = GetSource();
        while (!prefetchStopRequested)
        {
            float[] block = null;
            lock (sync)
            {
                if (prefetchBlocks.Count < QueuedBlocks)
                {
                    block = new float[BlockFrames * channels + 1];
                    prefetchStart = source.GetPosition();
                    int frames = source.Read(block, BlockFrames);
                    if (frames == 0)
                    {
                        prefetchState = 2;
                        return;
                    }
                    // The last slot holds the block's frame count.
                    block[block.Length - 1] = frames;
                    prefetchBlocks.Enqueue(block);
                    prefetchEnd = source.GetPosition();
                    prefetchCount++;
                }
            }
            if (block == null)
            {
                Thread.Sleep(2);
            }
        }
    }

    /// <summary>
    /// Hands the read blocks to the device at its real-time rate and feeds the level meters; at the
    /// end of the file the status becomes END.
    /// </summary>
    private void OutputProc()
    {
        while (!outputStopRequested)
        {
            float[] block = null;
            long start = 0L;
            lock (sync)
            {
                if (prefetchBlocks.Count > 0)
                {
                    block = prefetchBlocks.Dequeue();
                    start = playedSample;
                    MeterLevels(block);
                }
                else if (prefetchState == 2)
                {
                    status = PlayerStatus.END;
                    return;
                }
            }
            if (block == null)
            {
                Thread.Sleep(2);
                continue;
            }
            int frames = (int)block[block.Length - 1];
            output.Write(block, frames);
            lock (sync)
            {
                playedSample = start + frames;
            }
        }
    }

    /// <summary>
    /// Each meter takes the span from the lowest to the highest sample of its channel in the block.
    /// </summary>
    private void MeterLevels(float[] _block)
    {
        int frames = (int)_block[_block.Length - 1];
        for (int channel = 0; channel < 2; channel++)
        {
            float high = 0f;
            float low = 0f;
            for (int i = Math.Min(channel, channels - 1); i < frames * channels; i += channels)
            {
                high = Math.Max(high, _block[i]);
                low = Math.Min(low, _block[i]);
            }
            meters[channel].SetInputLevel(high - low);
        }
    }

    private BaseSource NewSource(SourceKind _kind)
    {
        return _kind == SourceKind.Wave ? (BaseSource)new WaveSource(deviceNo) : new Mp3Source(deviceNo);
    }

    private BaseSource GetSource()
    {
        return sourceKind == SourceKind.Wave ? (BaseSource)waveSource : mp3Source;
    }

    private long ToSample(long _milliseconds)
    {
        return _milliseconds * sampleRate / 1000L;
    }

    private long ToMilliseconds(long _sample)
    {
        return sampleRate != 0u ? (_sample * 1000L + sampleRate / 2) / sampleRate : 0L;
    }

    private bool StartOutput()
    {
        output = new AudioOutput();
        if (!output.Open(deviceNo, channels, sampleRate))
        {
            output.Dispose();
            output = null;
            return false;
        }
        prefetchBlocks.Clear();
        playedSample = GetPosition();
        prefetchStart = playedSample;
        prefetchEnd = playedSample;
        prefetchCount = 0;
        prefetchState = 1;
        prefetchStopRequested = false;
        outputStopRequested = false;
        prefetchThread = new Thread(PrefetchProc);
        prefetchThread.IsBackground = true;
        outputThread = new Thread(OutputProc);
        outputThread.IsBackground = true;
        prefetchThread.Start();
        outputThread.Start();
        outputState = 1;
        return true;
    }

    /// <summary>
    /// Ends the output and leaves the source at the played position: the blocks read ahead are
    /// dropped.
    /// </summary>
    private void EndOutput()
    {
        if (outputState == 0)
        {
            return;
        }
        long played = playedSample;
        StopPlayback();
        prefetchBlocks.Clear();
        SeekToSample(played);
    }

    /// <summary>
    /// Lets go of the waveforms and the level meters of the closed file.
    /// </summary>
    private void ReleaseViews()
    {
        ChartRenderer[] charts = { renderer, rangeRenderer };
        renderer = null;
        rangeRenderer = null;
        foreach (ChartRenderer chart in charts)
        {
            if (chart != null)
            {
                lock (chart)
                {
                    chart.Dispose();
                }
            }
        }
        if (meters != null)
        {
            meters[0].Dispose();
            meters[1].Dispose();
            meters = null;
        }
        status = PlayerStatus.NONE;
    }

    public PlayerStatus GetStatus()
    {
        return status;
    }

    public FileStatus GetFileStatus()
    {
        if (IsPlaybackThreadAlive() || IsPlaying())
        {
            return FileStatus.PLAYING;
        }
        return status == PlayerStatus.Paused ? FileStatus.PAUSED : FileStatus.STOPPED;
    }

    /// <summary>
    /// Plays from the position (also after a pause), or ends Forward/Rewind into playing.
    /// </summary>
    public bool Play()
    {
        if (!IsEnabled())
        {
            return false;
        }
        StopPlaybackThread();
        if (!IsPlaying())
        {
            EndOutput();
            if (!StartOutput())
            {
                return false;
            }
        }
        status = PlayerStatus.Playing;
        return true;
    }

    /// <summary>
    /// Pauses at the position: playing, Forward/Rewind or a stop end there. The output threads
    /// end rather than being suspended (PausePlayback): a thread suspended while it waits for a
    /// lock keeps it under Mono.
    /// </summary>
    public bool Pause()
    {
        if (!IsEnabled())
        {
            return false;
        }
        StopPlaybackThread();
        EndOutput();
        status = PlayerStatus.Paused;
        return true;
    }

    /// <summary>
    /// Stops and goes back to the start.
    /// </summary>
    public bool Stop()
    {
        if (sourceKind == SourceKind.None)
        {
            return false;
        }
        StopPlaybackThread();
        EndOutput();
        SeekToSample(0L);
        status = PlayerStatus.Stopped;
        return true;
    }

    public bool Forward()
    {
        return StartFastMove(1);
    }

    public bool Rewind()
    {
        return StartFastMove(-1);
    }

    /// <summary>
    /// Holds the output and moves the position ten times as fast as playing, until Play or Pause.
    /// </summary>
    private bool StartFastMove(int _direction)
    {
        if (!IsEnabled())
        {
            return false;
        }
        StopPlaybackThread();
        EndOutput();
        fastDirection = _direction;
        fastStepCount = 0;
        stopRequested = false;
        status = PlayerStatus.PAUSE;
        playbackWorker = new Thread(PlaybackProc);
        playbackWorker.IsBackground = true;
        playbackWorker.Start();
        return true;
    }

    private void PlaybackProc()
    {
        while (!stopRequested)
        {
            Thread.Sleep(50);
            lock (sync)
            {
                long target = ToMilliseconds(GetPosition()) + fastDirection * FastStepMilliseconds;
                SeekToSample(ToSample(Math.Max(0L, Math.Min(target, endMilliseconds))));
                fastStepCount++;
            }
        }
    }

    /// <summary>
    /// Moves to _milliseconds; playing goes on from there, a pause stays paused.
    /// </summary>
    public bool Seek(long _milliseconds)
    {
        if (sourceKind == SourceKind.None)
        {
            return false;
        }
        bool playing = IsPlaying();
        EndOutput();
        bool moved;
        lock (sync)
        {
            moved = SeekToSample(ToSample(Math.Max(0L, Math.Min(_milliseconds, endMilliseconds))));
        }
        if (playing)
        {
            StartOutput();
        }
        return moved;
    }

    /// <summary>
    /// Moves by _distance milliseconds; refused when that lands before the start or past the end.
    /// </summary>
    public bool Jump(long _distance)
    {
        long target = GetCurrentTime() + _distance;
        if (sourceKind == SourceKind.None || target < 0L || target > endMilliseconds)
        {
            return false;
        }
        return Seek(target);
    }

    /// <summary>
    /// The played position in milliseconds.
    /// </summary>
    public long GetCurrentTime()
    {
        return ToMilliseconds(GetPosition());
    }

    /// <summary>
    /// The length of the open file in milliseconds.
    /// </summary>
    public long GetDuration()
    {
        return endMilliseconds;
    }

    /// <summary>
    /// Turns a source position (sample frames) into milliseconds on a frame edge.
    /// </summary>
    public long PositionToBlock(long _sample)
    {
        return RoundToFrame(ToMilliseconds(_sample));
    }

    public bool IsAtBeginning()
    {
        return GetCurrentTime() == 0L;
    }

    /// <summary>
    /// Busy while the file is being read or written.
    /// </summary>
    public bool IsBusy()
    {
        return IsReadThreadAlive() || IsBufferThreadAlive() || IsEditing();
    }

    /// <summary>
    /// A file is open for reading.
    /// </summary>
    public bool IsReadOnly()
    {
        return sourceKind != SourceKind.None;
    }

    public bool IsEnabled()
    {
        return sourceKind != SourceKind.None && IsSourceReady();
    }

    /// <summary>
    /// Every source is a file read whole; none streams.
    /// </summary>
    public bool IsStreaming()
    {
        return false;
    }

    public bool IsVBR()
    {
        return sourceKind == SourceKind.Mp3 && mp3Source.GetDecoder().IsVBR();
    }

    /// <summary>
    /// The channel count of the open file: 1 for mono, 2 for stereo.
    /// </summary>
    public int GetFileType()
    {
        return channels;
    }

    public AudioFormat GetSourceFormat()
    {
        return sourceKind == SourceKind.Wave ? AudioFormat.WAVE : sourceKind == SourceKind.Mp3 ? AudioFormat.MP3 : AudioFormat.NONE;
    }

    public string GetOpenFileOnly()
    {
        return Path.GetFileName(sourcePath);
    }

    /// <summary>
    /// The level meter of channel 0 (L) or 1 (R) with the level just played; null with no file.
    /// </summary>
    public Bitmap GetPeakLevelBitmap(int _channel)
    {
        LevelMeter[] levels = meters;
        if (levels == null || _channel < 0 || _channel >= levels.Length)
        {
            return null;
        }
        levels[_channel].DrawMeter();
        return levels[_channel].GetBitmap();
    }

    /// <summary>
    /// The marks of a wave recording count in recorder time, those of an mp3 in this program's time.
    /// </summary>
    public DDJPlayer.QUABETROTimeMode GetMarkPointTimeMode()
    {
        return sourceKind == SourceKind.Wave ? DDJPlayer.QUABETROTimeMode.VDRTIME : DDJPlayer.QUABETROTimeMode.DMPTIME;
    }

    /// <summary>
    /// Seconds of recorder time per second of a mark.
    /// </summary>
    public double GetStartTime()
    {
        return 1d;
    }

    /// <summary>
    /// Seconds of this program's time per second of a mark.
    /// </summary>
    public double GetQuabetroTime()
    {
        return 1d;
    }

    /// <summary>
    /// The milliseconds of one block of the waveform.
    /// </summary>
    public double GetWaveDuration()
    {
        return 1d;
    }

    public long GetWaveBlockCount()
    {
        return endMilliseconds;
    }

    /// <summary>
    /// Stops reading the file (the load's progress dialog was cancelled).
    /// </summary>
    public void InterruptSearch(bool _interrupt)
    {
        readStopRequested = _interrupt;
    }
}
