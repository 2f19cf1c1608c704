/*
 * Describes one downtime for XML export. Start and end times are kept in ignored typed properties
 * and reach the XML only through string properties that format and parse them.
 */
using System;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("downtime")]
public class DowntimeExport
{
    #region XML Properties

    [XmlElement("status")]
    public DowntimeStatus Status { get; set; }

    [XmlElement("downtimeType")]
    public string? DowntimeType { get; set; }

    [XmlElement("downtimeCategory")]
    public string? DowntimeCategory { get; set; }

    [XmlElement("stopClass")]
    public DowntimeStopClass StopClass { get; set; }

    /// <summary>
    /// The reason fields write a nil element when null, while a null DowntimeType or
    /// DowntimeCategory is simply left out.
    /// </summary>
    [XmlElement("reasonName", IsNullable = true)]
    public string? ReasonName { get; set; }

    [XmlElement("reasonCategory", IsNullable = true)]
    public string? ReasonCategory { get; set; }

    [XmlElement("reasonType", IsNullable = true)]
    public string? ReasonType { get; set; }

    [XmlElement("reasonColor", IsNullable = true)]
    public string? ReasonColor { get; set; }

    [XmlElement("operatorComment", IsNullable = true)]
    public string? OperatorComment { get; set; }

    [XmlElement("startDate")]
    public string StartDate
    {
        get => StartDateValue.ToString();
        set => StartDateValue = string.IsNullOrEmpty(value) ? DateTimeOffset.MinValue : DateTimeOffset.Parse(value);
    }

    /// <summary>
    /// When EndDateValue is null the getter yields an empty string, and reading an empty string
    /// back sets DateTimeOffset.MinValue, not null.
    /// </summary>
    [XmlElement("endDate")]
    public string EndDate
    {
        get => EndDateValue.ToString();
        set => EndDateValue = string.IsNullOrEmpty(value) ? DateTimeOffset.MinValue : DateTimeOffset.Parse(value);
    }

    [XmlIgnore]
    public DateTimeOffset StartDateValue { get; set; }

    /// <summary>
    /// Nullable, unlike StartDateValue; the EndDate setter never assigns null, so only code setting
    /// this property directly leaves it null.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset? EndDateValue { get; set; }

    #endregion
}
