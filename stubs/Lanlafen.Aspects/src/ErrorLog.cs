// Stand-in for the build-message log of Lanlafen.Aspects: writes a message, with its severity and where it
// points, to the build output (standard error) of the weaver host.
using System;
using System.Globalization;
using PostSharp;
using PostSharp.Extensibility;

namespace Lanlafen.Aspects
{
    public static class ErrorLog
    {
        public static void Write(SeverityType severity, string message, params object[] args)
        {
            Write(MessageLocation.Unknown, severity, message, args);
        }

        public static void Write(MessageLocation location, SeverityType severity, string message, params object[] args)
        {
            string text = message ?? string.Empty;
            if (args != null && args.Length > 0)
                text = string.Format(CultureInfo.CurrentCulture, text, args);
            string where = location == null ? string.Empty : location.ToString();
            Console.Error.WriteLine(where.Length == 0 ? severity + ": " + text : where + ": " + severity + ": " + text);
        }
    }
}
