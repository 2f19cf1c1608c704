/*
 * Declares comparison of a main program text on a driver channel against supplied program data,
 * with an error owner. The result is a ProgramTextCheckResult.
 */
using System;

using NcSubProgramEvent = DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDownloadProgramRecordService
    {
        ProgramTextCheckResult CompareProgramText(
            Guid driverId,
            int channel,
            string mainProgram,
            NcSubProgramEvent.IProgramDataOwner programData,
            NcSubProgramEvent.IProgramDataErrorOwner errorData);
    }
}
