/*
 * Connection settings for this driver type, added to the base configuration: an address, separate
 * request and response ports, a software version, a traffic trace switch, and limits for the
 * first-request delay, timeout count, keep-alive period and response timeout.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Lanlafen.DORSANEX.Contracts;

public class DornierDriverConfigurationInfo : DriverConfigurationInfo
{
  public string IpAddress { get; set; }

  public UInt16 RequestsPort { get; set; }

  public UInt16 ResponsesPort { get; set; }

  public string SoftwareVersion { get; set; }

  public bool TrafficTrace { get; set; }

  public int MinDelayBeforeFirstRequest { get; set; }

  public int TimeoutsCountLimit { get; set; }

  public int KeepAlivePeriodMs { get; set; }

  public int ResponseTimeoutMs { get; set; }


}
