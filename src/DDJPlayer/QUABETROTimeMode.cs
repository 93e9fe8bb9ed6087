namespace DDJPlayer
{
    /// <summary>
    /// How the marks of a file count time: VDRTIME for a wave recording, DMPTIME for an mp3.
    /// </summary>
    public enum QUABETROTimeMode
    {
        VDRTIME = 0,
        DMPTIME = 1
    }
}
