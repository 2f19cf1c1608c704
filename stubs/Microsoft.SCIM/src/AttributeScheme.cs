// Stand-in for Microsoft.SCIM's AttributeScheme: the description of one attribute of a SCIM 2.0
// schema (name, data type, single or multi-valued, its sub-attributes), as the schema discovery
// resource lists it.
namespace Microsoft.SCIM;

public class AttributeScheme
{
  private readonly List<AttributeScheme> subAttributes = new();

  public AttributeScheme(string name, AttributeDataType type, bool multiValued)
  {
    if (string.IsNullOrWhiteSpace(name))
    {
      throw new ArgumentNullException(nameof(name));
    }

    Name = name;
    Type = type;
    MultiValued = multiValued;
  }

  public string Name { get; }

  public AttributeDataType Type { get; }

  public bool MultiValued { get; }

  public string Description { get; set; }

  public bool Required { get; set; }

  public IReadOnlyCollection<AttributeScheme> SubAttributes => subAttributes;

  /// <summary>
  /// Only a complex attribute has sub-attributes; a sub-attribute name is taken once.
  /// </summary>
  public void AddSubAttribute(AttributeScheme subAttribute)
  {
    ArgumentNullException.ThrowIfNull(subAttribute);
    if (Type != AttributeDataType.Complex)
    {
      throw new InvalidOperationException($"Attribute {Name} is not complex");
    }

    if (subAttributes.Any(x => string.Equals(x.Name, subAttribute.Name, StringComparison.OrdinalIgnoreCase)))
    {
      throw new InvalidOperationException($"Attribute {Name} already has the sub-attribute {subAttribute.Name}");
    }

    subAttributes.Add(subAttribute);
  }
}
