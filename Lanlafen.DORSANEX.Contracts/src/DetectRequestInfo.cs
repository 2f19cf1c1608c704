using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using NJsonSchema.Annotations;
using System;
using Lanlafen.DORSANEX.Contracts;
using System.Runtime.Serialization;
using System.IO.Ports;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Only the serial and ethernet subclasses are known to the JSON converter.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(SerialDetectRequestInfo))]
  [KnownType(typeof(EthernetDetectRequestInfo))]
  public class DetectRequestInfo
  {
    /// <summary>Type of driver communication</summary>
    public CommunicationType CommunicationType { get; set; }
  }

  public class EthernetDetectRequestInfo : DetectRequestInfo
  {
    /// <summary>Type of driver</summary>
    public EthernetDriverKind[] DriverTypes { get; set; }

    /// <summary>Ip address of equipment</summary>
    public string IpAddress { get; set; }

    /// <summary>Port of interface</summary>
    public UInt16[] Ports { get; set; }
  }

  public class SerialDetectRequestInfo : DetectRequestInfo
  {
    /// <summary>Com port type of equipment's driver</summary>
    public SerialDriverKind DriverType { get; set; }

    /// <summary>Com port name of driver to connect</summary>
    public string PortName { get; set; }
    
    /// <summary>The baud rate.</summary>
    public int? BaudRate { get; set; }
    
    /// <summary>The parity checking protocol.</summary>
    public Parity? Parity { get; set; }
    
    /// <summary>The standard data bits per byte.</summary>
    public int? DataBits { get; set; }
    
    /// <summary>The standard number of stopbits per byte.</summary>
    public StopBits? StopBits { get; set; }
    
    /// <summary>The handshaking protocol for serial port transmission of data.</summary>
    public Handshake? Handshake { get; set; }
    
    /// <summary>The number of milliseconds before a time-out occurs when a read operation does not finish.</summary>
    public int? ReadTimeout { get; set; }
  }
}
