/*
 * All three removal paths end in Session.Remove. RemoveEntity uses the entity's own session. The
 * generic overload uses Session.Current, so it needs an active session, and it copies the sequence
 * into an array first.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.ClearService
{
    /// <summary>
    /// Removes entities through their Lanlafen sessions.
    /// </summary>
    public class EntityRemovalService : IEntityRemovalService
    {
        public void RemoveEntities(Session session, params IEntity[] entities)
        {
            session.Remove(entities);
        }

        public void RemoveEntity(IEntity entity)
        {
            RemoveEntities(entity.Session, entity);
        }

        public void RemoveEntities<T>(IEnumerable<T> entities) where T : IEntity
        {
            RemoveEntities(Session.Current, entities.Cast<IEntity>().ToArray());
        }
    }
}
