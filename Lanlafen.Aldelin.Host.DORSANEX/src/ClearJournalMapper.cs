/*
 * Maps a stored journal-clearing setting to a view model. The mapping is an expression, so
 * MapQuery can translate it over an IQueryable.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalMapper<TDto> : MapperBase<ClearJournalEntity, TDto> where TDto : class, IClearJournalViewModel, new()
{
    protected override Expression<Func<ClearJournalEntity, TDto>> MapExpression =>
        entity => new TDto
        {
            Id = entity.Id,
            Type = entity.Type,
            Days = entity.Days,
            MaxRecordCount = entity.MaxRecordCount,
            Enabled = entity.Enabled
        };
}
