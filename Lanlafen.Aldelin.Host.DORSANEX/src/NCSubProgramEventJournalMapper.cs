using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
/// <remarks>
/// Each NC SubProgram event is mapped to the <see cref="INCSubProgramEventJournalModel"/>.
/// </remarks>
public class NCSubProgramEventJournalMapper<TDto> : MapperBase<NCSubProgramEvent, TDto>
    where TDto : class, INCSubProgramEventJournalModel, new()
{
    /// <inheritdoc />
    protected override Expression<Func<NCSubProgramEvent, TDto>> MapExpression =>
        entity => new TDto
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            EventIdentifier = entity.DriverStateIdentifier,
            SubProgram = entity.SubProgram,
            TimeStamp = entity.TimeStamp,
            Channel = entity.Number
        };
}
