/*
 * Declares generic create, read, update and delete over T, addressed by long ids.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ICrudService<T>
    {
        IQueryable<T> Get();

        T Get(long id);

        void Remove(long id);

        long Add(T dto);

        void Edit(T dto);
    }
}
