/*
 * Projects a sub-program record onto any sub-program journal model type as an expression tree, for
 * use by the shared mapper base.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class SubProgramRecordJournalMapper<TDto> : MapperBase<SubProgramRecord, TDto> where TDto: class, ISubProgramRecordJournalModel, new()
{
    /// <summary>
    /// Two fields change name on the way: the driver state identifier fills EventIdentifier, and
    /// Number fills Channel.
    /// </summary>
    protected override Expression<Func<SubProgramRecord, TDto>> MapExpression =>
        entity => new TDto()
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            EventIdentifier = entity.DriverStateIdentifier,
            SubProgram = entity.SubProgram,
            StartDate = entity.StartDate,
            EndDate = entity.EndDate,
            Channel = entity.Number
        };
}
