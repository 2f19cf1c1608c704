/*
 * Declares two result types, one for removing operations and one for patching them, that add
 * nothing to a shared abstract base holding an optional list of warning strings; only their XML
 * type names differ.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("taskResultRemoveOperations")]
public class XmlTaskResultRemoveOperations : XmlTaskResultWarnings
{
}

[XmlType("taskResultPatchOperations")]
public class XmlTaskResultPatchOperations : XmlTaskResultWarnings
{
}

public abstract class XmlTaskResultWarnings : XmlTaskResultBase
{
	[XmlArray("warnings")]
	[XmlArrayItem("warning")]
	public string[]? Warnings { get; set; }
}
