/*
 * Generic projection from an equipment switched-off statistic record to a journal model, copying
 * the machined part count and the three time spans.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterSwitchedOffStatisticRecordJournalMapper<TDto>: MapperBase<EquipmentSwitchedOffStatisticRecord, TDto> where TDto : class, IWorkCenterSwitchedOffStatisticRecordJournalModel, new()
    {
        protected override Expression<Func<EquipmentSwitchedOffStatisticRecord, TDto>> MapExpression => entity => new TDto
        {
            Id = entity.Id,
            DowntimeEventId = entity.Record.Id,
            TotalNumberOfMachinedParts = entity.TotalNumberOfMachinedParts,
            PowerOnPeriod = entity.PowerOnPeriod,
            AutomaticOperationTime = entity.AutomaticOperationTime,
            CuttingTime = entity.CuttingTime,
        };
    }
}
