/// <summary>
/// Maps an OptionCode to the text shown when loading, saving or checking a file goes wrong; Code0
/// and unlisted values give an empty string.
/// </summary>
public class FileAccessMessages {
    public static string GetFileAccessMessage(OptionCode code) {
        switch (code) {
        case OptionCode.Code0:
            return "";
        case OptionCode.Code1:
            return "The file is used on other applications.\n";
        case OptionCode.Code2:
            return "The file is only readable.\n";
        case OptionCode.Code3:
            return "The file is not accessible.\n";
        case OptionCode.Code4:
            // The load message lists only the in-use and inaccessible reasons, while the save
            // message below also lists the read-only reason.
            return "Failed to load the file. Followings may cause the result.\n" + "The file is used on other applications.\n" + "The file is not accessible.\n";
        case OptionCode.Code5:
            return "Failed to save the file. Followings may cause the result.\n" + "The file is used on other applications.\n" + "The file is only readable.\n" + "The file is not accessible.\n";
        case OptionCode.Code6:
            // Codes 6 to 8 end without a trailing newline, unlike the reason lines above.
            return "The file does not exist.";
        case OptionCode.Code7:
            return "The selected file may not be in WAVE form.";
        case OptionCode.Code8:
            return "The selected file may not be in MP3 form.";
        default:
            return "";
        }
    }
}
