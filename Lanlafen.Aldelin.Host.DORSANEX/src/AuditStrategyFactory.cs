/*
 * Chooses how audit records for one descriptor are delivered. Build reads that descriptor's
 * settings section and tries these in order: skip when saving is off, a RabbitMQ queue when it is
 * enabled and can be built, and a REST endpoint when an Audit microservice URI is found. Otherwise
 * it uses the logger. The skip and log strategies are single instances shared by every Build call,
 * and the log strategy is also the result for any exception.
 */
using DORSANEX.Audit.Common;
using DORSANEX.Core.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AuditStrategyFactory : IAuditStrategyFactory
    {
        private readonly DorsanexSettings settings;
        private readonly ILogger auditLogger;
        private readonly LogAuditStrategy logAuditStrategy;
        private readonly SkipAuditStrategy skipAuditStrategy = new SkipAuditStrategy();
        private readonly IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor;
        private readonly IMicroserviceClient microserviceClient;

        public AuditStrategyFactory(
            DorsanexSettings settings,
            ILogger<AuditService> auditLogger,
            IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor,
            IMicroserviceClient microserviceClient)
        {
            this.settings = settings;
            logAuditStrategy = new LogAuditStrategy(auditLogger);
            this.auditLogger = auditLogger;
            this.microserviceExecutor = microserviceExecutor;
            this.microserviceClient = microserviceClient;
        }

        public IAuditStrategy Build<TData>(IAuditDescriptor<TData> auditDescriptor)
        {
            try
            {
                IAuditSettings auditSettings = auditDescriptor.GetAuditSettings(settings.AuditSettings);

                // A Save with no value throws here, and the catch below turns that into the log
                // strategy.
                if (!auditSettings.Save.Value)
                {
                    return skipAuditStrategy;
                }

                // When the queue is disabled or its constructor throws, this returns false and
                // Build moves on to the REST lookup.
                if (TryBuildQueueStrategy(auditSettings.RabbitQueueSettings, x => new RabbitMqAuditStrategy(x), out IAuditStrategy resultStrategy)) return resultStrategy;

                Uri baseUri = null;
                // The lookup runs through the scoped executor; the URI must be both reported as
                // found and non-null.
                if (microserviceExecutor.ExecuteRead(x => x.TryGetFirstMicroserviceUri("Audit", out baseUri)) && baseUri != null)
                {
                    return BuildRESTStrategy(baseUri, auditDescriptor.RestPath);
                }

                return logAuditStrategy;
            }
            catch(Exception e)
            {
                auditLogger.LogError(e, "Unable to build audit strategy");
                return logAuditStrategy;
            }
        }

        private IAuditStrategy BuildRESTStrategy(Uri rootUri, string path)
        {
            UriBuilder uriBuilder = new UriBuilder(rootUri);
            // Appends the descriptor's RestPath to the base path: a base path /api with
            // SecurityAudit gives /api/SecurityAudit.
            uriBuilder.Path += "/" + path;
            return new RESTAuditStrategy(microserviceClient, uriBuilder.Uri);
        }

        private bool TryBuildQueueStrategy<TSettings>(TSettings settings, Func<TSettings, IAuditStrategy> buildStrategy, out IAuditStrategy strategy)
            where TSettings: IDisablableAuditSettings
        {
            strategy = null;

            // A disabled queue is reported as not built, without calling the factory and without a
            // log entry.
            if (!settings.IsEnabled.Value)
            {
                return false;
            }

            try
            {
                strategy = buildStrategy(settings);
                return true;
            }
            catch(Exception e)
            {
                auditLogger.LogWarning(e, "Unable to build queue audit strategy");
                return false;
            }

        }
    }
}
