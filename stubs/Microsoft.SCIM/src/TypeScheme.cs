// Stand-in for Microsoft.SCIM's TypeScheme: one SCIM 2.0 schema (its URN, name, description and
// attributes), as the schema discovery resource lists it.
namespace Microsoft.SCIM;

public class TypeScheme
{
  private readonly List<AttributeScheme> attributes = new();

  /// <summary>The schema URN, e.g. urn:ietf:params:scim:schemas:core:2.0:User.</summary>
  public string Identifier { get; set; }

  public string Name { get; set; }

  public string Description { get; set; }

  public IReadOnlyCollection<AttributeScheme> Attributes => attributes;

  /// <summary>
  /// An attribute name is taken once per schema.
  /// </summary>
  public void AddAttribute(AttributeScheme attribute)
  {
    ArgumentNullException.ThrowIfNull(attribute);
    if (attributes.Any(x => string.Equals(x.Name, attribute.Name, StringComparison.OrdinalIgnoreCase)))
    {
      throw new InvalidOperationException($"Schema {Identifier} already has the attribute {attribute.Name}");
    }

    attributes.Add(attribute);
  }
}
