/// <summary>
/// Cached data of a track; AudioTrack.Cache hands it on and Reset clears it.
/// </summary>
public class TrackCache
{
}
