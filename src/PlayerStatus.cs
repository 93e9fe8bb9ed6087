/// <summary>
/// What the player is doing, as AudioPlayer.GetStatus reports it. The window reads it under two sets
/// of names: NONE, Playing, Paused, Stopped, and STOP, READY, PLAYING, PAUSE, END.
/// </summary>
public enum PlayerStatus
{
    /// <summary>
    /// No file is loaded.
    /// </summary>
    NONE = 0,
    Stopped = 1,
    STOP = Stopped,
    /// <summary>
    /// Paused at a position, ready to play from there.
    /// </summary>
    Paused = 2,
    READY = Paused,
    Playing = 3,
    PLAYING = Playing,
    /// <summary>
    /// Playback is held while Forward or Rewind moves the position.
    /// </summary>
    PAUSE = 4,
    /// <summary>
    /// The output reached the end of the file.
    /// </summary>
    END = 5
}

/// <summary>
/// The state of the output, as AudioPlayer.GetFileStatus reports it.
/// </summary>
public enum FileStatus
{
    STOPPED = 0,
    PLAYING = 1,
    PAUSED = 2,
    STOPPING = 3
}

public enum AudioFormat
{
    NONE = 0,
    WAVE = 1,
    MP3 = 2
}
