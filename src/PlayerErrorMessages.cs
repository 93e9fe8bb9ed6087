/// <summary>
/// Maps an ErrorKind to the text shown when opening, closing, playing, pausing or stopping a music
/// file fails; Code0 and unlisted values give an empty string.
/// </summary>
public class PlayerErrorMessages {
    public static string GetPlayerErrorMessage(ErrorKind kind) {
        switch (kind) {
        case ErrorKind.Code0:
            return "";
        case ErrorKind.Code1:
            return "Cannot open the music file.";
        case ErrorKind.Code2:
            return "Cannot open the music file. Incorrect file selected.";
        case ErrorKind.Code3:
            return "Cannot close the music file.";
        case ErrorKind.Code4:
            return "Failed to play the music file.";
        case ErrorKind.Code5:
            return "Failed to pause the music file.";
        // Code6 returns the same text as Code4, so the two failures look alike to the user.
        case ErrorKind.Code6:
            return "Failed to play the music file.";
        case ErrorKind.Code7:
            return "Failed to stop the music file.";
        default:
            return "";
        }
    }
}
