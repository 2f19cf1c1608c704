/*
 * Receives a callback when a pipeline entry accepts or finishes a message.
 */
namespace DORSANEX.Core.Pipeline.Monitor;

public interface IPipelineEntryMonitor
{
    void MessageAccepted();
    void MessageProcessed();
}
