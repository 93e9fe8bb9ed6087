/// <summary>
/// The kind of file a track was read from: told by the RIFF/WAVE header, else by the .mp3 extension.
/// </summary>
public enum ContainerFormat
{
	Wav = 2,
	Mp3 = 1,
	None = 0
}
