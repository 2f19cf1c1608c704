/*
 * Routes configuration changes through MediatR to ConfigurationExecutionService. Callers use the
 * IMediator extension methods, which build one of three request records and send it. The handler
 * is registered for all three request types; it unpacks the record and awaits the matching service
 * call. Pausing and resuming have no request types of their own: they reuse the remove and add
 * requests with a flag set.
 */
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Services;
using MediatR;

namespace DORSANEX.Kpi.EventHandlers;

/// <summary>
/// One instance serves all three request types, and each Handle overload awaits its service call,
/// so the task from Send completes when the service finishes.
/// </summary>
public class ConfigurationRequestsHandler
    : IRequestHandler<AddConfigurationRequest>, 
      IRequestHandler<RemoveConfigurationRequest>, 
      IRequestHandler<UpdateConfigurationRequest>
{
    private readonly ConfigurationExecutionService configurationExecutionService;

    public ConfigurationRequestsHandler(ConfigurationExecutionService configurationExecutionService)
    {
        this.configurationExecutionService = configurationExecutionService;
    }
    
    public async Task Handle(AddConfigurationRequest request, CancellationToken cancellationToken)
    {
        await configurationExecutionService.AddConfigurationAsync(request.Configuration, request.ResumePaused);
    }

    public async Task Handle(RemoveConfigurationRequest request, CancellationToken cancellationToken)
    {
        await configurationExecutionService.RemoveConfigurationAsync(request.ConfigurationId, request.Pause);
    }

    public async Task Handle(UpdateConfigurationRequest request, CancellationToken cancellationToken)
    {
        await configurationExecutionService.UpdateConfigurationAsync(request.Configuration);
    }
}

/// <summary>
/// ResumePaused is false for a plain add and true when the request comes from ResumeConfiguration.
/// </summary>
public record AddConfigurationRequest(Contracts.Configuration Configuration, bool ResumePaused) : IRequest;
public record UpdateConfigurationRequest(Contracts.Configuration Configuration) : IRequest;
/// <summary>
/// Pause is true when sent by PauseConfiguration and false when sent by RemoveConfiguration; both
/// requests carry only the id.
/// </summary>
public record RemoveConfigurationRequest(long ConfigurationId, bool Pause) : IRequest;

public static class MediatorExtensions
{
    public static Task AddConfiguration(this IMediator mediator, Contracts.Configuration configuration)
    {
        return mediator.Send(new AddConfigurationRequest(configuration, false));
    }
    
    public static Task RemoveConfiguration(this IMediator mediator, long configurationId)
    {
        return mediator.Send(new RemoveConfigurationRequest(configurationId, false));
    }
    
    public static Task UpdateConfiguration(this IMediator mediator, Contracts.Configuration configuration)
    {
        return mediator.Send(new UpdateConfigurationRequest(configuration));
    }
    
    /// <summary>
    /// Sends the same request as RemoveConfiguration but with Pause set, so the service sees the
    /// difference only as a flag.
    /// </summary>
    public static Task PauseConfiguration(this IMediator mediator, long configurationId)
    {
        return mediator.Send(new RemoveConfigurationRequest(configurationId, true));
    }
    
    public static Task ResumeConfiguration(this IMediator mediator, Contracts.Configuration configuration)
    {
        return mediator.Send(new AddConfigurationRequest(configuration, true));
    }
}
