/*
 * Wraps a driver message event (type, code, category, text, device class) as an event-log model.
 * Both the MessageEvent constructor and the full constructor chain into the first constructor,
 * which sets the shared base fields and derives TypeText from the type. EventLogId returns an
 * explicitly stored key if there is one and otherwise builds a key from Type and Code.
 * MessageLoggingEventModel extends this with equipment name, inventory number and event duration.
 */
using System;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MessageEventModel : EventLogBaseAbstractModel, ICloneable
{
	public override string StateName => "Message";

    /// <summary>
    /// TypeText always starts out as the type's GetName result, and Class takes the passed device
    /// class.
    /// </summary>
    public MessageEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate,
        DateTimeOffset? endDate, MachineMessageType type, string code, string category, string text, DriverDeviceClass deviceClass) : base(id,
        driverIdentifier, driverStateIdentifier, number, startDate, endDate)
    {
        Type = type;
        TypeText = type.GetName();
        Code = code;
        Category = category;
        Text = text;
        Class = deviceClass;
    }

    /// <summary>
    /// The event's TimeStamp becomes StartDate and EndTimeStamp becomes EndDate, so an event that
    /// is still open gives a null EndDate.
    /// </summary>
    public MessageEventModel(MessageEvent messageEvent) : this(messageEvent.Id, messageEvent.DriverIdentifier, messageEvent.DriverStateIdentifier, messageEvent.Number, messageEvent.TimeStamp, messageEvent.EndTimeStamp,
        messageEvent.Type, messageEvent.Code, messageEvent.Category, messageEvent.Text, messageEvent.Class)
    {
    }

    public MessageEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, string eventLogId, MachineMessageType type,
        string typeText, string code, string category, string text, string oldEventLogId, DriverDeviceClass deviceClass)
        : this(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate,  type, code, category, text, deviceClass)
    {
        this.eventLogId = eventLogId;
        // The chained constructor has already set TypeText from the type, so a non-empty typeText
        // replaces it here and null or empty keeps the derived name.
        TypeText = string.IsNullOrEmpty(typeText) ? type.GetName() : typeText;
        OldEventLogId = oldEventLogId;
    }

    public override string EventLogId
    {
        get
        {
            if (!string.IsNullOrEmpty(eventLogId))
                return eventLogId;
            // Without a stored key, a message with Code "E12" gets "MessageEvent" followed by the
            // Type value's string form and then "E12", so equal type and code give equal keys.
            return $"MessageEvent{Type}{Code}";
        }
        internal set => eventLogId = value;
    }

    public override int Order => 2;

    /// <summary>
    /// Clone passes the eventLogId field rather than the property, so a clone of a model without a
    /// stored key keeps computing its fallback instead of fixing it as an explicit key.
    /// </summary>
    public object Clone()
    {
        return new MessageEventModel(Id, DriverIdentifier, DriverStateIdentifier, Number, StartDate, EndDate,
            eventLogId, Type, TypeText, Code, Category, Text, OldEventLogId, Class);
    }
}

/// <summary>
/// Copies only the core message fields from the given model, so its stored EventLogId,
/// OldEventLogId and custom TypeText are not carried over.
/// </summary>
public class MessageLoggingEventModel : MessageEventModel
{
    public MessageLoggingEventModel(MessageEventModel messageEventModel, string equipmentName, string equipmentInventoryNumber)
        : base(messageEventModel.Id, messageEventModel.DriverIdentifier, messageEventModel.DriverStateIdentifier,
            messageEventModel.Number, messageEventModel.StartDate, messageEventModel.EndDate,
            messageEventModel.Type, messageEventModel.Code, messageEventModel.Category, messageEventModel.Text, messageEventModel.Class)
    {
        // TimeDuration is set only for closed events; with start 10:00 and end 10:15 it is 15
        // minutes, and an open event leaves it unassigned.
        if (messageEventModel.EndDate.HasValue)
        {
            TimeDuration = messageEventModel.EndDate.Value - messageEventModel.StartDate;
        }
        EquipmentName = equipmentName;
        EquipmentInventoryNumber = equipmentInventoryNumber;
    }

    public MessageLoggingEventModel(MessageEvent messageEvent, string equipmentName,
        string equipmentInventoryNumber) : base(messageEvent)
    {
        // Same duration rule as the other constructor, using the raw event's TimeStamp and
        // EndTimeStamp.
        if (messageEvent.EndTimeStamp.HasValue)
        {
            TimeDuration = messageEvent.EndTimeStamp.Value - messageEvent.TimeStamp;
        }
        EquipmentName = equipmentName;
        EquipmentInventoryNumber = equipmentInventoryNumber;
    }

}
