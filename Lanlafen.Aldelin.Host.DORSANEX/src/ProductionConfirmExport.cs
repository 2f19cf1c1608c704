/*
 * Records a production count at one timestamp: machined parts plus accepted, unknown and rejected
 * quantities. The timestamp is stored in TimeStampValue and converted to and from text by
 * TimeStamp.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("productionConfirm")]
public class ProductionConfirmExport
{
    #region XML Properties

    /// <summary>
    /// Null or empty text becomes DateTimeOffset.MinValue; other text goes through
    /// DateTimeOffset.Parse with the current culture.
    /// </summary>
    [XmlElement("timeStamp")]
    public string TimeStamp
    {
        get => TimeStampValue.ToString();
        set => TimeStampValue = string.IsNullOrEmpty(value) ? DateTimeOffset.MinValue : DateTimeOffset.Parse(value);
    }

    [XmlElement("totalNumberOfMachinedParts")]
    public int TotalNumberOfMachinedParts { get; set; }

    [XmlElement("acceptedQuantity")]
    public decimal AcceptedQuantity { get; set; }

    [XmlElement("unknownQuantity")]
    public decimal UnknownQuantity { get; set; }

    [XmlElement("rejectedQuantity")]
    public decimal RejectedQuantity { get; set; }

    #endregion
    #region XML Ignore Properties

    [XmlIgnore]
    public DateTimeOffset TimeStampValue { get; set; }

    #endregion
}
