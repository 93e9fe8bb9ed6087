/// <summary>
/// Maps a StatusCode to a dialog title made of a fixed application name and the message category:
/// information, warning, error, question or exception. Code0 and unlisted values give an empty
/// string.
/// </summary>
public class MessageTitles {
    public static string GetMessageTitle(StatusCode code) {
        switch (code) {
        case StatusCode.Code0:
            return "";
        case StatusCode.Code1:
            return "RALRALIX DJ Music Manager Infomation";
        case StatusCode.Code2:
            return "RALRALIX DJ Music Manager Warning";
        case StatusCode.Code3:
            return "RALRALIX DJ Music Manager Error";
        case StatusCode.Code4:
            return "RALRALIX DJ Music Manager Question";
        case StatusCode.Code5:
            return "RALRALIX DJ Music Manager Exception";
        default:
            return "";
        }
    }
}
