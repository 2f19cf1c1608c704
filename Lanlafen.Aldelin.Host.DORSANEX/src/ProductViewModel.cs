/*
 * Flat grid models for products and their versions. A root entity pairs a product with an optional
 * version, and a root model pairs their grid projections. Both grid models expose a string indexer
 * that reads and writes through their extra-field container.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductGridExtendedModel: IExtraFieldOwner
  {
    public required long Id { get; set; }
    public required string Name { get; set; }
    public required string Code { get; set; }
    public string? Category { get; set; }
    public string? Comment { get; set; }
    public long? TypeId { get; set; }
    public ExtraFieldsContainer ExtraFields { get; } = new ExtraFieldsContainer();

    /// <summary>
    /// The indexer forwards to ExtraFields, so extra columns can be read and set by name.
    /// </summary>
    public object this[string index]
    { 
      get => ExtraFields[index];
      set => ExtraFields[index] = value;
    }
    public string? TypeName { get; set; }
    public long? DepartmentId { get; set; }
    public string? DepartmentName { get; set; }
    public MeasureUnitBaseModel? MeasureUnit { get; set; }
  }

  public class ProductGridRootEntity
  {
    public ReferenceBookOfProducts Product { get; set; } = null!;
    public ProductVersion? ProductVersion { get; set; }
  }

  public class ProductGridRootModel
  {
    public required ProductGridExtendedModel Product { get; set; }
    /// <summary>
    /// Required yet nullable: callers must set it in the initializer, even if only to null for a
    /// product without a version.
    /// </summary>
    public required ProductVersionGridModel? ProductVersion { get; set; }
  }

  public class ProductVersionGridModel: IExtraFieldOwner
  {
    public long Id { get; set; }
    public string? Name { get; set; }
    public string? VersionDescription { get; set; }
    public int VersionNumber { get; set; }
    public Status VersionStatus { get; set; }
    public ExtraFieldsContainer ExtraFields { get; } = new ExtraFieldsContainer();

    public object this[string index]
    {
      get => ExtraFields[index];
      set => ExtraFields[index] = value;
    }
  }
}
