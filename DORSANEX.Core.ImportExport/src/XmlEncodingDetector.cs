/*
 * Reads the encoding named in an XML declaration and falls back to Constants.DefaultEncoding when
 * there is no declaration or it names no encoding.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DORSANEX.Core.ImportExport
{
  public static class XmlEncodingDetector
  {
    public static Encoding GetEncoding(byte[] data)
    {
      // Fragment conformance lets the reader take the first node without requiring a single root.
      // A declaration with encoding="windows-1251" yields that encoding.
      var xmlReaderSettings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Fragment };
      using (var dataStream = new MemoryStream(data)) {
        var reader = XmlReader.Create(dataStream, xmlReaderSettings);
        reader.Read();
        var xmlEncoding = (reader.NodeType == XmlNodeType.XmlDeclaration) ? reader.GetAttribute("encoding") : null;
        return (xmlEncoding!=null) ? Encoding.GetEncoding(xmlEncoding) : Constants.DefaultEncoding;
      }
    }
  }
}
