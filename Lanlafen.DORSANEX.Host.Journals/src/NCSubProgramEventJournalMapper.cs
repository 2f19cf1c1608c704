/*
 * Supplies the projection from an NCSubProgramEvent to any journal model type as an expression
 * tree a query provider can read. Number becomes Channel and DriverStateIdentifier becomes
 * EventIdentifier; no main program or status is copied.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class NCSubProgramEventJournalMapper<TDto> : MapperBase<NCSubProgramEvent, TDto>
  where TDto : class, INCSubProgramEventJournalModel, new()
{
  protected override Expression<Func<NCSubProgramEvent, TDto>> MapExpression
  {
    get
    {
      return entity => new TDto {
        Id = entity.Id,
        DriverIdentifier = entity.DriverIdentifier,
        EventIdentifier = entity.DriverStateIdentifier,
        SubProgram = entity.SubProgram,
        TimeStamp = entity.TimeStamp,
        Channel = entity.Number
      };
    }
  }
}
