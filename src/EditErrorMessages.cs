/// <summary>
/// Maps a StepKind to the reason shown when editing a music file fails; each single reason ends
/// with a newline, and Code0 and unlisted values give an empty string.
/// </summary>
public class EditErrorMessages {
    public static string GetEditErrorMessage(StepKind kind) {
        switch (kind) {
        case StepKind.Code0:
            return "";
        case StepKind.Code1:
            return "The file is used on other applications.\n";
        case StepKind.Code2:
            return "The file is only readable.\n";
        case StepKind.Code3:
            return "The file is not accessible.\n";
        case StepKind.Code4:
            // Code4 joins a heading with all three single reasons, so its text equals Code1 to
            // Code3 concatenated after the heading.
            return "This music file is not editable. Followings may cause the result.\n" + "The file is used on other applications.\n" + "The file is only readable.\n" + "The file is not accessible.\n";
        default:
            return "";
        }
    }
}
