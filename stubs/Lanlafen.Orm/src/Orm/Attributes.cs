// Stands in for the mapping attributes of the Lanlafen.Orm library: entity hierarchies, fields, keys,
// associations, indexes and versions, as the entity classes in this tree declare them.
using System;

namespace Lanlafen.Orm
{
  public enum InheritanceSchema
  {
    Default = 0,
    SingleTable = 1,
  }

  /// <summary>Marks the root class of an entity hierarchy; keys are counted per hierarchy.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class HierarchyRootAttribute : Attribute
  {
    public InheritanceSchema InheritanceSchema { get; set; }

    public HierarchyRootAttribute()
    {
    }

    public HierarchyRootAttribute(InheritanceSchema inheritanceSchema)
    {
      InheritanceSchema = inheritanceSchema;
    }
  }

  /// <summary>Marks a property as a persistent field.</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class FieldAttribute : Attribute
  {
    internal bool? nullable;

    public bool Nullable { get => nullable ?? false; set => nullable = value; }

    public bool NullableOnUpgrade { get; set; }

    public int Length { get; set; }

    public int Precision { get; set; }

    public int Scale { get; set; }

    public object DefaultValue { get; set; }

    public bool Indexed { get; set; }

    public bool LazyLoad { get; set; }
  }

  /// <summary>Marks the key field; the stand-in assigns long keys on creation.</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class KeyAttribute : Attribute
  {
  }

  /// <summary>Marks a field whose value is raised on each committed change of its entity.</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class VersionAttribute : Attribute
  {
  }

  /// <summary>What happens to the other side of an association when one side is removed.</summary>
  public enum OnRemoveAction
  {
    Default = 0,
    Deny = 1,
    Clear = 2,
    Cascade = 3,
    None = 4,
  }

  /// <summary>Declares how a reference or entity set field pairs with the other side and what removal does.</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class AssociationAttribute : Attribute
  {
    internal OnRemoveAction? onOwnerRemove;
    internal OnRemoveAction? onTargetRemove;

    public string PairTo { get; set; }

    public OnRemoveAction OnOwnerRemove { get => onOwnerRemove ?? OnRemoveAction.Default; set => onOwnerRemove = value; }

    public OnRemoveAction OnTargetRemove { get => onTargetRemove ?? OnRemoveAction.Default; set => onTargetRemove = value; }

    public AssociationAttribute()
    {
    }

    public AssociationAttribute(string pairTo)
    {
      PairTo = pairTo;
    }
  }

  /// <summary>Declares an index; unique ones are enforced when a transaction commits.</summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
  public sealed class IndexAttribute : Attribute
  {
    public string[] KeyFields { get; set; }

    public string[] IncludedFields { get; set; }

    public bool Unique { get; set; }

    public string Name { get; set; }

    public bool Clustered { get; set; }

    public IndexAttribute(string keyField, params string[] keyFields)
    {
      var all = new string[(keyFields?.Length ?? 0) + 1];
      all[0] = keyField;
      keyFields?.CopyTo(all, 1);
      KeyFields = all;
    }
  }



}
