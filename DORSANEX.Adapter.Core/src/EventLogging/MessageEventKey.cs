/*
 * Identifies one machine message by category, type, code, text, driver and device, with record
 * value equality so it can serve as a dictionary key. Both constructors fill the same components,
 * so an event and a stored DTO of one message give equal keys. Timestamps and end dates are left
 * out, so start and end events match.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using DtoMessageEventDto = DORSANEX.Adapter.Dto.MessageEventDto;

namespace DORSANEX.Adapter.Core.EventLogging;

public record MessageEventKey(string Category,
    MachineMessageType Type,
    string Code,
    string Text,
    Guid DriverId,
    DriverDeviceClass DeviceClass,
    int DeviceNumber)
{
    public MessageEventKey(MessageEventInfo sourceMessage) : this(sourceMessage.Category,
        sourceMessage.Type,
        sourceMessage.Code,
        sourceMessage.Text, 
        sourceMessage.DriverIdentifier, 
        sourceMessage.Class,
        sourceMessage.Number)
    {
            
    }
        
    public MessageEventKey(DtoMessageEventDto sourceMessage) : this(sourceMessage.Category,
        sourceMessage.Type,
        sourceMessage.Code,
        sourceMessage.Text,
        sourceMessage.DriverId,
        sourceMessage.Class,
        sourceMessage.Number)
    {
            
    }
}
