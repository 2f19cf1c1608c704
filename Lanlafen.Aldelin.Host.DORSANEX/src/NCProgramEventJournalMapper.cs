using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
/// <remarks>
/// Each NC program event is mapped to the <see cref="INCProgramEventJournalModel"/>.
/// </remarks>
public class NCProgramEventJournalMapper<TDto> : MapperBase<NCProgramEvent, TDto>
    where TDto : class, INCProgramEventJournalModel, new()
{
    /// <inheritdoc />
    protected override Expression<Func<NCProgramEvent, TDto>> MapExpression => entity => new TDto
    {
        Id = entity.Id,
        Channel = entity.Number,
        MainProgram = entity.MainProgram,
        Status = entity.Status,
        DriverIdentifier = entity.DriverIdentifier,
        EventIdentifier = entity.DriverStateIdentifier,
        TimeStamp = entity.TimeStamp
    };
}
