using System.ComponentModel;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// An event transport in the XML settings; the extension of its type carries the address.
/// </summary>
[XmlType("transport")]
public class XmlTransport
{
	[XmlAttribute("transportIdentifier")]
	public Guid TransportIdentifier { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("type")]
	public EventTransportType Type { get; set; }

	/// <summary>
	/// Rest period (string form).
	/// </summary>
	[XmlAttribute("restPeriod")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public string RestPeriodString { get; set; }

	[XmlIgnore]
	public TimeSpan RestPeriod
	{
		get => TimeSpan.Parse(RestPeriodString);
		set => RestPeriodString = value.ToString();
	}

	/// <summary>
	/// Resending period (string form).
	/// </summary>
	[XmlAttribute("resendingPeriod")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public string ResendingPeriodString { get; set; }

	[XmlIgnore]
	public TimeSpan ResendingPeriod
	{
		get => TimeSpan.Parse(ResendingPeriodString);
		set => ResendingPeriodString = value.ToString();
	}

	/// <summary>
	/// Extension of a transport of type "Grpc".
	/// </summary>
	[XmlElement("grpcTransport")]
	public XmlGrpcTransport GrpcEntension { get; set; }
}
