/*
 * Maps a MachineStateEvent entity onto any DTO that implements IMachineStateEventJournalModel and
 * has a parameterless constructor.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateEventJournalMapper<TDto> : MapperBase<MachineStateEvent, TDto>
        where TDto : class, IMachineStateEventJournalModel, new()
    {
        protected override Expression<Func<MachineStateEvent, TDto>> MapExpression =>
            entity => new TDto()
            {
                Id = entity.Id,
                Type = entity.Type,
                Channel = entity.Number,
                DriverIdentifier = entity.DriverIdentifier,
                EventIdentifier = entity.DriverStateIdentifier,
                TimeStamp = entity.TimeStamp,
            };
    }
}
