namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML namespaces of the import tasks and the catalog and schedule items they carry.
/// </summary>
public static class TaskNamespaces
{
  public const string Tasks = XmlNamespaces.Task;

  public const string Catalog = "http://x-tensive.com/dorsanex/catalog";

  public const string Schedule = XmlNamespaces.Schedule;
}
