/*
 * Supplies, as an expression tree, the projection of a signal record onto any signal journal model
 * type, copying five fields one to one.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class SignalRecordJournalMapper<TDto> : MapperBase<SignalRecord, TDto> where TDto: class, ISignalRecordJournalModel, new()
{
    /// <summary>
    /// As an expression rather than a delegate, a query provider can translate it into a column
    /// projection.
    /// </summary>
    protected override Expression<Func<SignalRecord, TDto>> MapExpression =>
        entity => new TDto()
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            Date = entity.Date,
            Name = entity.Name,
            Description = entity.Description
        };
}
