/*
 * Projects a stored machine state record onto any journal model that implements the record
 * contract. StartDate and EndDate are kept as stored, Number becomes Channel, and
 * DriverStateIdentifier becomes EventIdentifier.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStateRecordJournalMapper<TDto> : MapperBase<MachineStateRecord, TDto> where TDto : class, IMachineStateRecordJournalModel, new()
{
    protected override Expression<Func<MachineStateRecord, TDto>> MapExpression =>
      entity => new TDto {
          Id = entity.Id,
          DriverIdentifier = entity.DriverIdentifier,
          EventIdentifier = entity.DriverStateIdentifier,
          Type = entity.Type,
          StartDate = entity.StartDate,
          EndDate = entity.EndDate,
          Channel = entity.Number
      };
}
