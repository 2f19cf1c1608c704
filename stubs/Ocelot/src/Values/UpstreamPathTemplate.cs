// Stand-in for Ocelot's UpstreamPathTemplate: the pattern a request path is matched against, the
// template it was written as ("/vnc/{request}") and the route's priority (higher is tried first).
using System.Text.RegularExpressions;

namespace Ocelot.Values;

public class UpstreamPathTemplate
{
  public UpstreamPathTemplate(string template, int priority, string originalValue)
  {
    Template = template;
    Priority = priority;
    OriginalValue = originalValue;
    Pattern = new Regex(template ?? "$^", RegexOptions.Singleline);
  }

  public string Template { get; }

  public int Priority { get; }

  public string OriginalValue { get; }

  public Regex Pattern { get; set; }
}
