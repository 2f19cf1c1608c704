/*
 * Persistent record of a messenger instance. It holds an instance identifier, an instance secret
 * and a display name, and is keyed by a separate numeric Id that is distinct from InstanceId.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain
{
    [HierarchyRoot]
    public class MessengerInstance : Entity, IIdContainer
    {
        [Field]
        [Key]
        public long Id { get; private set; }

        [Field]
        public String? InstanceId { get; set; } // Идентификатор выдается сервером

        [Field]
        public String? InstanceSecret { get; set; }

        [Field]
        public String? Name { get; set; } // Наименование объекта задается клиентом

        public MessengerInstance(Session session) : base(session)
        {
    
        }
    }
}
