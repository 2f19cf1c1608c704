/*
 * Input and grid shapes for products: the input model points to type, department and measure unit
 * by nullable id, which ProductFactory turns into entities, while the grid model holds them as
 * small nested models.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductInputModel : IProductInputModel, IIdContainer, IExtraFieldsModel
{
	public long Id { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public string Category { get; set; }
	/// <summary>
	/// A null id clears the product's type on save; DepartmentId and MeasureUnitId behave the same
	/// in ProductFactory.
	/// </summary>
	public long? TypeId { get; set; }
	public long? DepartmentId { get; set; }
	public string Comment { get; set; }
	public long? MeasureUnitId { get; set; }
	
	public Dictionary<string, object> ExtraFields { get; set; } = new();
}

public class ProductGridModel: IExtraFieldsModel
{
    /// <summary>
    /// Id, Name and Code are required members, so every object initializer must set them.
    /// </summary>
    public required long Id { get; set; }
    public required string Name { get; set; }
    public required string Code { get; set; }
    public string Category { get; set; } = null;
    public string Comment { get; set; } = null;
    public bool Active { get; set; }
    public IdNameModel Type { get; set; } = null;
    public IdNameModel Department { get; set; } = null;
    public MeasureUnitBaseModel MeasureUnit { get; set; } = null;
    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
}
