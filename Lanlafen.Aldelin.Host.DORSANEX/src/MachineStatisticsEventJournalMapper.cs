using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
/// <remarks>
/// Each machine statistics event is mapped to the <see cref="IMachineStatisticsEventJournalModel"/>.
/// </remarks>
public class MachineStatisticsEventJournalMapper<TDto> : MapperBase<MachineStatisticsEvent, TDto>
    where TDto : class, IMachineStatisticsEventJournalModel, new()
{
    /// <inheritdoc />
    protected override Expression<Func<MachineStatisticsEvent, TDto>> MapExpression => entity => new TDto
    {
        Id = entity.Id,
        Channel = entity.Number,
        TotalNumberOfMachinedParts = entity.TotalNumberOfMachinedParts,
        PowerOnPeriod = entity.PowerOnPeriod,
        AutomaticOperationTime = entity.AutomaticOperationTime,
        CuttingTime = entity.CuttingTime,
        DriverIdentifier = entity.DriverIdentifier,
        EventIdentifier = entity.DriverStateIdentifier,
        TimeStamp = entity.TimeStamp,
    };
}
