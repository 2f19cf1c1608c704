/*
 * Contract for create, read, update and delete over id-carrying DTOs, with single records
 * addressed by long id.
 */
using System.Linq;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Services
{
    public interface IEntityService<TDto> where TDto : IIdContainer
    {
        TDto Add(TDto dto);
        void Delete(long id);
        IQueryable<TDto> Get();
        TDto Get(long id);
        TDto Update(TDto dto);
    }
}
