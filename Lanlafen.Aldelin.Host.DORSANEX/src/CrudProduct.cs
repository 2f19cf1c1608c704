/*
 * Product read models: the base view holds the product's identity and text fields, its type,
 * department and measure unit as nested models, and an Active flag, while the derived view adds an
 * ExtraFields dictionary for custom values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductBaseViewModel : IIdContainer, IProductModel
{
	public long Id { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public string Category { get; set; }
	public ProductTypeBaseViewModel Type { get; set; }
	public IdNameModel Department { get; set; }
	public string Comment { get; set; }
	public MeasureUnitViewModel MeasureUnit { get; set; }
	/// <summary>
	/// ProductMapper sets this to true when at least one of the product's versions has Active
	/// status.
	/// </summary>
	public bool Active { get; set; }
}

public class ProductViewModel : ProductBaseViewModel, IExtraFieldsModel
{
	public Dictionary<string, object> ExtraFields { get; set; } = new();
}
