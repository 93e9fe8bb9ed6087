/// <summary>
/// The error log: GetInstance() gives the one logger, Write(text) writes a line of it
/// to the standard error stream.
/// </summary>
public class Logger {
    private static readonly Logger instance = new Logger();

    public static Logger GetInstance() {
        return instance;
    }

    public void Write(string text) {
        System.Console.Error.WriteLine(text);
    }
}
