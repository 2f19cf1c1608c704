/*
 * Carries a control program run's summary for XML serialization. Dates and durations live in
 * ignored typed properties. String twins exposed to the serializer convert them: reading formats
 * the typed value, and writing parses the text back.
 */
using System;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("controlProgram")]
public class ControlProgramExport
{
    #region XML Properties

    [XmlElement("name", IsNullable = true)]
    public string? Name { get; set; }

    [XmlElement("numberOfProducts")]
    public decimal NumberOfProducts { get; set; }

    /// <summary>
    /// Formats with the current culture. A null or empty string sets DateTimeOffset.MinValue, and
    /// text that DateTimeOffset.Parse rejects throws FormatException during deserialization.
    /// </summary>
    [XmlElement("startDate")]
    public string StartDate
    {
        get => StartDateValue.ToString();
        set => StartDateValue = string.IsNullOrEmpty(value) ? DateTimeOffset.MinValue : DateTimeOffset.Parse(value);
    }

    [XmlElement("endDate")]
    public string EndDate
    {
        get => EndDateValue.ToString();
        set => EndDateValue = string.IsNullOrEmpty(value) ? DateTimeOffset.MinValue : DateTimeOffset.Parse(value);
    }


    /// <summary>
    /// Empty text becomes TimeSpan.Zero, so a missing total time reads back as zero rather than
    /// failing.
    /// </summary>
    [XmlElement("totalTime")]
    public string TotalTime
    {
        get => TotalTimeValue.ToString();
        set => TotalTimeValue = string.IsNullOrEmpty(value) ? TimeSpan.Zero : TimeSpan.Parse(value);
    }

    [XmlElement("machineTime")]
    public string MachineTime
    {
        get => MachineTimeValue.ToString();
        set => MachineTimeValue = string.IsNullOrEmpty(value) ? TimeSpan.Zero : TimeSpan.Parse(value);
    }

    [XmlElement("finalStatus")]
    public MachineProgramStatus FinalStatus { get; set; }


    [XmlElement("programTextCheckResult")]
    public ProgramTextCheckResult? ProgramTextCheckResult { get; set; }

    /// <summary>
    /// Holds the value behind StartDate; set this rather than the string when building an export.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset StartDateValue { get; set; }

    [XmlIgnore]
    public DateTimeOffset EndDateValue { get; set; }

    [XmlIgnore]
    public TimeSpan TotalTimeValue { get; set; }

    [XmlIgnore]
    public TimeSpan MachineTimeValue { get; set; }

    #endregion
}
