/*
 * Read-only endpoints for tool types: all of them as an array, one by id, and a grid result built
 * from posted options. Each action receives the tool type repository through [FromServices] rather
 * than the constructor.
 */
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolTypeController : ControllerBase
{
    [HttpGet]
    public ToolType[] Get([FromServices] DORSANEX.Core.DO.Repository.IRepositoryBase<ToolType, ToolType> repository)
    {
        return repository.Get().ToArray();
    }

    [HttpGet("{id}")]
    public ToolType Get(long id, [FromServices] DORSANEX.Core.DO.Repository.IRepositoryBase<ToolType, ToolType> repository)
    {
        return repository.Get(id);
    }

    [HttpPost("grid")]
    public GridRequestResult<ToolType> GetGrid([FromBody] GridRequestOptions gridRequestOptions,
        [FromServices] DORSANEX.Core.DO.Repository.IRepositoryBase<ToolType, ToolType> repository)
    {
        return repository.Get().ToGridRequestResult(gridRequestOptions);
    }
}
