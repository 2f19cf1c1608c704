/*
 * Holds an equipment's id and name together with the list of message events logged for it.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentErrorLoggingInfo
{
    public long Id { get; set; }
        
    public string Name { get; set; }
        
    public IList<MessageEventModel> LoggingEvents { get; private set; }

    public EquipmentErrorLoggingInfo()
    {
        LoggingEvents = new List<MessageEventModel>();
    }
}
