/*
 * Maps a MachineStateRecord entity, a state held over a time span, onto any DTO that implements
 * IMachineStateRecordJournalModel and can be created with new().
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateRecordJournalMapper<TDto> : MapperBase<MachineStateRecord, TDto>
        where TDto : class, IMachineStateRecordJournalModel, new()
    {
        protected override Expression<Func<MachineStateRecord, TDto>> MapExpression =>
            entity => new TDto()
            {
                Id = entity.Id,
                DriverIdentifier = entity.DriverIdentifier,
                EventIdentifier = entity.DriverStateIdentifier,
                Type = entity.Type,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                Channel = entity.Number,
            };
    }
}
