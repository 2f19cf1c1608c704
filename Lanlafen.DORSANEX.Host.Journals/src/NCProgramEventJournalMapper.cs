/*
 * Supplies the projection from an NCProgramEvent to any journal model type as an expression tree,
 * which a query provider can read, rather than as a compiled delegate. Number is exposed as
 * Channel, and DriverStateIdentifier as EventIdentifier.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class NCProgramEventJournalMapper<TDto> : MapperBase<NCProgramEvent, TDto> where TDto : class, INCProgramEventJournalModel, new()
{
  protected override Expression<Func<NCProgramEvent, TDto>> MapExpression
  {
    get
    {
      return entity => new TDto {
        Id = entity.Id,
        Channel = entity.Number,
        MainProgram = entity.MainProgram,
        Status = entity.Status,
        DriverIdentifier = entity.DriverIdentifier,
        EventIdentifier = entity.DriverStateIdentifier,
        TimeStamp = entity.TimeStamp
      };
    }
  }
}
