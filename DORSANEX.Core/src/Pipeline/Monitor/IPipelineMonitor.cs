/*
 * Receives per-block message events (accepted, processed, terminated, exception or warning), plus
 * block group registration and a setup-complete signal.
 */
using System;

namespace DORSANEX.Core.Pipeline.Monitor;

public interface IPipelineMonitor
{
    void MessageTerminated(BlockInfo blockInfo);
    void MessageAccepted(BlockInfo blockInfo);
    void MessageProcessed(BlockInfo blockInfo);
    void MessageRaisedException(BlockInfo blockInfo, Exception exception);
    void MessageRaisedWarning(BlockInfo blockInfo, Exception exception);
    void CompleteSetup();
    void RegisterBlockGroup(string groupName);
}
