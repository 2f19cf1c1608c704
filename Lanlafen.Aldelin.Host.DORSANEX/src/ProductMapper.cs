/*
 * Projects product entities into any DTO that implements IProductModel through an expression,
 * passing type, department and measure unit to injected mappers, and tags extra fields with the
 * Product owner type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Active is derived rather than stored: a product with no versions, or with no version in Active
/// status, maps to false, and a single Active version is enough to make it true.
/// </summary>
public class ProductMapper<TDto>(
	IExtraFieldsService extraFieldsService,
	IMapperBase<ReferenceBookOfProductType, ProductTypeBaseViewModel> typeMapper,
	IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper,
	IMapperBase<MeasureUnit, MeasureUnitViewModel> measureUnitMapper)
	: MapperWithExtraFields<ReferenceBookOfProducts, TDto>(extraFieldsService)
	where TDto : class, IProductModel, IExtraFieldsModel, new()
{
	protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.Product;

	protected override Expression<Func<ReferenceBookOfProducts, TDto>> MapExpression => entity => new TDto {
		Id = entity.Id,
		Name = entity.Name,
		Code = entity.Code,
		Category = entity.Category,
		Comment = entity.Comment,
		Type = typeMapper.Map(entity.Type),
		Department = departmentMapper.Map(entity.Department),
		MeasureUnit = measureUnitMapper.Map(entity.MeasureUnit),
		Active = entity.Versions.Any(version => version.VersionStatus == Status.Active),
	};
}
