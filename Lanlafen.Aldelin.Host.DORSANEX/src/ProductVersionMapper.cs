/*
 * Projects product version entities into IProductVersionModel DTOs through an expression and tags
 * extra fields with the ProductVersion owner type; ProductId comes from entity.Product.Id, so
 * every mapped version needs its product.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionMapper<TDto>(IExtraFieldsService extraFieldsService) 
	: MapperWithExtraFields<ProductVersion, TDto>(extraFieldsService) 
	where TDto : class, IProductVersionModel, IExtraFieldsModel, new()
{
	protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ProductVersion;

	protected override Expression<Func<ProductVersion, TDto>> MapExpression => entity => new TDto {
		Id = entity.Id,
		VersionNumber = entity.VersionNumber,
		VersionDescription = entity.VersionDescription,
		VersionStatus = entity.VersionStatus,
		ProductId = entity.Product.Id,
	};
}
