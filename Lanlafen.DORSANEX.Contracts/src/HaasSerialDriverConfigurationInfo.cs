/*
 * Settings for a serial-type link. They hold a port name for a local serial port, or an address
 * and port for a network link, next to ConnectionType. They also hold the System.IO.Ports line
 * settings (baud rate, parity, data bits, stop bits, handshake) and a read timeout.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO.Ports;

namespace Lanlafen.DORSANEX.Contracts;

public class HaasSerialDriverConfigurationInfo : DriverConfigurationInfo
{
  public string PortName { get; set; }
  public string IpAddress { get; set; }

  public UInt16 Port { get; set; }

  public SerialConnectionType ConnectionType { get; set; }

  public int BaudRate { get; set; }

  public Parity Parity { get; set; }

  public int DataBits { get; set; }

  public StopBits StopBits { get; set; }

  public Handshake Handshake { get; set; }

  public int ReadTimeout { get; set; }
}
