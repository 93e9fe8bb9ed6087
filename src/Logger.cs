/// <summary>
/// The error log of the parts: a() gives the one logger, a(text) writes a line of it to the standard
/// error stream.
/// </summary>
public class Logger {
    private static readonly Logger instance = new Logger();

    public static Logger a() {
        return instance;
    }

    public void a(string text) {
        System.Console.Error.WriteLine(text);
    }
}
