/*
 * Base for services that can be started and stopped. Start and Stop run the subclass hooks
 * InnerStart and InnerStop once per change of State and log each change.
 */
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core;
public class RuntimeBase : IRuntimeService
{
    /// <summary>
    /// Logs the service's start and stop; null for services built without a logger.
    /// </summary>
    private readonly ILogger logger;

    public RuntimeBase()
    {
    }

    protected RuntimeBase(ILogger logger)
    {
        this.logger = logger;
    }

    public RuntimeState State { get; protected set; }
    protected virtual void InnerStart()
    {

    }
    protected virtual void InnerStop()
    {

    }
    public void Start()
    {
        if (State == RuntimeState.Started)
            return;
        InnerStart();
        // State is set only after InnerStart returns, so a throwing InnerStart leaves the service
        // not started and Start can be called again.
        State = RuntimeState.Started;
        logger?.LogInformation("{RuntimeService} started", GetType().Name);
    }
    public void Stop()
    {
        if (State != RuntimeState.Started)
            return;
        InnerStop();
        State = RuntimeState.None;
        logger?.LogInformation("{RuntimeService} stopped", GetType().Name);
    }
}
