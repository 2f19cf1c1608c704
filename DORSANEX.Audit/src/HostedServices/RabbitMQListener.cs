/*
 * Consumes audit records from RabbitMQ and saves each one through a save service. The three record
 * kinds are user actions, user sessions and security audit actions. The base class hands
 * QueuesOptions to the ReconfigurableService created here, first at start and then on every
 * options change. The delegate it wraps starts one consumer per kind whose settings are complete,
 * and returns a task that finishes when all of them have stopped. Each consumer resolves a fresh
 * IInScopeExecutor for every message. On cancellation, each started consumer is disposed and its
 * stop is logged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Audit.Options;
using DORSANEX.Audit.Services;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.MessageQueues.RabbitMQ;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.HostedServices
{
    public class RabbitMQListener : ReconfigurableBackgroundService<QueuesOptions>
    {
        private readonly ILogger<RabbitMQListener> logger;
        private readonly IServiceProvider serviceProvider;

        public RabbitMQListener(ILogger<RabbitMQListener> logger, IServiceProvider serviceProvider, IOptionsMonitor<QueuesOptions> queueOptions)
            : base(logger, queueOptions)
        {
            this.logger = logger;
            this.serviceProvider = serviceProvider;
        }

        protected override ReconfigurableService<QueuesOptions> CreateReconfigurableService()
        {
            // A null options value starts nothing, and the delegate returns a completed task.
            return new ReconfigurableService<QueuesOptions>((o, cancellationToken) =>
            {
                if (o != null)
                {
                    // The three consumers run side by side and share the same token. Sessions go
                    // through IThreadSafeSaveService, while the other two kinds use ISaveService.
                    var actionTask = this.ExecuteForEntityAsync<ISaveService<DORSANEX.Audit.Common.Models.UserActionModel>, DORSANEX.Audit.Common.Models.UserActionModel>(o.UserAction.RabbitMq, cancellationToken);
                    var sessionTask = this.ExecuteForEntityAsync<IThreadSafeSaveService<DORSANEX.Audit.Common.Models.UserSessionRecordModel>, DORSANEX.Audit.Common.Models.UserSessionRecordModel>(o.UserSession.RabbitMq, cancellationToken);
                    var securityTask = this.ExecuteForEntityAsync<ISaveService<DORSANEX.Audit.Common.Models.SecurityAuditActionModel>, DORSANEX.Audit.Common.Models.SecurityAuditActionModel>(o.SecurityAuditAction.RabbitMq, cancellationToken);
                    return Task.WhenAll(actionTask, sessionTask, securityTask);
                }

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Returns an already completed task when the settings are incomplete, so Task.WhenAll
        /// above treats that kind as finished and nothing listens for it.
        /// </summary>
        private Task ExecuteForEntityAsync<TService, TEntity>(RabbitMqOptions<TEntity> options, CancellationToken stoppingToken)
            where TService : ISaveService<TEntity>
        {
            if (!IsValid(options))
            {
                return Task.CompletedTask;
            }

            return StartAsync(options, stoppingToken, (sender, model) =>
            {
                // The executor is resolved per message, not once per consumer, and the decoded
                // model is passed to the service's Add.
                var executor = serviceProvider.GetRequiredService<IInScopeExecutor<TService>>();
                executor.Execute(service => service.Add(model));
            });
        }

        private bool IsValid<T>(RabbitMqOptions<T> options)
        {
            // Host, queue name and user name must all be non-empty. Password is not checked, so an
            // empty password still counts as valid.
            return !string.IsNullOrEmpty(options.Host) && !string.IsNullOrEmpty(options.QueueName) && !string.IsNullOrEmpty(options.UserName);
        }

        private Task StartAsync<T>(RabbitMqOptions<T> settings, CancellationToken cancellationToken, EventHandler<T> receiveMessage)
        {
            var rabbitMqHost = settings.Host;
            var rabbitMqUserName = settings.UserName;
            var rabbitMqPassword = settings.Password;
            var rabbitMqQueueName = settings.QueueName;

            var rabbitMqClient = new RabbitMQConsumer<T>(rabbitMqHost, rabbitMqUserName, rabbitMqPassword, rabbitMqQueueName);
            rabbitMqClient.ReceiveMessage += receiveMessage;
            rabbitMqClient.Logging += (e, message) => { logger.LogInformation(message); };
            // The cleanup is registered before StartListen, so a token cancelled at any later
            // point still disposes the client. The returned task completes only when the token is
            // cancelled, not when listening ends.
            var completionSource = AwaitCancellationAsync(() =>
            {
                // Dispose runs only if the client reports it has started, so an unstarted client
                // is left as it is and no stop message is logged.
                if (rabbitMqClient.IsStarted)
                {
                    rabbitMqClient.Dispose();
                    logger.LogInformation("{0} stopped", nameof(RabbitMQListener));
                }
            }, cancellationToken);

            rabbitMqClient.StartListen();
            logger.LogInformation("{0} started", nameof(RabbitMQListener));
            return completionSource;
        }
    }
}
