// Stand-in for Ocelot's UpstreamPathTemplateBuilder.
using Ocelot.Values;

namespace Ocelot.Configuration.Builder;

public class UpstreamPathTemplateBuilder
{
  private string template;
  private int priority;
  private string originalValue;

  public UpstreamPathTemplateBuilder WithTemplate(string template)
  {
    this.template = template;
    return this;
  }

  public UpstreamPathTemplateBuilder WithPriority(int priority)
  {
    this.priority = priority;
    return this;
  }

  public UpstreamPathTemplateBuilder WithOriginalValue(string originalValue)
  {
    this.originalValue = originalValue;
    return this;
  }

  public UpstreamPathTemplate Build() => new(template, priority, originalValue);
}
