/*
 * Pairs a downloaded-program owner with the download response it should store. The constructor
 * throws ArgumentNullException for a null argument, so neither property is ever null.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

public class DownloadedProgramToStore
{
    public MessageHandlers.NcSubProgramEvent.IDownloadedProgramOwner Target { get; }
    public DownloadProgramResponse Response { get; }
    public DownloadedProgramToStore(MessageHandlers.NcSubProgramEvent.IDownloadedProgramOwner target,
        DownloadProgramResponse response)
    {
        Target = target ?? throw new ArgumentNullException(nameof(target));
        Response = response ?? throw new ArgumentNullException(nameof(response));
    }
}
