/*
 * Registers the messenger service's components in the dependency container: mappers, the message
 * queue, Telegram and Yandex listeners and bot clients as singletons, background workers as hosted
 * services, and transports, savers and dispatchers as transients. Three interfaces are bound
 * through factories that pick one of two implementations from the RunDORSANEXMessenger options
 * when resolved. Named HTTP clients are set up for the Telegram bot, the host API and the upstream
 * API. Each is authorized by a delegating handler and wrapped in retry policies that reset the
 * handler or rebind Telegram ids before a single resend.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.All.ServiceDefaults;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Core.Options;
using DORSANEX.Messenger.Api.BackgroundServices;
using DORSANEX.Messenger.Common;
using DORSANEX.Messenger.Common.Email;
using DORSANEX.Messenger.Common.Options;
using DORSANEX.Messenger.Common.TelegramWorker;
using DORSANEX.Messenger.Core;
using DORSANEX.Messenger.Core.ApiClients;
using DORSANEX.Messenger.Core.Infrastructure;
using DORSANEX.Messenger.Core.Options;
using DORSANEX.Messenger.Core.Queue;
using DORSANEX.Messenger.Core.Security;
using DORSANEX.Messenger.Core.Services;
using DORSANEX.Messenger.Core.Storage;
using DORSANEX.Messenger.Core.TelegramWorker;
using DORSANEX.Messenger.Core.YandexWorker;
using DORSANEX.Messenger.Data;
using DORSANEX.Messenger.Domain;
using DORSANEX.Messenger.Services;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Extensions;
using Polly;
using Polly.Retry;
using Telegram.Bot;

namespace DORSANEX.Messenger.Api;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddMessenger(this IServiceCollection services)
    {
        services.AddSingleton<MessageAttachmentMapper>();
        services.AddSingleton<MessageAttachmentGridMapper>();
        services.AddSingleton<MessageDeliveryMapper>();
        services.AddSingleton<MessageMapper>();
        services.AddSingleton<MessengerInstanceMapper>();
        services.AddSingleton<WebNotificationMapper>();

        services.AddMessengerDomain();

        // As singletons, one queue and one listener of each kind exist for the process, and
        // everything that resolves them gets the same instance.
        services.AddSingleton<IMessageQueue, MessageQueue>();
        services.AddSingleton<TelegramListener>();
        services.AddSingleton<UpstreamRequestCookieProvider>();
        services.AddSingleton<ITelegramBotClient, TelegramBotClient>();
        services.AddSingleton<YandexBotClientFactory>();
        services.AddSingleton<YandexListener>();
        services.AddSingleton<IncomingMessageProcessor>();
        services.AddSingleton<ITelegramHttpClientFactory, TelegramHttpClientFactory>();
        services.AddSingleton<ITelegramBaseUrlResolver, TelegramBaseUrlResolverForwarder>();
        services.AddSingleton<DefaultTelegramBaseUrlResolver>();
        services.AddSingleton<ITelegramBotTokenProvider, TelegramBotTokenProvider>();

        // Hosted services start with the host in registration order and stop in reverse order.
        services.AddHostedService<TelegramListenerWorker>();
        services.AddHostedService<YandexListenerWorker>();
        services.AddHostedService<MessageSendWorker>();
        services.AddHostedService<StartupQueuedMessagesSender>();
        services.AddHostedService<TelegramBindWorker>();

        services.AddTransient<UserIdHttpContextProvider>();
        services.AddTransient<WebNotificationTransport>();
        services.AddTransient<IWebNotificationService, WebNotificationService>();
        services.AddTransient<ReplyMarkupBuilder>();
        services.AddTransient<MessageTransmitterFactory>();
        services.AddTransient<ForwardMessageTransmitter>();
        services.AddTransient<TransportMessageTransmitter>();
        services.AddTransient<IMessageDispatcher, QueueMessageDispatcher>();
        services.AddTransient<MessageSaver>();
        services.AddTransient<SendResultSaver>();
        services.AddTransient<StoredMessageProvider>();
        services.AddTransient<StartupQueuedMessageProcessor>();
        services.AddTransient<TelegramBinderFactory>();
        services.AddTransient<SmsTransport>();
        services.AddTransient<SmsSenderFactory>();
        services.AddTransient<TelegramTransport>();
        services.AddTransient<YandexTransport>();
        services.AddTransient<EmailTransport>();
        services.AddTransient<EmailSender>();
        services.AddTransient<ITransportProviderFactory, TransportProviderFactory>();
        services.AddTransient<TelegramIdToDORSANEXInstanceBinder>();
        services.AddTransient<TelegramIdToDORSANEXInstanceBinderVoid>();
        // The binder is chosen from the options each time it is resolved, so a disabled
        // RunDORSANEXMessenger gets the binder that binds nothing.
        services.AddTransient<ITelegramIdToDORSANEXInstanceBinder>(provider =>
        {
            if (!provider.GetRequiredService<IOptions<RunDORSANEXMessengerOptions>>().Value.UseRunDORSANEXMessenger)
                return provider.GetRequiredService<TelegramIdToDORSANEXInstanceBinderVoid>();
            return provider.GetRequiredService<TelegramIdToDORSANEXInstanceBinder>();
        });
        
        services.AddTransient<MessengerInstanceRegistrationServiceForwarder>();
        services.AddTransient<MessengerInstanceRegistrationServiceIndependent>();
        // The binder above reads IOptions, whose Value is built once and cached. This choice
        // instead reads the scoped IOptionsSnapshot through the in-scope executor on each
        // resolution, so later resolutions can see a changed UseRunDORSANEXMessenger flag; true
        // picks the forwarder.
        services.AddTransient<IMessengerInstanceRegistrationService>(provider =>
        {
            var isUsingForwarder = provider.GetRequiredService<IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>>>()
                .ExecuteRead(snapshot => snapshot.Value.UseRunDORSANEXMessenger);
            if (!isUsingForwarder)
                return provider.GetRequiredService<MessengerInstanceRegistrationServiceIndependent>();
            return provider.GetRequiredService<MessengerInstanceRegistrationServiceForwarder>();
        });
        
        services.AddTransient<TelegramBotUrlProviderForwarder>();
        services.AddTransient<TelegramBotUrlProvider>();
        // Same per-resolution choice as above: a set flag yields the forwarding URL provider, an
        // unset flag yields TelegramBotUrlProvider.
        services.AddTransient<ITelegramBotUrlProvider>(provider =>
        {
            var isUsingForwarder = provider.GetRequiredService<IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>>>()
                .ExecuteRead(snapshot => snapshot.Value.UseRunDORSANEXMessenger);
            if (!isUsingForwarder)
                return provider.GetRequiredService<TelegramBotUrlProvider>();
            return provider.GetRequiredService<TelegramBotUrlProviderForwarder>();
        });
        
        // The independent Telegram client has no retry policies and no authorization handler.
        services.AddHttpClient(TelegramBotHttpClientNames.Independent);
        // Policies added first wrap those added later, so a request passes the Unauthorized retry,
        // then the BadRequest retry, then UpstreamAuthorizationHandler. Each policy resends once,
        // and the outer retry re-runs the inner policy, so one call can be sent up to four times,
        // e.g. 400, rebind, 401, reset and wait, 400, rebind, final response.
        services.AddHttpClient(TelegramBotHttpClientNames.RunDORSANEXMessengerClient)
            .AddPolicyHandler((container, request) =>
            {
                return Policy.HandleResult<HttpResponseMessage>(response => response.StatusCode == HttpStatusCode.Unauthorized)
                    .RetryAsync(retryCount: 1,
                        onRetryAsync: async (response, retryCount, context) =>
                        {
                            // Resets an UpstreamAuthorizationHandler taken from the container,
                            // then waits five seconds, with no cancellation token, before the
                            // resend.
                            await container.GetRequiredService<UpstreamAuthorizationHandler>().ResetAsync();
                            await Task.Delay(5000);
                        });
            })
            .AddPolicyHandler((container, request) =>
            {
                return Policy.HandleResult<HttpResponseMessage>(response => response.StatusCode == HttpStatusCode.BadRequest)
                    .RetryAsync(retryCount: 1,
                        onRetryAsync: async (response, retryCount, context) =>
                        {
                            // On a 400 every Telegram id is rebound before the resend, using
                            // whichever binder the factory above picks; CancellationToken.None
                            // means the rebind ignores the request's cancellation.
                            await container.GetRequiredService<ITelegramIdToDORSANEXInstanceBinder>().BindAllAsync(CancellationToken.None);
                        });
            })
            .AddHttpMessageHandler<UpstreamAuthorizationHandler>();
        
        // The host API's base address comes from IHostApiUrlResolver each time the named client is
        // created; a 401 resets the HostAuthorizationHandler and resends once.
        services.AddApiWithRetryPolicy<HostApi, HostAuthorizationHandler>(
            configureClient: (container, client) =>
            {
                client.BaseAddress = new Uri(container.GetRequiredService<IHostApiUrlResolver>().Resolve());
            },
            onRetry: hostAuthHandler => hostAuthHandler.ResetAsync());
        
        services.AddApiWithRetryPolicy<UpstreamApi, UpstreamAuthorizationHandler>(
            configureClient: (container, client) =>
            {
                // The base address is RunDORSANEXMessengerUrl with every trailing slash removed,
                // read from a fresh snapshot when the client is created. A null URL throws in
                // TrimEnd, and a malformed one throws in the Uri constructor.
                client.BaseAddress = new Uri(container.GetRequiredService<IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>>>()
                    .ExecuteRead(snapshot => snapshot.Value).RunDORSANEXMessengerUrl.TrimEnd('/'));
            },
            onRetry: upstreamAuthHandler => upstreamAuthHandler.ResetAsync());
        
        return services;
    }

    /// <summary>
    /// Overload for an API class that is its own implementation: TApi is registered as itself and
    /// its client is named after it.
    /// </summary>
    public static IHttpClientBuilder AddApiWithRetryPolicy<TApi, TAuthorizationHandler>(
        this IServiceCollection services,
        Action<IServiceProvider, HttpClient> configureClient,
        Func<TAuthorizationHandler, Task> onRetry = null)
        where TApi: class
        where TAuthorizationHandler : DelegatingHandler
    {
        return services.AddApiWithRetryPolicy<TApi, TApi, TAuthorizationHandler>(configureClient, onRetry);
    }

    public static IHttpClientBuilder AddApiWithRetryPolicy<TApi, TApiImplementation, TAuthorizationHandler>(
        this IServiceCollection services,
        Action<IServiceProvider, HttpClient> configureClient,
        Func<TAuthorizationHandler, Task> onRetry = null)
        where TApi: class
        where TApiImplementation: class, TApi
        where TAuthorizationHandler : DelegatingHandler
    {
        // Both are transient: the API gets a new instance per resolution, and
        // AddHttpMessageHandler needs the handler resolvable, with a fresh instance for each
        // pipeline the client factory builds.
        services.AddTransient<TApi, TApiImplementation>();
        services.AddTransient<TAuthorizationHandler>();
        
        // The client's name is the implementation type's name, e.g. HostApi gives a client named
        // HostApi; the builder is returned so callers can add more handlers.
        return services.AddHttpClient(typeof(TApiImplementation).Name, configureClient)
            .AddPolicyHandler((container, request) =>
            {
                return Policy.HandleResult<HttpResponseMessage>(response => response.StatusCode == HttpStatusCode.Unauthorized)
                    .RetryAsync(retryCount: 1,
                        onRetryAsync: async (response, retryCount, context) =>
                        {
                            // With no onRetry the 401 is still resent once, just without resetting
                            // the handler.
                            if (onRetry != null)
                                await onRetry(container.GetRequiredService<TAuthorizationHandler>());
                        });
            })
            .AddHttpMessageHandler<TAuthorizationHandler>();
    }
}
