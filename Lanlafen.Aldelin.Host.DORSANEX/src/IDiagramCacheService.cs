/*
 * Declares cached event lists for diagrams, keyed by ContextKey for machine mode, state and
 * processing program events and by Guid for message events. It also declares its own Dispose
 * method.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDiagramCacheService
    {
        void Dispose();

        List<MachineModeRecordModel> GetMachineModeEvents(ContextKey key);

        List<MachineStateEventModel> GetMachineStateEvents(ContextKey key);

        List<MessageEventModel> GetMessageEvents(Guid key);

        List<ProcessingProgramRecordModel> GetProcessingProgramEvents(ContextKey key);
    }
}
