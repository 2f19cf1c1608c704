using System.Globalization;
using System.Text;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.FileManager;

/// <summary>
/// Turns the stored bytes of a program file into the text shown and compared, and edited text back into
/// bytes, by the program's <see cref="FileFormat"/>.
/// </summary>
public static class DorsanexFileManager
{
    private const int BinaryBytesPerLine = 16;

    static DorsanexFileManager()
    {
        // Cp1251, Cp866 and KOI8-R come from the code pages provider.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// The program text of <paramref name="data"/>; empty when there is no data. A binary format
    /// (Mazatrol) is shown as hex bytes, sixteen to a line.
    /// </summary>
    public static string GetHumanReadableText(byte[] data, FileFormat format)
    {
        if (data == null || data.Length == 0)
        {
            return string.Empty;
        }

        if (format == FileFormat.Mazatrol)
        {
            var text = new StringBuilder();
            for (var i = 0; i < data.Length; i += BinaryBytesPerLine)
            {
                if (i > 0)
                {
                    text.Append('\n');
                }

                text.Append(BitConverter.ToString(data, i, Math.Min(BinaryBytesPerLine, data.Length - i)).Replace('-', ' '));
            }

            return text.ToString();
        }

        var encoding = GetEncoding(format);
        var preamble = encoding.GetPreamble();
        var skip = preamble.Length > 0 && data.AsSpan().StartsWith(preamble) ? preamble.Length : 0;
        return encoding.GetString(data, skip, data.Length - skip);
    }

    /// <summary>
    /// The bytes of <paramref name="text"/> in <paramref name="format"/>; the inverse of
    /// <see cref="GetHumanReadableText"/>.
    /// </summary>
    public static byte[] GetBinaryData(string text, FileFormat format)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Array.Empty<byte>();
        }

        if (format == FileFormat.Mazatrol)
        {
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(hex => byte.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture))
                .ToArray();
        }

        return GetEncoding(format).GetBytes(text);
    }

    private static Encoding GetEncoding(FileFormat format)
    {
        return format switch
        {
            FileFormat.PlainTextAscii => Encoding.ASCII,
            FileFormat.PlainTextCp1251 => Encoding.GetEncoding(1251),
            FileFormat.PlainTextCp866 => Encoding.GetEncoding(866),
            FileFormat.PlainTextKoi8r => Encoding.GetEncoding(20866),
            FileFormat.PlainTextUTF16 => Encoding.Unicode,
            FileFormat.PlainTextUTF32 => Encoding.UTF32,
            _ => Encoding.UTF8
        };
    }
}
