/*
 * Maps a MachineModeEvent entity onto any DTO type that implements IMachineModeEventJournalModel
 * and has a parameterless constructor. The same expression therefore fills whichever such view
 * model type is supplied.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineModeEventJournalMapper<TDto> : MapperBase<MachineModeEvent, TDto>
        where TDto : class, IMachineModeEventJournalModel, new()
    {
        protected override Expression<Func<MachineModeEvent, TDto>> MapExpression =>
            entity => new TDto()
            {
                Id = entity.Id,
                Mode = entity.Mode,
                DriverIdentifier = entity.DriverIdentifier,
                DriverStateIdentifier = entity.DriverStateIdentifier,
                TimeStamp = entity.TimeStamp,
                Channel = entity.Number,
            };
    }
}
