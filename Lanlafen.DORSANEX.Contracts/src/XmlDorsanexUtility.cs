using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// A utility class which provides convenient methods and extensions used by Dorsanex.Server components.
/// 1. Serializing objects to XML documents
/// 2. Deserializing XML documents to objects
/// </summary>
public class XmlDorsanexUtility<T> where T : new()
{
    /// <summary>
    /// Reads the configuration.
    /// </summary>
    /// <param name="path">Path to the file with configuration.</param>
    /// <returns>Deserialized object.</returns>
    public static T ReadXmlContent(string path)
    {
        // A new serializer is built on every call; the type T must have a public parameterless
        // constructor.
        var serializer = new XmlSerializer(typeof(T));
        // The file is read as text and closed when the method returns, even if deserialization
        // throws.
        using var reader = File.OpenText(path);
        return (T)serializer.Deserialize(reader);
    }

    /// <summary>
    /// Writes the configuration to path.
    /// </summary>
    /// <param name="path">Path to the file.</param>
    /// <param name="data">Data to save.</param>
    public static void WriteXmlContent(string path, T data)
    {
        var serializer = new XmlSerializer(typeof(T));
        // FileMode.Create replaces any existing file, so a failed serialization can leave it
        // partly written.
        using var fs = new FileStream(path, FileMode.Create);
        serializer.Serialize(fs, data);
    }

    /// <summary>
    /// Reads the configuration from string.
    /// </summary>
    /// <param name="text">String with data.</param>
    public static T CreateXmlContentFromString(string text)
    {
        // The UTF-8 byte order mark, decoded as characters, is stripped from both ends together
        // with surrounding whitespace.
        var identifier = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble()).ToCharArray();
        // Trimming whitespace again removes any left between the mark and the XML so that the
        // declaration starts the text.
        text = text.Trim().Trim(identifier).Trim();
        // Character checking is off so that control characters from machines do not stop parsing.
        var settings = new XmlReaderSettings { CheckCharacters = false };

        using (var stringReader = new StringReader(text))
        using (var reader = XmlReader.Create(stringReader, settings))
        {
            var serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// Reads the configuration from XML element.
    /// </summary>
    /// <param name="element">The XML element.</param>
    public static T CreateXmlContentFromElement(XElement element)
    {
        // The element is read in place through its reader, with no text round trip.
        var serializer = new XmlSerializer(typeof(T));
        using XmlReader reader = element.CreateReader();
        return (T)serializer.Deserialize(reader);
    }

    /// <summary>
    /// Returns indented XML with no declaration; character checking is off to match the reader.
    /// </summary>
    public static string CreateStringFromXmlContent(T data)
    {
        var serializer = new XmlSerializer(typeof(T));
        var settings = new XmlWriterSettings
        {
            Encoding = new UnicodeEncoding(false, false), Indent = true, OmitXmlDeclaration = true,
            CheckCharacters = false
        };

        // The StringWriter decides the output encoding, so the UTF-16 setting above has no effect
        // on the result.
        using var textWriter = new StringWriter();
        // The writer must be disposed before ToString so that all buffered output is flushed.
        using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
        {
            serializer.Serialize(xmlWriter, data);
        }

        return textWriter.ToString();
    }

    public static T CreateXmlContentFromStringWrapper(string text)
    {
        // Null, empty or whitespace input gives a new default T instead of throwing.
        if (string.IsNullOrWhiteSpace(text))
        {
            return new T();
        }
        return CreateXmlContentFromString(text);
    }

    public static string CreateStringFromXmlContentWrapper(T data)
    {
        // Message lists that are null or empty become an empty string, which the reading wrapper
        // turns back into a default object.
        if (data is XmlMessageEvents messageEvents)
        {
            if (messageEvents?.MessageEvents is null || messageEvents.MessageEvents.Length == 0)
                return string.Empty;
        }
        return CreateStringFromXmlContent(data);
    }
}
