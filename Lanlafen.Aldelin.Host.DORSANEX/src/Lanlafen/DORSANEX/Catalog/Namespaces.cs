using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Catalog;

/// <summary>
/// XML namespaces of the catalog import tasks and their items.
/// </summary>
public static class Namespaces
{
  public const string TASK = XmlNamespaces.Task;

  public const string CATALOG = TaskNamespaces.Catalog;
}
