/// <summary>
/// Maps a LevelCode to the text shown when a playlist file name, path or format is rejected or not
/// found; Code0 and unlisted values give an empty string.
/// </summary>
public class PlaylistErrorMessages {
    public static string GetPlaylistErrorMessage(LevelCode code) {
        switch (code) {
        case LevelCode.Code0:
            return "";
        case LevelCode.Code1:
            // Two-line texts here break with \r\n, unlike the other message tables, which use \n
            // alone.
            return "The playlist file name contains an invalid letter.\r\nPlease change the file name.";
        case LevelCode.Code2:
            return "The selected playlist file not found.";
        case LevelCode.Code3:
            return "The selected directory not found.";
        case LevelCode.Code4:
            return "The selected playlist file may not be in iTunes Music Library form.";
        case LevelCode.Code5:
            return "The selected playlist file may not be in incorrect XML form.";
        case LevelCode.Code6:
            return "The playlist file path contains invalid letters.";
        case LevelCode.Code7:
            return "The selected playlist file may not be in m3u form.";
        case LevelCode.Code8:
            // The 30-letter limit is wording only; nothing here checks a name's length.
            return "There are more than 30 letters for a playlist name.\r\nPlease change the file name.";
        default:
            return "";
        }
    }
}
