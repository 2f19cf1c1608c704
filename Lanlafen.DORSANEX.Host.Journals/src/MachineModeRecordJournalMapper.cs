/*
 * Defines the projection from a stored machine mode record to any journal model that implements
 * the record contract. Fields copy across one to one, except that the entity's Number becomes
 * Channel.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineModeRecordJournalMapper<TDto> : MapperBase<MachineModeRecord, TDto> where TDto : class, IMachineModeRecordJournalModel, new()
{
    protected override Expression<Func<MachineModeRecord, TDto>> MapExpression =>
      entity => new TDto {
          Id = entity.Id,
          Mode = entity.Mode,
          DriverIdentifier = entity.DriverIdentifier,
          DriverStateIdentifier = entity.DriverStateIdentifier,
          StartDate = entity.StartDate,
          EndDate = entity.EndDate,
          Channel = entity.Number
      };
}
