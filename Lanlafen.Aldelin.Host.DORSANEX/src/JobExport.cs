/*
 * Holds one job entry of an export: order, count and JobStatus serialized as child elements, with
 * a null order written as a nil element.
 */
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("job")]
public class JobExport
{
    #region XML Properties

    [XmlElement("order", IsNullable = true)]
    public string? Order { get; set; }

    [XmlElement("count")]
    public decimal Count { get; set; }

    [XmlElement("jobStatus")]
    public JobStatus JobStatus { get; set; }

    #endregion
}
