/*
 * Projects a machine statistics event into any journal model type that implements the event
 * journal model, written as an expression for the mapper base. Number is renamed to Channel and
 * DriverStateIdentifier to EventIdentifier, and the remaining fields are copied under the same
 * names.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStatisticsEventJournalMapper<TDto> : MapperBase<MachineStatisticsEvent, TDto>
    where TDto : class, IMachineStatisticsEventJournalModel, new()
{
    protected override Expression<Func<MachineStatisticsEvent, TDto>> MapExpression => entity => new()
    {
        Id = entity.Id,
        Channel = entity.Number,
        TotalNumberOfMachinedParts = entity.TotalNumberOfMachinedParts,
        PowerOnPeriod = entity.PowerOnPeriod,
        AutomaticOperationTime = entity.AutomaticOperationTime,
        CuttingTime = entity.CuttingTime,
        DriverIdentifier = entity.DriverIdentifier,
        EventIdentifier = entity.DriverStateIdentifier,
        TimeStamp = entity.TimeStamp
    };
}
