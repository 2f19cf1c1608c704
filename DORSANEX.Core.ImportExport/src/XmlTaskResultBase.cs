/*
 * Common abstract base for every task result type in the XML result model.
 */
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

public abstract class XmlTaskResultBase
{
    protected XmlTaskResultBase()
    {
    }
}
