/*
 * Result recording a failed task as its message and stack trace, each written as an XML element;
 * the partial-fail exception lists these for every failure in a collection.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

[XmlType("taskResultFail")]
public class XmlTaskResultFail : XmlTaskResultBase
{
    [XmlElement]
    public string FailMessage { get; set; }

    [XmlElement]
    public string StackTrace { get; set; }

    public XmlTaskResultFail()
    { }

    public XmlTaskResultFail(string failMessage, string stackTrace)
    {
        FailMessage = failMessage;
        StackTrace = stackTrace;
    }
}
