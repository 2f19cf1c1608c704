// Stand-in for Ocelot's Route: an upstream template, the upstream methods and headers it answers, and
// the downstream route it is forwarded to.
using System.Collections.Generic;
using System.Net.Http;
using Ocelot.Values;

namespace Ocelot.Configuration;

public class Route
{
  public Route(DownstreamRoute downstreamRoute)
  {
    DownstreamRoute = downstreamRoute;
  }

  public DownstreamRoute DownstreamRoute { get; }

  public Dictionary<string, UpstreamHeaderTemplate> UpstreamHeaderTemplates { get; set; } = new();

  /// <summary>
  /// Empty answers every method.
  /// </summary>
  public HashSet<HttpMethod> UpstreamHttpMethod { get; set; } = new();

  public UpstreamPathTemplate UpstreamTemplatePattern { get; set; }
}
