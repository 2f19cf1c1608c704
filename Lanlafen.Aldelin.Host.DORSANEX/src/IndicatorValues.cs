/*
 * Holds one timestamped indicator reading for XML and both JSON serializers. The raw long
 * Timestamp is the XML timestamp attribute and the System.Text.Json timestamp field, while
 * Newtonsoft skips it and writes the ISO 8601 string under timestamp instead. ValueArray is a view
 * over Value that joins and splits on semicolons.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType(nameof(IndicatorValues))]
public class IndicatorValues
{
	/// <summary>
	/// Value indicator Timestamp.
	/// </summary>
	/// <value>Timestamp.</value>
	[XmlAttribute(AttributeName = "timestamp")]
	[Newtonsoft.Json.JsonIgnore]
	[JsonPropertyName("timestamp")]
	public long Timestamp { get; set; }

	/// <summary>
	/// Value indicator Timestamp as ISO8601.
	/// </summary>
	[XmlIgnore]
	[JsonProperty("timestamp")]
	[JsonPropertyName("timestamp_iso8601_timezone")]
	public string TimestampIso8601Timezone => Timestamp.BinaryToISO8601TimezoneString();

	/// <summary>
	/// Value indicator.
	/// </summary>
	/// <value>Values.</value>
	[XmlAttribute(AttributeName = "value")]
	public string? Value { get; set; }

	/// <summary>
	/// Value indicator.
	/// </summary>
	/// <value>Values.</value>
	[XmlIgnore]
	public string[]? ValueArray {
		// A null or empty Value yields an empty array; otherwise the string is split on
		// semicolons, so "1;2;3" gives three items, and an element that contains a semicolon comes
		// back as two.
		get => string.IsNullOrEmpty(Value) ? Array.Empty<string>() : Value.Split(";");
		// Setting null clears Value; an empty array becomes an empty string, which reads back as
		// an empty array.
		set => Value = value == null ? null : string.Join(";", value);
	}

	public IndicatorValues() { }

	public IndicatorValues(long indicatorValueTimestamp, Type indicatorValueType, string values)
	{
		Timestamp = indicatorValueTimestamp;
		Value = values;
	}
}
