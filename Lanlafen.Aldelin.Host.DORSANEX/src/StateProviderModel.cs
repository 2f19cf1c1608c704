/*
 * Links a server, driver and driver state with a simple or a script state provider description.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StateProviderModel
    {
        public string ServerName { get; set; }
        public Guid DriverIdentifier { get; set; }
        public Guid DriverStateIdentifier { get; set; }
        public SimpleStateProviderInfo SimpleStateProviderInfo { get; set; }
        public ScriptStateProviderInfo ScriptStateProviderInfo { get; set; }
    }
}
