/*
 * Writes a task result into an XML writer supplied by the caller, and passes mapping calls through
 * to the task mapper. TrySerialize first tries XmlSerializer on the object itself; if that fails,
 * it asks the mapper for every mapped form and keeps the first that serializes. The buffered XML
 * is then copied into the writer with XmlTaskHelper, followed by any extension data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

public class XmlTaskResultSerializer
{
    private readonly IXmlTaskMapper mapper;
    private char[] byteOrderMark = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble()).ToCharArray();

    public XmlTaskResultSerializer(IXmlTaskMapper mapper)
    {
        this.mapper = mapper;
    }

    public bool CanMap(Type sourceType, Type destinationType)
    {
        return mapper.CanMap(sourceType, destinationType);
    }

    public TResult Map<TResult>(Type type, object value) where TResult : XmlTaskResultBase
    {
        return mapper.Map<TResult>(type, value);
    }

    public TResult Map<T, TResult>(T value) where TResult : XmlTaskResultBase
    {
        return mapper.Map<T, TResult>(value);
    }

    public bool TrySerialize(XmlWriter writer, object serializationObject, XElement extensionData)
    {
        if (serializationObject == null)
        {
            return false;
        }

        Stream stream;
        var result = false;

        // Example: if XmlSerializer rejects the object and two type maps cover it, the mapped
        // forms are produced lazily, and when the first serializes the second is never created.
        // With no type map for the runtime type, MapAll throws once enumeration starts, so this
        // method throws instead of returning false.
        if (!(result = TrySerializeValue(serializationObject, out stream)))
        {
            IEnumerable<object> mappedObjects = mapper.MapAll(serializationObject);

            foreach (object mappedObject in mappedObjects)
            {
                if (result = TrySerializeValue(mappedObject, out stream))
                {
                    break;
                }
            }
        }

        // The stream was written from position 0, so it is rewound before being read back;
        // character checking is off to match how it was written.
        if (result)
        {
            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);

            var xmlReaderSettings = new XmlReaderSettings { CheckCharacters = false };
            XmlTaskHelper.WriteFromTo(XmlReader.Create(stream, xmlReaderSettings), writer);
        }

        // Extension data is appended after the result, even when the result itself could not be
        // serialized.
        if (extensionData != null && !extensionData.IsEmpty)
        {
            using (var reader = new StringReader(extensionData.ToString()))
            {
                using (var tr = new XmlTextReader(reader))
                {
                    XmlTaskHelper.WriteFromTo(tr, writer);
                }
            }
        }

        return result;
    }

    private bool TrySerializeValue(object value, out Stream outputStream)
    {
        outputStream = new MemoryStream();

        if (value == null)
        {
            return false;
        }

        try
        {
            var serializer = new XmlSerializer(value.GetType());
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
                CheckCharacters = false
            };

            using (var xmlWriter = XmlWriter.Create(outputStream, settings))
            {
                serializer.Serialize(xmlWriter, value);
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
