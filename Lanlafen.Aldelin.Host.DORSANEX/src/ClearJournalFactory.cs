/*
 * Builds and updates ClearJournalEntity records from input models. Each input is checked first,
 * and a failed check throws an exception made by the injected builder; then the input's values are
 * copied onto a new or existing entity.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalFactory<TDto> : EntityFactoryBase<ClearJournalEntity, TDto>
    where TDto : IIdContainer, IClearJournalInputModel
{
    private readonly IRepositoryExceptionBuilder exceptionBuilder;

    protected override ClearJournalEntity ConstructEntity(TDto dto)
    {
        return new ClearJournalEntity();
    }

    protected override void Validate(TDto dto)
    {
        // Days must lie in 1..737400 inclusive, so 0 or 737401 fails with the "InvalidDaysCount"
        // key.
        Validate(() => dto.Days is < 1 or > 737400, "Days", "InvalidDaysCount");
        // A null MaxRecordCount passes, because the lifted comparison null < 1 is false; 0 fails.
        Validate(() => dto.MaxRecordCount < 1, "MaxRecordCount", "InvalidRecordsCount");
    }

    /// <summary>
    /// Type is not copied here, since the input model carries no Type.
    /// </summary>
    protected override void InternalUpdate(ClearJournalEntity entity, TDto dto, bool isCreation)
    {
        entity.Days = dto.Days;
        entity.MaxRecordCount = dto.MaxRecordCount;
        entity.Enabled = dto.Enabled;
    }

    protected void Validate(Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
    {
        if (throwIfFunc())
        {
            throw exceptionBuilder.Build<ClearJournalEntity>(fieldTitle, resourceKey);
        }
    }

    public ClearJournalFactory(IDatabaseContext databaseContext, IRepositoryExceptionBuilder exceptionBuilder) 
        : base(databaseContext)
    {
        this.exceptionBuilder = exceptionBuilder;
    }
}
