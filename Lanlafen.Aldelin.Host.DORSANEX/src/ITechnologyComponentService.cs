/*
 * Reads technology components by id, as a full query or per operation, projected to a type chosen
 * by the caller, and creates, updates or removes them from an edit model.
 */
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ITechnologyComponentService
    {
        T Get<T>(long id);
        IQueryable<T> Get<T>();
        IQueryable<T> GetByOperation<T>(long technologyOperationId);

        T Create<T>(TechnologyComponentEditModel model) ;
        T Update<T>(TechnologyComponentEditModel model);
        void Remove(long id);

    }
}
