/*
 * Builds and validates cycle-analysis reference-book entities from input DTOs for the shared
 * reference-book factory base. Validation rejects a null or empty Name. A new entity starts blank,
 * and InternalUpdate then copies the name.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CycleAnalysisFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfCycleAnalize, TDto>
	where TDto : IIdContainer, ICycleAnalysisInputModel, IExtraFieldsModel
{
	public CycleAnalysisFactory(IDatabaseContext databaseContext,
		IExtraFieldsService extraFieldsService,
		IRepositoryExceptionBuilder exceptionBuilder)
		: base(databaseContext, extraFieldsService, exceptionBuilder)
	{
	}

	protected override ReferenceBookOfCycleAnalize ConstructEntity(TDto dto) => new();

	protected override void Validate(TDto dto) =>
		ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");

	/// <summary>
	/// Writes Name through SetLocalizableFields and passes isCreation through unchanged.
	/// </summary>
	protected override void InternalUpdate(ReferenceBookOfCycleAnalize entity, TDto dto, bool isCreation)
	{
		SetLocalizableFields(() =>
			{
				entity.Name = dto.Name;
			}, isCreation);
	}
}
