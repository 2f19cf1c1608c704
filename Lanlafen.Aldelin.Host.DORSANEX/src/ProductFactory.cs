/*
 * Builds and updates product entities from input DTOs by overriding ReferenceBookEntityFactory
 * hooks: ConstructEntity returns an empty entity, Validate requires Code and Name, and
 * InternalUpdate copies the fields and looks up linked entities by id.
 */
using System;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductFactory<TDto>(
	IDatabaseContext databaseContext,
	IExtraFieldsService extraFieldsService,
	IRepositoryExceptionBuilder exceptionBuilder)
	: ReferenceBookEntityFactory<ReferenceBookOfProducts, TDto>(databaseContext, extraFieldsService, exceptionBuilder)
	where TDto : IIdContainer, IProductInputModel, IExtraFieldsModel
{
	protected override ReferenceBookOfProducts ConstructEntity(TDto dto)
	{
		return new ReferenceBookOfProducts();
	}

	protected override void Validate(TDto dto)
	{
		ValidateRequired(() => string.IsNullOrEmpty(dto.Code), nameof(dto.Code));
		ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
	}

	protected override void InternalUpdate(ReferenceBookOfProducts entity, TDto dto, bool isCreation)
	{
		// Category and Comment go through SetLocalizableFields with the creation flag, unlike Code
		// and Name, which are assigned directly.
		SetLocalizableFields(() => {
			entity.Category = dto.Category;
			entity.Comment = dto.Comment;
		}, isCreation);

		entity.Code = dto.Code;
		entity.Name = dto.Name;

		// A null id clears the link and a non-null id is loaded with Query.Single, so one DTO can
		// both set and remove a reference.
		entity.Type = dto.TypeId != null
			? Query.Single<ReferenceBookOfProductType>(dto.TypeId)
			: null;

		entity.Department = dto.DepartmentId != null
			? Query.Single<DORSANEXDepartment>(dto.DepartmentId)
			: null;

		entity.MeasureUnit = dto.MeasureUnitId != null
			? Query.Single<MeasureUnit>(dto.MeasureUnitId)
			: null;
	}
}
