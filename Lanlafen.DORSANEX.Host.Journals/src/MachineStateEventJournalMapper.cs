/*
 * Projects a stored machine state event onto any journal model that implements the event contract.
 * The entity's Number is exposed as Channel and its DriverStateIdentifier as EventIdentifier,
 * while the other fields copy across by name.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStateEventJournalMapper<TDto> : MapperBase<MachineStateEvent, TDto> where TDto : class, IMachineStateEventJournalModel, new()
{
    protected override Expression<Func<MachineStateEvent, TDto>> MapExpression =>
        entity => new TDto {
            Id = entity.Id,
            Type = entity.Type,
            Channel = entity.Number,
            DriverIdentifier = entity.DriverIdentifier,
            EventIdentifier = entity.DriverStateIdentifier,
            TimeStamp = entity.TimeStamp
        };
}
