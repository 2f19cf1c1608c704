/*
 * Gives read-only HTTP access to message delivery DTOs for holders of EditSettings: all of them as
 * an array, one by key, or a grid page from the repository query. The grid can be narrowed to one
 * message's deliveries.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Messenger.Domain;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
[Demand(MessengerPermissions.EditSettings)]
public class MessageDeliveryController : ControllerBase
{
    private readonly DORSANEX.Core.DO.Repository.IReadRepository<Dto.MessageDelivery> repository;
    
    [HttpGet]
    public Dto.MessageDelivery[] Get()
    {
        return repository.Get().ToArray();
    }
    
    [HttpGet("Get/{key}")]
    public Dto.MessageDelivery Get(long key)
    {
        return repository.Get(key);
    }
    
    [HttpPost("Grid")]
    public GridRequestResult<Dto.MessageDelivery> Grid(long? messageId, [FromBody]GridRequestOptions gridRequestOptions)
    {
        // With no messageId the grid covers every delivery; with one, only deliveries whose
        // MessageId matches are paged.
        var query = messageId != null ? repository.Get().Where(x => x.MessageId == messageId) : repository.Get();
        return query.ToGridRequestResult(gridRequestOptions);
    }

    public MessageDeliveryController(IReadRepository<Dto.MessageDelivery> repository)
    {
        this.repository = repository;
    }
}
