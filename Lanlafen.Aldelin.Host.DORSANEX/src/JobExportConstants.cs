namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The job export document's namespace: the target namespace of the embedded JobExport.xsd.
/// </summary>
public static class JobExportConstants
{
  public const string Xmlns = "http://x-tensive.com/dorsanex/job-export";
}
