/*
 * Turns a multi-line address into one line joined by commas; for example, "a\r\nb" becomes "a, b".
 */
using System;

namespace DatabaseViewer
{
    public static class AddressFormatterDBViewer
    {
        public static string MakeAddressSingleLine(string inAddress)
        {
            // "\r" becomes "\n" first, so CRLF turns into a double break, which the two "\n\n"
            // passes then fold before each break turns into ", "; runs of up to four breaks become
            // one comma.
            return inAddress.Replace("\r", "\n").Replace("\n\n", "\n").Replace("\n\n", "\n").Replace("\n", ", ");
        }
    }
}
