/*
 * Gives read-only HTTP access to message DTOs for holders of EditSettings: the whole set as an
 * array, one message by key, or a grid page built from the repository query by the posted grid
 * options. Every endpoint goes through the injected read repository.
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
public class MessageController : ControllerBase
{
    private readonly IReadRepository<Dto.Message> repository;
    
    [HttpGet]
    public Dto.Message[] Get()
    {
        return repository.Get().ToArray();
    }
    
    [HttpGet("Get/{key}")]
    public Dto.Message Get(long key)
    {
        return repository.Get(key);
    }
    
    [HttpPost("Grid")]
    public GridRequestResult<Dto.Message> Grid([FromBody]GridRequestOptions gridRequestOptions)
    {
        return repository.Get().ToGridRequestResult(gridRequestOptions);
    }

    public MessageController(IReadRepository<Dto.Message> repository)
    {
        this.repository = repository;
    }
}
