/*
 * Maps a MachineModeRecord entity, a mode held over a time span, onto any DTO that implements
 * IMachineModeRecordJournalModel and can be created with new().
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineModeRecordJournalMapper<TDto> : MapperBase<MachineModeRecord, TDto>
        where TDto : class, IMachineModeRecordJournalModel, new()
    {
        protected override Expression<Func<MachineModeRecord, TDto>> MapExpression =>
            entity => new TDto()
            {
                Id = entity.Id,
                Mode = entity.Mode,
                DriverIdentifier = entity.DriverIdentifier,
                DriverStateIdentifier = entity.DriverStateIdentifier,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                Channel = entity.Number,
            };
    }

}
