/*
 * Projects a ServerStatusRecord entity into a TDto journal model through an expression tree,
 * copying its id, type and date range and flattening the related Server into its id and name.
 */
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ServerStatusRecordJournalMapper<TDto> : MapperBase<ServerStatusRecord, TDto>
    where TDto : class, IServerStatusRecordJournalModel, new()
{
    protected override System.Linq.Expressions.Expression<Func<ServerStatusRecord, TDto>> MapExpression
    {
        get
        {
            return entity => new TDto()
            {
                Id = entity.Id,
                Type = entity.Type,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                ServerId = entity.Server.Id,
                ServerName = entity.Server.Name,
            };
        }
    }
}
