/*
 * Runs an export in the background. A request is turned into a TResult object by a builder run
 * through the in-scope executor, serialized to XML, checked by the derived Validate and handed to
 * the export sender. Each request gets its own thread-pool task, so callers never wait and never
 * see failures; any exception from building, serializing, validating or sending is only logged.
 */
#nullable enable
using System.Threading.Tasks;

namespace DORSANEX.Core.ImportExport;

using System;
using DependencyInjection;
using Localization;
using Microsoft.Extensions.Logging;

public abstract class CommonExportService<TRequest, TResult> : IExportService<TRequest, TResult>
    where TRequest : class
    where TResult : class, new()
{
    protected readonly ILocalizationService localizer;

    public CommonExportService(
        IXmlSerializer<TResult> xmlSerializer,
        IExportSender<TResult> sender,
        IInScopeExecutor<IExportBuilder<TRequest, TResult>> xmlBuilder,
        IntegrationSettings integrationSettings,
        ILogger logger,
        ILocalizationService localizer)
    {
        this.localizer = localizer;
        XmlSerializer = xmlSerializer;
        Sender = sender;
        XmlBuilder = xmlBuilder;
        IntegrationSettings = integrationSettings;
        Logger = logger;
    }

    protected IntegrationSettings IntegrationSettings { get; }
    protected ILogger Logger { get; }
    protected IXmlSerializer<TResult> XmlSerializer { get; }
    protected IExportSender<TResult> Sender { get; }
    protected IInScopeExecutor<IExportBuilder<TRequest, TResult>> XmlBuilder { get; }
    /// <summary>
    /// Must throw to reject the XML; returning normally lets it go on to the sender.
    /// </summary>
    protected abstract void Validate(string xml);

    public void AddRequest(TRequest? request)
    {
        // The task is neither awaited nor kept, so request order and completion are not tracked.
        Task.Run(() => InvokeRequest(request));
    }

    private void InvokeRequest(TRequest? request)
    {
        try
        {
            InnerInvokeRequest(request);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, $"Cannot export {request}");
        }
    }

    private void InnerInvokeRequest(TRequest? request)
    {
        var xml = BuildXml(request);

        var serialized = XmlSerializer.Serialize(xml);
        Validate(serialized);

        Sender.Send(serialized);
    }

    private TResult BuildXml(TRequest? request)
    {
        return XmlBuilder.ExecuteRead(x => x.Build(request));
    }
}
