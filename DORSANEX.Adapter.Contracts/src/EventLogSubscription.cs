/*
 * Holds an entity name and name/value field pairs under a fresh random Token, with null fields
 * becoming an empty array. EventLogSubscriptions is a thread-safe Guid-keyed map of subscriptions.
 */
using System;
using System.Collections.Concurrent;

namespace DORSANEX.Adapter.Contracts
{
    public class EventLogSubscription
    {
        public Guid Token { get; } = Guid.NewGuid();
        
        public string EntityName { get; }
        public (string Name, string Value)[] Fields { get; }
        
        public EventLogSubscription(string entityName, params (string Name, string Value)[] fields)
        {
            EntityName = entityName;
            Fields = fields ?? Array.Empty<(string, string)>();
        }
    }
    
    public class EventLogSubscriptions : ConcurrentDictionary<Guid, EventLogSubscription>
    {
        
    }
}
