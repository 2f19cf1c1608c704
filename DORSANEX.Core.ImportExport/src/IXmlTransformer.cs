using System.Text;
using System.Xml.Linq;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Functionality for transformation (i.e. converting one structure to another) for provider of arbitrary external systems.
/// </summary>
public interface IXmlTransformer
{
  /// <summary>
  /// Transform document with defined method.
  /// </summary>
  /// <param name="xml">Document to transform.</param>
  /// <returns>Transformation result.</returns>
  XDocument Transform(XDocument xml);

  /// <summary>
  /// Transforms XML text; the encoding decides which byte order mark is stripped.
  /// </summary>
  string Transform(string xml, Encoding encoding);
}
