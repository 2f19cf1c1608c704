/*
 * Answers total-value queries for a configuration and finds which configurations own given value
 * descriptions, filling in two steps of TotalValuesServiceBase. A total-value request is not
 * computed here: the configuration id goes to a resolver, which picks a values service, and the
 * request is forwarded unchanged to that service.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using DORSANEX.Kpi.Runtime.Dataflow;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    public class TotalValuesService : TotalValuesServiceBase
    {
        /// <summary>
        /// Read for descriptions and their owning configuration ids; descriptions without an owner
        /// are skipped.
        /// </summary>
        private readonly IReadRepository<Contracts.ValueDescription> valuesDescriptionsRepository;
        private readonly IReadRepository<Contracts.Configuration> configurationsRepository;
        private readonly IValuesServiceResolver valuesServiceResolver;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Configurations owning any of the descriptions, each once.
        /// </summary>
        protected override Contracts.Configuration[] GetConfigurationsOfDescriptions(long[] descriptionIds) =>
            valuesDescriptionsRepository.Get()
                .Where(d => descriptionIds.Contains(d.Id) && d.OwnedConfiguration != null)
                .Select(d => d.OwnedConfiguration.Id)
                .ToArray()
                .Distinct()
                .Select(configurationsRepository.Get)
                .ToArray();

        /// <summary>
        /// The storage is resolved anew on each call from the configuration's connection string.
        /// </summary>
        public override Task<AggregateValuesResult> GetTotalValueOfAsync(long configId, AggregateValuesRequest request)
        {
            // The service provider is passed along so the resolver can obtain the chosen service
            // from it.
            var service = valuesServiceResolver.GetValueServiceForConfig(serviceProvider, configId);
            // The inner task is returned as is, not awaited here.
            return service.GetTotalValueOfAsync(request);
        }

        /// <summary>
        /// All four dependencies are stored as given, with no checks.
        /// </summary>
        public TotalValuesService(IReadRepository<Contracts.ValueDescription> valuesDescriptionsRepository,
            IValuesServiceResolver valuesServiceResolver,
            IReadRepository<Contracts.Configuration> configurationsRepository,
            IServiceProvider serviceProvider)
        {
            this.valuesDescriptionsRepository = valuesDescriptionsRepository;
            this.valuesServiceResolver = valuesServiceResolver;
            this.configurationsRepository = configurationsRepository;
            this.serviceProvider = serviceProvider;
        }
    }
}
