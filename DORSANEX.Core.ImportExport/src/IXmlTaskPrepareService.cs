using System.Text;

namespace DORSANEX.Core.ImportExport;

public interface IXmlTaskPrepareService
{
  /// <summary>
  /// Preparse xml file. Checks if file corresponds to schema and replaces namespace uri.
  /// </summary>
  /// <param name="xml">Xml file.</param>
  /// <param name="encoding">Xml file encoding.</param>
  /// <returns>Task command result.</returns>
  XmlTaskPrepareResult Prepare(string xml, Encoding encoding);
}
