/*
 * View model for a state provider, holding its name, driver state identifier, provider kind,
 * script text and named snapshot data items.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StateProviderViewModel
    {
        public string Name { get; set; }
        public Guid DriverStateIdentifier { get; set; }
        public string ProviderType { get; set; }
        public StateProviderType Type { get; set; }
        public string ScriptText { get; set; }
        public IEnumerable<NameSnapshotItemPairInfoViewModel> DataItems { get; set; }
    }
}
