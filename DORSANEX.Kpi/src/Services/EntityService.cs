using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;

namespace DORSANEX.Kpi.Services;

/// <summary>
/// The entity service behind the OData controllers: reads and writes a DTO through the repository
/// AddKpiDomain registers for it, which also sends the entity notifications.
/// </summary>
public class EntityService<TDto>(IRepositoryBase<TDto, TDto> repository) : IEntityService<TDto>
    where TDto : IIdContainer
{
    public TDto Add(TDto dto) => repository.Add(dto);

    public void Delete(long id) => repository.Delete(id);

    public IQueryable<TDto> Get() => repository.Get();

    public TDto Get(long id) => repository.Get(id);

    public TDto Update(TDto dto) => repository.Update(dto);
}
