/*
 * Serves tool ID generator records straight from the repository: lookup by key, grid queries and
 * guarded deletion.
 */
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Core.Exceptions;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolIdGeneratorController : ControllerBase
{
    private readonly DORSANEX.Core.DO.Repository.IRepositoryBase<ToolIdGenerator, ToolIdGenerator> repository;

    public ToolIdGeneratorController(DORSANEX.Core.DO.Repository.IRepositoryBase<ToolIdGenerator, ToolIdGenerator> repository)
    {
        this.repository = repository;
    }

    [HttpGet("{key}")]
    public ToolIdGenerator Get(long key)
        => repository.Get(key);

    /// <summary>
    /// The repository's full query is passed to ToGridRequestResult together with the posted
    /// options, and those options shape the returned grid result.
    /// </summary>
    [HttpPost("grid")]
    public GridRequestResult<ToolIdGenerator> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        => repository.Get().ToGridRequestResult(gridRequestOptions);

    [HttpPost("{key}/delete")]
    public void Delete(long key)
    {
        // Deletion is refused for system generators and for the default one. The system check runs
        // first, so a generator that is both gets the system message. The repository delete is
        // reached only when neither flag is set.
        var g = repository.Get(key);
        if (g.IsSystem)
        {
            throw new ToolIdGeneratorException(
                $"Запрещено удалять системные генераторы");
        }
        if (g.IsDefault)
        {
            throw new ToolIdGeneratorException(
                $"Запрещено удалять генератор по умолчанию. При необходимости предварительно назначьте другой генератор генератором по умолчанию");
        }
        repository.Delete(key);
    }
}
