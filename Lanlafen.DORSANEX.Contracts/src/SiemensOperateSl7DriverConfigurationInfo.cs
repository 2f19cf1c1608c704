/*
 * Driver configuration with host, port, common data and tool catalogue flags, and four optional
 * ushort Tsap source and destination values that stay null when unset.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class SiemensOperateSl7DriverConfigurationInfo : DriverConfigurationInfo
{
  public string Host { get; set; }

  public int Port { get; set; }

  public bool HasNoCommonData { get; set; }

  public bool UseToolCatalogue { get; set; }

  public ushort? NckTsapSrc { get; set; }

  public ushort? NckTsapDst { get; set; }

  public ushort? BlockTsapSrc { get; set; }

  public ushort? BlockTsapDst { get; set; }
}
