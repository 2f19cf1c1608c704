/*
 * Contract for removing ORM entities singly, as an array in a given session, or as a typed
 * sequence.
 */
using System.Collections.Generic;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.ClearService
{
    public interface IEntityRemovalService
    {
        void RemoveEntities(Session session, params IEntity[] entities);
        void RemoveEntity(IEntity entity);
        void RemoveEntities<T>(IEnumerable<T> entities) where T : IEntity;
    }
}
