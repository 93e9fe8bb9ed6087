/// <summary>
/// Where a track's ID3 tag is kept: at the start of an mp3 (Id3) or in the "ID32" chunk of a wav (Riff).
/// </summary>
public enum SourceType
{
	Riff = 2,
	Id3 = 1,
	None = 0
}
