/*
 * Handles updates of existing product versions only: ConstructEntity always throws, so new
 * versions must come from the product service, and an update copies the number and description
 * from the DTO.
 */
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionFactory<TDto>(
	IDatabaseContext databaseContext,
	IExtraFieldsService extraFieldsService,
	IRepositoryExceptionBuilder exceptionBuilder)
	: ReferenceBookEntityFactory<ProductVersion, TDto>(databaseContext, extraFieldsService, exceptionBuilder)
	where TDto : IIdContainer, IProductVersionInputModel, IExtraFieldsModel
{
	protected override ProductVersion ConstructEntity(TDto dto)
	{
		throw new InvalidOperationException("Version can be added only through IProductService.AddNewVersion");
	}

	/// <summary>
	/// Left empty on purpose, so any version number or description, including null, is accepted.
	/// </summary>
	protected override void Validate(TDto dto)
	{
	}

	/// <summary>
	/// Status and product are not set here, so they keep their current values.
	/// </summary>
	protected override void InternalUpdate(ProductVersion entity, TDto dto, bool isCreation)
	{
		entity.VersionNumber = dto.VersionNumber;
		entity.VersionDescription = dto.VersionDescription;
	}

}
