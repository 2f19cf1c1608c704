namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML namespaces of the import task documents (the task schema DORSANEXTaskValidator checks against).
/// </summary>
public static class XmlNamespaces
{
  public const string Task = "http://x-tensive.com/dorsanex/task";

  public const string Security = "http://x-tensive.com/dorsanex/security";

  public const string Planning = "http://x-tensive.com/dorsanex/planning";

  public const string Schedule = "http://x-tensive.com/dorsanex/schedule";
}
