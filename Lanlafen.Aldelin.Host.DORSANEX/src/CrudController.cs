/*
 * Generic base controller that exposes list, read, create, update and delete routes for one DTO
 * type, and forwards each to the injected ICrudService. Subclasses only pick the DTO and the
 * service. Create and Update read the item back after writing, so callers get the stored form
 * instead of their posted body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public abstract class CrudController<TDto>(ICrudService<TDto> crudService) : Controller
    where TDto : StorageDtoBase
{
    [HttpGet]
    public TDto[] Get()
    {
        return crudService.Get()
            .ToArray();
    }

    [HttpGet("{id}")]
    public virtual TDto Read([FromRoute] long id)
    {
        // Ids of zero or below are rejected before the service is called.
        if (id <= 0) {
            throw new ArgumentException(nameof(id));
        }

        return crudService.Get(id);
    }

    [HttpPost]
    public virtual TDto Create([FromBody] TDto dto)
    {
        if (dto == null) {
            throw new ArgumentException(nameof(dto));
        }

        // Add returns the new id, which is then used to fetch the stored DTO.
        var id = crudService.Add(dto);
        return crudService.Get(id);
    }

    [HttpPut]
    public virtual TDto Update([FromBody] TDto dto)
    {
        if (dto == null) {
            throw new ArgumentException(nameof(dto));
        }

        // Edit returns nothing, so the DTO is reread by its own Id.
        crudService.Edit(dto);
        return crudService.Get(dto.Id);
    }

    [HttpDelete("{id}")]
    public virtual void Delete([FromRoute] long id)
    {
        if (id <= 0) {
            throw new ArgumentException(nameof(id));
        }

        crudService.Remove(id);
    }
}
