/*
 * Converts task objects to and from XML text with XmlSerializer, using the runtime type or a given
 * type. Serialize writes indented XML without a declaration and with character checking off;
 * Deserialize accepts either a string or an XElement and returns null when the parsed object is
 * not a task.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

public static class XmlTaskSerializer
{
    public static string Serialize(XmlTaskBase task)
    {
        var serializer = new XmlSerializer(task.GetType());
        var xmlWriterSettings = new XmlWriterSettings
        {
            Encoding = new UnicodeEncoding(false, false),
            Indent = true,
            OmitXmlDeclaration = true,
            CheckCharacters = false
        };

        using (StringWriter stringWriter = new StringWriter())
        {
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                serializer.Serialize(xmlWriter, task);
            }

            return stringWriter.ToString();
        }
    }

    public static XmlTaskBase Deserialize(System.Type type, string text)
    {
        char[] byteOrderMark = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble()).ToCharArray();
        // Whitespace and the UTF-8 byte order mark are stripped from both ends, so text that
        // starts with a BOM character before the root element still parses.
        text = text.Trim().Trim(byteOrderMark).Trim();

        var xmlReaderSettings = new XmlReaderSettings { CheckCharacters = false };

        using (TextReader stringReader = new StringReader(text))
        {
            using (XmlReader reader = XmlReader.Create(stringReader, xmlReaderSettings))
            {
                var serializer = new XmlSerializer(type);
                return serializer.Deserialize(reader) as XmlTaskBase;
            }
        }
    }

    /// <summary>
    /// Reads straight from the element's own reader without turning it into text first.
    /// </summary>
    public static XmlTaskBase Deserialize(System.Type type, XElement element)
    {
        var serializer = new XmlSerializer(type);

        using (XmlReader reader = element.CreateReader())
        {
            return serializer.Deserialize(reader) as XmlTaskBase;
        }
    }
}
