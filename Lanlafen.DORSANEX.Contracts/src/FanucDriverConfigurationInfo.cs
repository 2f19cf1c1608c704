/*
 * Connection and transfer settings for this driver type: host and port, timeouts for requests,
 * program loads and downloads, download buffer size, controller type, model and machine type, and
 * three row numbers for a serial number and a start and end range.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Lanlafen.DORSANEX.Contracts;

public class FanucDriverConfigurationInfo : DriverConfigurationInfo
{
  public string Host { get; set; }

  public UInt16 Port { get; set; }

  public int Timeout { get; set; }

  public int ProgramLoadTimeout { get; set; }

  public double DownloadRestTimeout { get; set; }

  public int DownloadBufferSize { get; set; }

  public FanucCncType CncType { get; set; }

  public FanucModel Model { get; set; }

  public FanucMtType MtType { get; set; }

  public int RenishawSerialNumberRow { get; set; }

  public int RenishawStartRow { get; set; }

  public int RenishawEndRow { get; set; }
}
