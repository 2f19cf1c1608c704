/*
 * Version models: ProductVersionModel is built from a ProductVersion through a private constructor
 * that copies id, number and status, with one public overload adding the product id and the other
 * wrapping a product; the view models are flat mapper targets, with ExtraFields on the derived
 * one.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionModel : ExtraFieldsOwner
{
	public long Id { get; set; }
	public long ProductId { get; set; }
	public int Number    { get; set; }
	public Status Status { get; set; }
	public ReferenceBookOfProductsModel  Product { get; set; }
	
	public ProductVersionModel(ProductVersion productVersion): this(productVersion.Id, productVersion.VersionNumber, productVersion.VersionStatus)
	{
		// Reads Product.Id directly, so the version's Product must be loaded and non-null.
		ProductId = productVersion.Product.Id;
	}
	
	public ProductVersionModel(ProductVersion productVersion, ReferenceBookOfProducts product): this(productVersion.Id, productVersion.VersionNumber, productVersion.VersionStatus)
	{ 
		// A null product leaves Product null instead of throwing, and ProductId stays 0 in this
		// overload.
		if (product is not null)
		{
			Product = new ReferenceBookOfProductsModel(product);
		}
	}

	private ProductVersionModel(long id, int number, Status status)
	{
		Id = id;
		Number = number;
		Status = status;
	}

	public ProductVersionModel()
	{
	}
}

public class ProductVersionBaseViewModel : IIdContainer, IProductVersionModel
{
	public long Id { get; set; }
	public long ProductId { get; set; }
	public int VersionNumber { get; set; }
	public string VersionDescription { get; set; }
	public Status VersionStatus { get; set; }
}

public class ProductVersionViewModel : ProductVersionBaseViewModel, IExtraFieldsModel
{
	public Dictionary<string, object> ExtraFields { get; set; } = new();
}
