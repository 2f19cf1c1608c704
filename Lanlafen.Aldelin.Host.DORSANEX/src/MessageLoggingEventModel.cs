/*
 * Extends a message event with equipment details and the time between its start and end. It can be
 * built either from an existing message model or from a MessageEvent entity.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MessageLoggingEventModel : MessageEventModel
    {
        public TimeSpan TimeDuration { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentInventoryNumber { get; private set; }

        /// <summary>
        /// Goes through the plain base constructor, so TypeText is taken from Type again, and the
        /// source's stored event log id and OldEventLogId are not copied.
        /// </summary>
        public MessageLoggingEventModel(MessageEventModel messageEventModel, string equipmentName, string equipmentInventoryNumber)
            : base(messageEventModel.Id, messageEventModel.DriverIdentifier, messageEventModel.DriverStateIdentifier, messageEventModel.Number, messageEventModel.StartDate, messageEventModel.EndDate, messageEventModel.Type, messageEventModel.Code, messageEventModel.Category, messageEventModel.Text, messageEventModel.Class)
        {
            // An open event with no end leaves TimeDuration at zero; for example, a start of 10:00
            // and an end of 10:45 give 45 minutes.
            if (messageEventModel.EndDate.HasValue)
            {
                TimeDuration = messageEventModel.EndDate.Value - messageEventModel.StartDate;
            }
            EquipmentName = equipmentName;
            EquipmentInventoryNumber = equipmentInventoryNumber;
        }

        public MessageLoggingEventModel(MessageEvent messageEvent, string equipmentName, string equipmentInventoryNumber)
            : base(messageEvent)
        {
            if (messageEvent.EndTimeStamp.HasValue)
            {
                TimeDuration = messageEvent.EndTimeStamp.Value - messageEvent.TimeStamp;
            }
            EquipmentName = equipmentName;
            EquipmentInventoryNumber = equipmentInventoryNumber;
        }
    }
}
