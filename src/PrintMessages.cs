/*
 * Turns a PrintResult into the text shown to the user when printing fails or is cancelled.
 */
using System;
using System.Windows.Forms;

public class PrintMessages
{
    public static String GetPrintMessage(PrintResult result)
    {
        switch (result)
        {
            case PrintResult.Success:
                {
                    return "";
                }
            case PrintResult.PaperSizeUnsupported:
                {
                    return "The printer does not support A4 or Letter Size paper size.";
                }
            case PrintResult.Cancelled:
                {
                    return "Cancelled printing.";
                }
        }
        // Success and any unlisted value, such as Unset, end with an empty string.
        return "";
    }
}
