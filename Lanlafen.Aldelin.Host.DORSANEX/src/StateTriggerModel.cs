/*
 * Links a server, driver and driver state with a trigger description.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StateTriggerModel
    {
        /// <summary>
        /// Sets only the trigger info. The server name and both identifiers are left for the caller
        /// to set.
        /// </summary>
        public StateTriggerModel(StateTriggerInfo stateTriggerInfo)
        {
            StateTriggerInfo = stateTriggerInfo;
        }
        public string ServerName { get; set; }
        public Guid DriverIdentifier { get; set; }
        public Guid DriverStateIdentifier { get; set; }
        public StateTriggerInfo StateTriggerInfo { get; set; }
    }
}
