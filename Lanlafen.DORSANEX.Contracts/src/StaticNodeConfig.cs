/*
 * Node configuration holding a fixed route; ToString prints it as "Route: " followed by the route.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class StaticNodeConfig : NodeConfig
{
  public string Route { get; set; }

  public override string ToString()
  {
    return $"Route: {Route}";
  }
}
