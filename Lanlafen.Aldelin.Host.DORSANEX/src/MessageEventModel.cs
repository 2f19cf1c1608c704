/*
 * Models a machine message (type, code, category, text and device class) for the event log, built
 * either from a MessageEvent entity or from explicit values. The entity constructor and the
 * explicit constructors all pass through the first constructor, which derives TypeText from the
 * type. The fullest constructor then lays a stored event log id, a custom type text and the old id
 * over those values. Clone goes through the fullest constructor, so these stored values survive
 * copying.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MessageEventModel : EventLogBaseAbstractModel, ICloneable
    {
        public MessageEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, MachineMessageType type, string code, string category, string text,
            DriverDeviceClass deviceClass)
            : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
        {
            Type = type;
            TypeText = type.GetName();
            Code = code;
            Category = category;
            Text = text;
            Class = deviceClass;
        }

        public MessageEventModel(MessageEvent messageEvent)
            : this(messageEvent.Id, messageEvent.DriverIdentifier, messageEvent.DriverStateIdentifier, messageEvent.Number, messageEvent.TimeStamp, messageEvent.EndTimeStamp, messageEvent.Type, messageEvent.Code, messageEvent.Category, messageEvent.Text, messageEvent.Class)
        {
        }

        public MessageEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate,
            string eventLogId, MachineMessageType type, string typeText, string code, string category, string text, string oldEventLogId, DriverDeviceClass deviceClass)
            : this(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate, type, code, category, text, deviceClass)
        {
            this.eventLogId = eventLogId;
            // A null or empty typeText keeps the name derived from Type; any other value replaces
            // it.
            TypeText = string.IsNullOrEmpty(typeText) ? type.GetName() : typeText;
            OldEventLogId = oldEventLogId;
        }

        public MachineMessageType Type { get; private set; }
        public string TypeText { get; private set; }
        public string Code { get; private set; }
        public string Category { get; private set; }
        public string Text { get; private set; }
        public DriverDeviceClass Class { get; }

        private string eventLogId;

        public override string EventLogId
        {
            // With no stored id, the id is Type's enum name followed directly by Code with no
            // separator, so a null Code adds nothing.
            get => string.IsNullOrEmpty(eventLogId)
                ? $"MessageEvent{Type}{Code}"
                : eventLogId;
            internal set => eventLogId = value;
        }

        public string OldEventLogId { get; set; }

        public object Clone()
        {
            // Passes the raw field rather than EventLogId, so a copy with no stored id keeps
            // deriving its id from Type and Code.
            return new MessageEventModel(Id, DriverIdentifier, DriverStateIdentifier, Number, StartDate, EndDate, eventLogId, Type, TypeText, Code, Category, Text, OldEventLogId, Class);
        }
    }
}
