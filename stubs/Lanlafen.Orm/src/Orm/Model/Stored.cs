// Stands in for Lanlafen.Orm.Model.Stored: the model an earlier run left in the database. The in-memory store
// starts empty every time, so UpgradeContext.ExtractedDomainModel is always null and these are never filled.
namespace Lanlafen.Orm.Model.Stored
{
  public sealed class StoredDomainModel
  {
    public StoredTypeInfo[] Types { get; } = System.Array.Empty<StoredTypeInfo>();

    public StoredHierarchyInfo[] Hierarchies { get; } = System.Array.Empty<StoredHierarchyInfo>();

    private StoredDomainModel()
    {
    }
  }

  public sealed class StoredTypeInfo
  {
    public string Name { get; }

    public string MappingName { get; }

    /// <summary>Full name of the CLR type.</summary>
    public string UnderlyingType { get; }

    public StoredFieldInfo[] Fields { get; } = System.Array.Empty<StoredFieldInfo>();

    public StoredTypeInfo[] AllDescendants { get; } = System.Array.Empty<StoredTypeInfo>();

    private StoredTypeInfo()
    {
    }
  }

  public sealed class StoredFieldInfo
  {
    public string Name { get; }

    public string MappingName { get; }

    /// <summary>Full name of the field's CLR type.</summary>
    public string ValueType { get; }

    private StoredFieldInfo()
    {
    }
  }

  public sealed class StoredHierarchyInfo
  {
    public InheritanceSchema InheritanceSchema { get; }

    public StoredTypeInfo Root { get; }

    private StoredHierarchyInfo()
    {
    }
  }
}
