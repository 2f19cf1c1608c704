/*
 * Copies XML node by node from a reader into a writer, and reads a memory stream back as text.
 * WriteXmlTo parses a string and hands it to WriteFromTo, which the result serializer also uses to
 * splice serialized results and extension data into a writer it does not own.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DORSANEX.Core.ImportExport;

public static class XmlTaskHelper
{
    public static void WriteXmlTo(string xml, XmlWriter destination)
    {
        using (var stringReader = new StringReader(xml))
        {
            using (var source = XmlReader.Create(stringReader))
            {
                WriteFromTo(source, destination);
            }
        }
    }

    public static void WriteFromTo(XmlReader source, XmlWriter destination)
    {
        // Only the node kinds listed below are written; any other kind read from the source is
        // passed over.
        while (source.Read())
        {
            switch (source.NodeType)
            {
                case XmlNodeType.Element:
                    destination.WriteStartElement(source.Prefix, source.LocalName, source.NamespaceURI);

                    if (source.HasAttributes)
                    {
                        destination.WriteAttributes(source, true);
                    }

                    // An empty element such as <a/> produces no EndElement node, so it is closed
                    // here right after its attributes.
                    if (source.IsEmptyElement)
                    {
                        destination.WriteEndElement();
                    }

                    break;

                case XmlNodeType.Text:
                    destination.WriteString(source.Value);
                    break;

                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    // The XML declaration is written as a processing instruction named "xml", so it
                    // is only copied while the destination has not written anything yet.
                    if (source.NodeType != XmlNodeType.XmlDeclaration || destination.WriteState == WriteState.Start)
                    {
                        destination.WriteProcessingInstruction(source.Name, source.Value);
                    }
                    break;

                case XmlNodeType.Comment:
                    destination.WriteComment(source.Value);
                    break;

                case XmlNodeType.EndElement:
                    // WriteFullEndElement always emits a separate closing tag, so <a></a> is kept
                    // as written and not collapsed into <a/>.
                    destination.WriteFullEndElement();
                    break;

                case XmlNodeType.Whitespace:
                    destination.WriteRaw(source.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the whole stream contents as text; ToArray copies every byte regardless of position,
    /// and the position is left at 0 afterwards so the caller can read the stream again from the
    /// start.
    /// </summary>
    public static string GetString(MemoryStream stream, Encoding encoding)
    {
        stream.Flush();
        stream.Seek(0, SeekOrigin.Begin);
        byte[] buffer = stream.ToArray();
        var xmlText = encoding.GetString(buffer);

        stream.Seek(0, SeekOrigin.Begin);
        return xmlText;
    }
}
