/*
 * Compares MessageEventInfo like the generic comparator, but always leaves MessageIdentifier out,
 * even when that name is requested explicitly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Contracts.Compare
{
    public class MessageEventInfoComparator : EventInfoComparator<MessageEventInfo>
    {
        protected override IEnumerable<PropertyInfo> GetAllProperties()
        {
            return base.GetAllProperties().Where(x => x.Name != nameof(MessageEventInfo.MessageIdentifier));
        }
    }
}
