/*
 * Binds a download or upload setting to a nullable channel number, which may be left unset.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadConfigPerChannel
{
  public int? Channel { get; set; }

  public ProgramDownloadConfigExtension Config { get; set; }
}

public class ProgramUploadConfigPerChannel
{
  public int? Channel { get; set; }

  public ProgramUploadConfigExtension Config { get; set; }
}
