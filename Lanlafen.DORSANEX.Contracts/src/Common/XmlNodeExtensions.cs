using System.IO;
using System.Xml;
namespace Lanlafen.DORSANEX.Contracts.Common;

/// <summary>
/// Helpers that write XmlNode trees to text.
/// </summary>
public static class XmlNodeExtensions
{
    /// <summary>
    /// Exports the content of the XmlNode to a string representation using pretty-print formatting.
    /// </summary>
    /// <param name="node">XML node.</param>
    /// <param name="formatting">XmlTextWriter formatting.</param>
    /// <param name="indentation">Indentation.</param>
    /// <returns>String representation.</returns>
    public static string ToXmlString(this XmlNode node, Formatting formatting = Formatting.Indented,
        int indentation = 4)
    {
        // The inner writer must be disposed before ToString so its output is flushed into sw.
        using (var sw = new StringWriter())
        {
            using (var xtw = new XmlTextWriter(sw))
            {
                // Indentation only has an effect when formatting is Indented.
                xtw.Formatting = formatting;
                xtw.Indentation = indentation;
                // WriteTo writes the node itself with its children, not just the inner content.
                node.WriteTo(xtw);
            }

            return sw.ToString();
        }
    }
}
