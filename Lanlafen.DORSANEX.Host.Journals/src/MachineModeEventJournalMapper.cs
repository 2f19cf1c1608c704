/*
 * Maps a machine mode event entity to any journal model type that has a parameterless constructor,
 * copying its identity, mode, driver identifiers and time stamp.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
    public class MachineModeEventJournalMapper<TDto>: MapperBase<MachineModeEvent, TDto> where TDto : class, IMachineModeEventJournalModel, new()
    {
        /// <summary>
        /// The model's Channel is filled from the event's Number.
        /// </summary>
        protected override Expression<Func<MachineModeEvent, TDto>> MapExpression => entity => new TDto()
        {
            Id = entity.Id,
            Mode = entity.Mode,
            DriverIdentifier = entity.DriverIdentifier,
            DriverStateIdentifier = entity.DriverStateIdentifier,
            TimeStamp = entity.TimeStamp,
            Channel = entity.Number
        };
    }
}
