/*
 * Registers the adapter's pipeline in dependency injection. RegisterPipeline binds
 * HostPipelineOptions from the HostPipeline configuration section, then runs RegisterBasePipeline
 * before RegisterConcretePipeline. The base part adds event notification, the event source, the
 * block factories, entity and event mappings, monitoring and the pipeline runtime. The concrete
 * part adds the event handlers, their state factories and HostPipelineFactory. HostPipelineFactory
 * later receives the singleton block factories and the EventSource registered in the base part.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Core.EventHandlers;
using DORSANEX.Adapter.Core.EventHandlers.ActiveTool;
using DORSANEX.Adapter.Core.EventHandlers.MachineMode;
using DORSANEX.Adapter.Core.EventHandlers.MachineState;
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;
using DORSANEX.Adapter.Core.EventHandlers.MagazinePlace;
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Core.EventHandlers.Program.Metatags;
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Core.EventLogging;
using DORSANEX.Adapter.Core.EventSourcing;
using DORSANEX.Adapter.Core.EventTransform;
using DORSANEX.Adapter.Core.EventTransform.Prepare;
using DORSANEX.Adapter.Core.Host;
using DORSANEX.Adapter.Core.Pipeline;
using DORSANEX.Adapter.Domain;
using DORSANEX.Adapter.Domain.RepositoryCommands;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.Microservice.Context;
using DORSANEX.Core.Microservice.Middleware;
using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.CacheProviders;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Services;
using DORSANEX.Core.Tests.ApplicationPipeline;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core;

public static class PipelineStartup
{
    public static void RegisterPipeline(this IServiceCollection services, ConfigurationManager configuration)
    {
        services.Configure<HostPipelineOptions>(configuration.GetSection("HostPipeline"));
        // Exposes the bound options as a plain singleton, so constructors such as
        // HostPipelineFactory's can take HostPipelineOptions directly. The value is read from
        // IOptions on first resolution and kept after that.
        services.AddSingleton(x => x.GetRequiredService<IOptions<HostPipelineOptions>>().Value);

        // Base registrations run first, so the TryAddScoped for IRequestContext in the base part
        // only yields when something earlier registered one.
        services.RegisterBasePipeline();
        services.RegisterConcretePipeline();
    }

    private static void RegisterConcretePipeline(this IServiceCollection services)
    {
        // The timestamp repository and service are singletons, so one instance of each lives for
        // the container's lifetime.
        services.AddSingleton<ILastEventTimestampRepository, LastEventTimestampRepository>()
                .AddSingleton<ILastEventTimestampService, LastEventTimestampService>();

        services.AddSingleton<TransformServerEventsToClientEvents>()
            .AddSingleton<IPreparationStrategy, MessagePreparationStrategy>();

        // From here on, handlers are mostly scoped, so each DI scope gets its own instance.
        services.AddScoped<SaveEventToIndicators>();

        //metatags
        services.AddScoped<CreateMetatag>();
        services.AddScoped<AddMetatagToProgramRecord>();

        // Each logging handler is paired with the state factory for its state type, matching the
        // entry points that EventLogPipelineBlock builds: EventLoggerState with BasicEventLogger
        // and MessageEventsState with MessageEventLogger.
        services.AddScoped<IMessageHandlerStateFactory<EventLoggerState>, EventLoggerStateFactory>();
        services.AddScoped<BasicEventLogger>();
        services.AddScoped<MessageEventLogger>();
        services.AddScoped<IMessageHandlerStateFactory<MessageEventsState>, MessageEventsStateFactory>();

        // The singleton HostPipelineFactory receives the singleton block factories, EventSource
        // and time provider through its constructor.
        services.AddSingleton<IPipelineSetupFactory, HostPipelineFactory>();

        //state event
        services.AddScoped<IMessageHandlerStateFactory<MachineStateEventState>, MachineStateEventStateFactory>()
                .AddScoped<MachineStateEventHandler>();

        //mode event
        services.AddScoped<IMessageHandlerStateFactory<MachineModeEventState>, MachineModeEventStateFactory>()
                .AddScoped<MachineModeEventHandler>();

        //subprogram
        services.AddScoped<IMessageHandlerStateFactory<StoreDownloadedProgramsState>, StoreDownloadedProgramsStateFactory>()
                .AddScoped<StoreDownloadedPrograms>();

        services.AddScoped<IMessageHandlerStateFactory<NcSubProgramEventState>, NcSubProgramEventStateFactory>()
                .AddScoped<NcSubProgramEventHandler>();

        services.AddScoped<DownloadSubProgram>();

        services.AddScoped<IMessageHandlerStateFactory<ProcessingProgramEventState>, ProcessingProgramEventStateFactory>()
                .AddScoped<ProcessingProgramEventHandler>();

        //program
        services.AddScoped<FillAssesmentTime>();
        // Within one scope, IFillAssesmentTime resolves to the same FillAssesmentTime instance as
        // the concrete registration, not to a second one.
        services.AddScoped<IFillAssesmentTime>(x => x.GetRequiredService<FillAssesmentTime>());
        services.AddScoped<MachineStatisticsEventHandler>();
        services.AddScoped<CreateOrCloseDowntimeInfo>();
        // The command handler and its cache provider are registered for the closed type
        // Add<SuitableVersionOfControlProgramDto>, so they apply only to that command.
        services.AddScoped<RepositoryCommandHandler<Add<SuitableVersionOfControlProgramDto>>, SuitableVersionOfConrolProgramAddCommandHandler>();
        services.AddScoped<RepositoryCommandCacheProvider<Add<SuitableVersionOfControlProgramDto>>, SuitableVersionOfConrolProgramAddCommandCacheProvider>();
        services.AddScoped<NormativeProduction>();
        services.AddScoped<PublishMessage>();
        services.AddScoped<DownloadProgram>();
        services.AddScoped<ReloadProcessingProgramRecordCache>();

        services.AddScoped<ActiveToolEventHandler>();

        //magazineplace
        services.AddScoped<MagazinePlaceEventHandler>();
        
        services.AddSingleton<IEventSourceEventsProvider, EventsFromMessagesProvider>();

        // Open generic registration: each IInScopeExecutor<T> that is asked for gets a
        // DorsanexHostInScopeExecutor<T> of the same T.
        services.AddSingleton(typeof(IInScopeExecutor<>), typeof(DorsanexHostInScopeExecutor<>));
    }

    /// <summary>
    /// Registers a DTO mapping for every event log type found by GetEventsTypes by calling the
    /// generic WithDorsanexMapping through reflection. MessageEvent is skipped, so it gets no generic
    /// mapping here.
    /// </summary>
    public static void RegisterEvents(IServiceCollection services)
    {
        // This needs exactly one public static WithDorsanexMapping. With none, registerMethod is
        // null and the first Invoke in the loop throws; with overloads, GetMethod throws
        // AmbiguousMatchException.
        var registerMethod = typeof(StartupExtensions).GetMethod(nameof(StartupExtensions.WithDorsanexMapping), BindingFlags.Static | BindingFlags.Public);
        var genericDto = typeof(GenericDtoMapSetup<>);
        // For an event type E, the loop builds GenericDtoMapSetup<E> and GenericDto<E>. If no
        // event types are found, nothing is registered.
        foreach (var type in GetEventsTypes().Where(x=>x != typeof(MessageEvent)))
        {
            var gd = genericDto.MakeGenericType(type);
            var dtoType = typeof(GenericDto<>).MakeGenericType(type);
            // Type arguments go in this order: map setup, DTO type, event type. Invoke is given
            // null because WithDorsanexMapping is static.
            registerMethod.MakeGenericMethod(gd, dtoType, type).Invoke(null, new object[] { services });
        }
    }

    /// <summary>
    /// Scans only assemblies already loaded into the default load context whose name starts with
    /// "Lanlafen.Aldelin.Host.DORSANEX". An assembly that is not yet loaded contributes no events.
    /// Only subclasses of EventLogBase count, not EventLogBase itself.
    /// </summary>
    public static IEnumerable<Type> GetEventsTypes()
    {
        // The query is lazy, so the assemblies are scanned again each time the result is
        // enumerated. GetTypes throws ReflectionTypeLoadException if a matching assembly has a
        // type that cannot be loaded.
        return System.Runtime.Loader.AssemblyLoadContext.Default.Assemblies.Where(x => x.FullName.StartsWith("Lanlafen.Aldelin.Host.DORSANEX"))
                   .SelectMany(x=>x.GetTypes())
                   .Where(x=>x.IsSubclassOf(typeof(EventLogBase)));  
    }

    private static void RegisterBasePipeline(this IServiceCollection services)
    {
        // CoreDependencyInjection wraps this same collection and adds event notification
        // infrastructure and the scope factory before the other registrations.
        new CoreDependencyInjection(services).RegisterEventNotificationInfrastructure().RegisterScopeFactory();
        // TryAddScoped keeps any IRequestContext already registered, so BasicRequestContext is
        // only a fallback.
        services.TryAddScoped<IRequestContext, BasicRequestContext>();

        // TransactionCompletionFilterAttribute is added as a global MVC filter, so it runs for
        // every controller action.
        services.AddMvc(x => x.Filters.Add<TransactionCompletionFilterAttribute>());

        // The two interface registrations forward to the concrete singleton, so EventSource,
        // IEventSource and IEventSubscriber<object> all resolve to one instance.
        services.AddSingleton<EventSource>()
            .AddSingleton<IEventSource>(x => x.GetRequiredService<EventSource>())
            .AddSingleton<IEventSubscriber<object>>(x => x.GetRequiredService<EventSource>());

        // The block factories are singletons that HostPipelineFactory and the pipeline blocks take
        // as constructor parameters.
        services.AddSingleton<TransformPipelineBlockFactory>()
        .AddSingleton<TransformManyPipelineBlockFactory>()
        .AddSingleton<CumulativeQueueBlockFactory>()
        .AddSingleton<BufferPipelineBlockFactory>()
        .AddSingleton<TransactionPipelineBlockFactory>()
        .AddSingleton<ActionPipelineBlockFactory>()
        .AddSingleton<CastPipelineBlockFactory>()
        .AddSingleton<PipelineMessageBlockFactory>()
        .AddSingleton<BroadcastPipelineBlockFactory>()
        .AddSingleton<SplittedPilelineBlockFactory>();

        StartupSetup.WithPipelineEntitiesMapping(services);
        // Event mappings are found at registration time, so only event assemblies already loaded
        // at this point get mappings.
        RegisterEvents(services);

        services.AddScoped<IRepositoryAdapter, RepositoryAdapter>();
        // Open generic: each IRepositoryCacheInitializer<T> resolves to
        // DataObjectsRepositoryCacheInitializer<T> of the same T, with one instance per scope.
        services.AddScoped(typeof(IRepositoryCacheInitializer<>), typeof(DataObjectsRepositoryCacheInitializer<>));

        // IPipelineMonitor and IPipelineEntryMonitor forward to one shared
        // PipelineMonitorWithPerformanceCounters instance.
        services.AddSingleton<PipelineMonitorWithPerformanceCounters>()
        .AddSingleton<IPipelineMonitor>(x => x.GetRequiredService<PipelineMonitorWithPerformanceCounters>())
        .AddSingleton<IPipelineEntryMonitor>(x => x.GetRequiredService<PipelineMonitorWithPerformanceCounters>());

        services.AddSingleton<IPipeline, PipelineFlow>();

        services.AddSingleton<IDomainProvider, HostDomainProvider>();
        // Any component that asks for the non-generic ILogger gets a logger with the category
        // "DORSANEX".
        services.AddSingleton<ILogger>(x => x.GetRequiredService<ILoggerFactory>().CreateLogger("DORSANEX"));
        services.AddSingleton<IRuntimeService, PipelineLifecycleManager>();

        services.AddSingleton<IDateTimeOffsetProvider, DateTimeOffsetProvider>();
        // Transient: each resolution builds a new ProcessingProgramRecordContext.
        // GetRequiredService throws if IDiagramCacheService has no registration in the container.
        services.AddTransient<IProcessingProgramRecordContext>(x =>
            new ProcessingProgramRecordContext(
                x.GetRequiredService<IDiagramCacheService>(), 
                x.GetRequiredService<IDateTimeOffsetProvider>()));

        services.AddSingleton<IPipelineLinkFactory, PipelineLinkFactory>();
    }
}
