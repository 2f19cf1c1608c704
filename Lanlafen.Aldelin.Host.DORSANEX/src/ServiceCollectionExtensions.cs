/*
 * Fills the host's dependency-injection container with the services of each feature area, using
 * the Microsoft.Extensions.DependencyInjection API. AddDorsanexHostServices is the entry point; it
 * calls the other helpers, directly or through one another, and each helper appends descriptors to
 * the same IServiceCollection. Nothing is resolved while these methods run: factory lambdas and
 * the reflection-built task factory execute later, when the built provider first asks for their
 * service. Because the collection is one ordered list, call order decides two things: which
 * registration a single-service request gets when a type is added more than once (the last one),
 * and the order in which IEnumerable consumers receive every registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using AutoMapper;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.SignalR;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Service;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using DORSANEX.Core.Contracts;
using DORSANEX.Messenger.Client.Services;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.CSharpIntelliSense;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.DORSANEX.Grpc.Mapping;
using DORSANEX.Interface.Mqtt.Contracts;
using DORSANEX.Interface.Kafka.Contracts;
using DORSANEX.Interface.OPCUA.Contracts;
using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Lanlafen.DORSANEX.Common.PerformanceCounters;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Base.Tags;
using Lanlafen.Aldelin.Host.Base.TaskRunner;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Interfaces;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.JobEquipmentMonitoring;
using Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;
using Lanlafen.Aldelin.Host.DORSANEX.Services;
using Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices;
using Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices;
using Lanlafen.Aldelin.Host.DORSANEX.Reports;
using Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring;
using Lanlafen.Aldelin.Host.Security;
using IPermissionMapper = Lanlafen.Aldelin.Host.Security.IPermissionMapper;
using IDepartmentService = Lanlafen.Aldelin.Host.DORSANEX.IDepartmentService;
using IEquipmentService = Lanlafen.Aldelin.Host.DORSANEX.IEquipmentService;
using IIndicatorContext = Lanlafen.Aldelin.Host.DORSANEX.IIndicatorContext;
using ISiteService = Lanlafen.Aldelin.Host.DORSANEX.ISiteService;
using EquipmentService = Lanlafen.Aldelin.Host.DORSANEX.EquipmentService;
using DowntimeReasonFactory = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonFactory;
using ProcessingTypeFactory = Lanlafen.Aldelin.Host.DORSANEX.ProcessingTypeFactory;
using ProductTypeFactory = Lanlafen.Aldelin.Host.DORSANEX.ProductTypeFactory;
using DowntimeReasonTypeFactory = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonTypeFactory;
using BrigadeFactory = Lanlafen.Aldelin.Host.DORSANEX.BrigadeFactory;
using SuspendingSkippingOperationReasonInputModel = Lanlafen.Aldelin.Host.DORSANEX.SuspendingSkippingOperationReasonInputModel;
using ParameterSetFactory = Lanlafen.Aldelin.Host.DORSANEX.ParameterSetFactory;
using ParameterFactory = Lanlafen.Aldelin.Host.DORSANEX.ParameterFactory;
using DowntimeReasonInputModel = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonInputModel;
using DorsanexUserModel = Lanlafen.Aldelin.Host.DORSANEX.DorsanexUserModel;
using WorkCenterWithPathMapper = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterWithPathMapper;
using MessageTemplateViewModel = Lanlafen.Aldelin.Host.DORSANEX.MessageTemplateViewModel;
using MessageTemplateInputModel = Lanlafen.Aldelin.Host.DORSANEX.MessageTemplateInputModel;
using WorkCenterSettingsFactory = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterSettingsFactory;
using WorkCenterSettingsInputModel = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterSettingsInputModel;
using WorkCenterInfoFactory = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterInfoFactory;
using WorkCenterInfoInputModel = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterInfoInputModel;
using WorkCenterInfoMapper = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterInfoMapper;
using WorkCenterInfoViewModel = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterInfoViewModel;
using SuspendingSkippingOperationReasonViewModel = Lanlafen.Aldelin.Host.DORSANEX.SuspendingSkippingOperationReasonViewModel;
using ExceedingTimeReasonViewModel = Lanlafen.Aldelin.Host.DORSANEX.ExceedingTimeReasonViewModel;
using ValueRangeViewModel = Lanlafen.Aldelin.Host.DORSANEX.ValueRangeViewModel;
using UnderproductionReasonViewModel = Lanlafen.Aldelin.Host.DORSANEX.UnderproductionReasonViewModel;
using ControlProgramViewModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramViewModel;
using ProductViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProductViewModel;
using ControlProgramVersionViewModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramVersionViewModel;
using ProductVersionViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProductVersionViewModel;
using SubprogramViewModel = Lanlafen.Aldelin.Host.DORSANEX.SubprogramViewModel;
using ThreeDimensionalModelViewModel = Lanlafen.Aldelin.Host.DORSANEX.ThreeDimensionalModelViewModel;
using ThreeDimensionalModelBaseViewModel = Lanlafen.Aldelin.Host.DORSANEX.ThreeDimensionalModelBaseViewModel;
using ThreeDimensionalModelInputModel = Lanlafen.Aldelin.Host.DORSANEX.ThreeDimensionalModelInputModel;
using PositionInputModel = Lanlafen.Aldelin.Host.DORSANEX.PositionInputModel;
using PositionViewModel = Lanlafen.Aldelin.Host.DORSANEX.PositionViewModel;
using PositionBaseViewModel = Lanlafen.Aldelin.Host.DORSANEX.PositionBaseViewModel;
using DowntimeReasonTypeViewModel = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonTypeViewModel;
using DowntimeReasonTypeInputModel = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonTypeInputModel;
using DowntimeReasonViewModel = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReasonViewModel;
using ProcessingTypeViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProcessingTypeViewModel;
using ProcessingTypeInputModel = Lanlafen.Aldelin.Host.DORSANEX.ProcessingTypeInputModel;
using ProductTypeViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProductTypeViewModel;
using ProductTypeInputModel = Lanlafen.Aldelin.Host.DORSANEX.ProductTypeInputModel;
using BrigadeViewModel = Lanlafen.Aldelin.Host.DORSANEX.BrigadeViewModel;
using BrigadeInputModel = Lanlafen.Aldelin.Host.DORSANEX.BrigadeInputModel;
using ControlProgramTypeViewModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramTypeViewModel;
using ControlProgramTypeInputModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramTypeInputModel;
using UnderproductionReasonInputModel = Lanlafen.Aldelin.Host.DORSANEX.UnderproductionReasonInputModel;
using ExceedingTimeReasonInputModel = Lanlafen.Aldelin.Host.DORSANEX.ExceedingTimeReasonInputModel;
using WorkCenterGroupInputModel = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterGroupInputModel;
using WorkCenterGroupViewModel = Lanlafen.Aldelin.Host.DORSANEX.WorkCenterGroupViewModel;
using ProductInputModel = Lanlafen.Aldelin.Host.DORSANEX.ProductInputModel;
using StructureProfileViewModel = Lanlafen.Aldelin.Host.DORSANEX.StructureProfileViewModel;
using StructureProfileInputModel = Lanlafen.Aldelin.Host.DORSANEX.StructureProfileInputModel;
using ProductTypeBaseMapper = Lanlafen.Aldelin.Host.DORSANEX.ProductTypeBaseMapper;
using ProductTypeBaseViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProductTypeBaseViewModel;
using ProductBaseViewModel = Lanlafen.Aldelin.Host.DORSANEX.ProductBaseViewModel;
using ProductMapperBase = Lanlafen.Aldelin.Host.DORSANEX.ProductMapperBase;
using IEquipmentMapper = Lanlafen.Aldelin.Host.DORSANEX.IEquipmentMapper;
using DepartmentService = Lanlafen.Aldelin.Host.DORSANEX.DepartmentService;
using SiteService = Lanlafen.Aldelin.Host.DORSANEX.SiteService;
using UserViewModel = Lanlafen.Aldelin.Host.DORSANEX.UserViewModel;
using DashboardMapper = Lanlafen.Aldelin.Host.DORSANEX.DashboardMapper;
using DashboardSignalRService = Lanlafen.Aldelin.Host.DORSANEX.DashboardSignalRService;
using IDashboardDataService = Lanlafen.Aldelin.Host.DORSANEX.IDashboardDataService;
using IDashboardMapper = Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dashboard.IDashboardMapper;
using DiagramCacheService = Lanlafen.Aldelin.Host.DORSANEX.DiagramCacheService;
using DORSANEX.Core.Microservice.Authorization;
using Microsoft.Extensions.Caching.Memory;
using Stateless;
using Microsoft.Extensions.DependencyInjection.Extensions;
using DORSANEX.Core.Cleaning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using Contracts = Lanlafen.DORSANEX.Host.Contracts;
  /// <summary>
  /// Registration helpers for the host's dependency-injection container. Each method adds one
  /// feature area and returns the collection so calls can be chained; AddDorsanexHostServices is the
  /// single entry point that calls the others.
  /// </summary>
  public static class ServiceCollectionExtensions
  {
    /// <summary>
    /// Registers five AutoMapper profiles under the shared service type Profile, then one IMapper
    /// built from them. Any other Profile registration anywhere in the collection is collected by
    /// MapperFactory in the same way, so a new profile needs only another AddSingleton&lt;Profile,
    /// T&gt; line.
    /// </summary>
    public static IServiceCollection AddAutoMapper(this IServiceCollection serviceCollection)
    {
      // IMapper is registered through a factory method rather than a type. The configuration is
      // therefore built and validated only when something first resolves IMapper, not while this
      // method runs, and the resulting mapper is kept for the container's lifetime.
      serviceCollection
        .AddSingleton<Profile, CommonProfile>()
        .AddSingleton<Profile, OrderProfile>()
        .AddSingleton<Profile, ProtoMappingProfile>()
        .AddSingleton<Profile, CommonProtoMapProfile>()
        .AddSingleton<Profile, ExternalInterfacesProtoMapProfile>()
        .AddSingleton<IMapper>(MapperFactory);

      return serviceCollection;
    }

    /// <summary>
    /// Gathers every registered Profile, adds each one to a single MapperConfiguration, validates
    /// it, and creates the mapper. Because its registration is a singleton, this runs once per
    /// container, and the provider it receives is the root provider.
    /// </summary>
    private static IMapper MapperFactory(IServiceProvider services)
    {
      // The enumeration follows registration order, so CommonProfile comes first and
      // ExternalInterfacesProtoMapProfile last, followed by any Profile registered after
      // AddAutoMapper is called.
      var profiles = services.GetRequiredService<IEnumerable<Profile>>();
      var mapperConfiguration = new MapperConfiguration(cfg =>
      {
        foreach (var profile in profiles)
        {
          // Adding the instances rather than the profile types keeps the objects the container
          // built, together with any constructor dependencies it injected into them.
          cfg.AddProfile(profile);
        }
      });
      // This throws if a mapped destination member has neither a matching source nor an explicit
      // rule. A broken profile therefore fails on the first IMapper resolution, and the exception
      // surfaces from whichever constructor requested IMapper, not from a later Map call.
      mapperConfiguration.AssertConfigurationIsValid();
      return mapperConfiguration.CreateMapper();
    }

    /// <summary>
    /// Every mapper here is a singleton, so one instance serves all requests and scopes. A mapper
    /// that needs per-request data cannot take it from a scoped constructor dependency.
    /// MediaInfoMapper and EventLogBaseFilterMapper are registered as their own classes, so
    /// consumers must inject those classes directly.
    /// </summary>
    public static IServiceCollection AddDataMappers(this IServiceCollection services)
    {
      return services
        .AddSingleton<IMediaFileDataMapper, MediaFileDataMapper>()
        .AddSingleton<MediaInfoMapper>()
        .AddSingleton<ISignalsDataMapper, SignalsDataMapper>()
        .AddSingleton<IEnterpriseMapper, EnterpriseMapper>()
        .AddSingleton<ISiteMapper, SiteMapper>()
        .AddSingleton<IEquipmentMapper, EquipmentMapper>()
        .AddSingleton<IEquipmentStaffMapper, EquipmentStaffMapper>()
        .AddSingleton<ICommonProfileMapper, CommonProfileMapper>()
        .AddSingleton<EventLogBaseFilterMapper>()
        .AddSingleton<ITechnologyEditorDataMapper, TechnologyEditorDataMapper>()
        .AddSingleton<ICommonDataMapper, CommonDataMapper>()
        .AddSingleton<ITypeInfoRegister, TypeInfoRegister>();
    }

    /// <summary>
    /// Lifetimes here are mixed. IDeviceService, IIndicatorDataService and the channel and download
    /// services are singletons that live as long as the container. IThresholdDescriptorService and
    /// IMediaFilesService are scoped, one per scope, and the rest are transient. When scope
    /// validation is on, the built-in container rejects a singleton that takes a scoped dependency,
    /// so a new constructor parameter must respect these lifetimes.
    /// </summary>
    public static IServiceCollection AddDataServices(this IServiceCollection services)
    {
      // Each of the four GridDescriptor registrations pairs a grid name with its key property,
      // written through nameof so that renaming Id stays in step. It also supplies a callback.
      // Every call of that callback builds a fresh generator with
      // ActivatorUtilities.CreateInstance, which fills constructor parameters from the captured
      // root provider even though the generator classes themselves are not registered. MediaFile
      // is then wired through AddEntity with its view, input, factory and mapper types.
      return services
        .AddTransient<WorkCenterMonitoring.WorkCenterMonitoringService>()
        .AddTransient<JobEquipmentMonitoring.JobEquipmentMonitoringService>()
        .AddTransient<IAvailableReasonService, AvailableReasonService>()
        .AddTransient<IStructuralUnitService, StructuralUnitService>()
        .AddTransient<IProductionInfoDataService, ProductionInfoDataService>()
        .AddSingleton<EquipmentModuleService>()
        .AddSingleton<IDeviceService, DeviceService>()
        .AddScoped<IThresholdDescriptorService, ThresholdDescriptorService>()
        .AddSingleton<IIndicatorDataService, IndicatorDataService>()
        .AddTransient<ControlProgramAnalyticService>()
        .AddTransient<ReferenceBookService>()
        .AddTransient<IProgramCompareService, ProgramCompareService>()
        .AddTransient<IProductionDataService, ProductionDataService>()
        .AddTransient<ITechnologyMediaFileGridService, TechnologyMediaFileGridService>()
        .AddTransient<IMediaFileGridService, MediaFileGridService>()
        .AddTransient<IGridDataService, GridDataService>()
        .AddSingleton<HistoryItemMapper>()
        .AddSingleton(sp => GridDescriptor.Create("History", nameof(HistoryItemModel.Id), () => ActivatorUtilities.CreateInstance<HistoryGridGenerator>(sp)))
        .AddSingleton(sp => GridDescriptor.Create("HistoryChildren", nameof(HistoryItemModel.Id), () => ActivatorUtilities.CreateInstance<HistoryChildrenGridGenerator>(sp)))
        .AddSingleton(sp => GridDescriptor.Create("MediaFiles", nameof(MediaFileEditModel.Id), () => ActivatorUtilities.CreateInstance<MediaFilesGridGenerator>(sp)))
        .AddSingleton(sp => GridDescriptor.Create("TechnologyMediaFiles", nameof(TechnologyMediaFileGridModel.Id), () => ActivatorUtilities.CreateInstance<TechnologyMediaFilesGridGenerator>(sp)))
        .AddTransient<IMediaFileDataService, MediaFileDataService>()
        .AddTransient<IConvertedMediaFilesCache, ConvertedMediaFilesCache>()
        .AddTransient<IMediaFileStorageDataService, MediaFileStorageDataService>()
        .AddTransient<EnterpriseTreeFactory>()
        .AddTransient<IDeviceDataService, DeviceDataService>()
        .AddTransient<IEquipmentDataService, EquipmentDataService>()
        .AddSingleton<IChannelDeviceService, ChannelDeviceService>()
        .AddSingleton<IDownloadProgramDataService, DownloadProgramDataService>()
        .AddTransient<ControlProgramDataService>()
        .AddSingleton<ITechnologyCloner, TechnologyCloner>()
        .AddSingleton<ITechnologyBuilder, TechnologyBuilder>()
        .AddEntity<
          MediaFile,
          MediaFileViewModel,
          MediaFileInputModel,
          MediaFileFactory<MediaFileInputModel>,
          MediaFileMapper<MediaFileViewModel>>()
        .AddScoped<IMediaFilesService, MediaFilesService>()
        .AddTransient<IExcelReportLogoGenerator, ExcelReportLogoGenerator>();
    }

    /// <summary>
    /// Maps two DTO and entity pairs through WithDorsanexMapping, then adds both defect services as
    /// scoped, so each scope holds one instance of each.
    /// </summary>
    public static IServiceCollection AddDefects(this IServiceCollection services)
    {
      return services.WithDorsanexMapping<DefectMapper, DefectDto, Defect>()
        .WithDorsanexMapping<DefectListMapper, DefectListDto, DefectList>()
        .AddScoped<IDefectsListService, DefectsListService>()
        .AddScoped<IDefectsService, DefectsService>();
    }

    /// <summary>
    /// Both Gantt and statistics data sources are transient, so every consumer receives its own
    /// instance.
    /// </summary>
    public static IServiceCollection AddDiagramServices(this IServiceCollection services)
    {
      return services
        .AddTransient<ITechnologyGanttDataSource, TechnologyGanttDataSource>()
        .AddTransient<IEquipmentStatisticsDataSource, EquipmentStatisticsDataSource>();
    }

    /// <summary>
    /// Equipment appears here with three different companion types: the work-center info view and
    /// input models through AddEntityWithGrid, the settings view through its own mapper, and the
    /// settings input through its own factory. The two repositories and the security service are
    /// scoped.
    /// </summary>
    public static IServiceCollection AddEnterpriseStructure(this IServiceCollection services)
    {
      return services
        .AddEntityWithGrid<
          Equipment,
          WorkCenterInfoViewModel,
          WorkCenterInfoInputModel,
          WorkCenterInfoFactory,
          WorkCenterInfoMapper>()
        .AddScoped<IWorkCenterSettingsRepository, WorkCenterSettingsRepository>()
        .AddScoped<IWorkCenterInfoRepository, WorkCenterInfoRepository>()
        .AddEntityMapper<
          WorkCenterSettingsMapper,
          Equipment,
          WorkCenterSettingsViewModel>()
        .AddEntityFactory<
          WorkCenterSettingsFactory,
          Equipment,
          WorkCenterSettingsInputModel>()
        .AddScoped<IEnterpriseSecurityService, EnterpriseSecurityService>();
    }

    /// <summary>
    /// Each AddWatcher call adds another IEntityWatcher registration. Consumers that take
    /// IEnumerable&lt;IEntityWatcher&gt; receive all of them, including watchers added later in
    /// AddDorsanexHostServices and RegisterIndicatorValidationService.
    /// </summary>
    public static IServiceCollection AddEntityWatchers(this IServiceCollection services)
    {
      // The three watchers are transient, like every AddWatcher entry, so each enumeration of
      // IEnumerable<IEntityWatcher> constructs new watcher objects. IWatcherRegister is also
      // transient, while EntityTriggerInitializer is a single shared instance.
      return services
        .AddWatcher<ProcessingProgramWatcher>()
        .AddWatcher<SignalServiceWatcher>()
        .AddWatcher<MediaFileStorageWatcher>()
        .AddTransient<IWatcherRegister, WatcherRegister>()
        .AddSingleton<EntityTriggerInitializer>();
    }

    /// <summary>
    /// This appends a registration and never replaces one. The class and IEntityWatcher constraints
    /// turn a wrong type argument into a compile error instead of a failure at resolve time.
    /// </summary>
    public static IServiceCollection AddWatcher<TWatcher>(this IServiceCollection services)
      where TWatcher : class, IEntityWatcher
    {
      return services
        .AddTransient<IEntityWatcher, TWatcher>();
    }

    /// <summary>
    /// The server event handler and GrpcEventService are both singletons. GrpcEventService is
    /// registered only as its own class.
    /// </summary>
    public static IServiceCollection AddEventService(this IServiceCollection services)
    {
      return services
        .AddSingleton<IServerEventHandler, ServerEventHandler>()
        .AddSingleton<GrpcEventService>();
    }

    /// <summary>
    /// IFileSystem is one shared instance, while each consumer of IFileSystemWatcher gets a
    /// separate watcher object.
    /// </summary>
    public static IServiceCollection AddFileSystem(this IServiceCollection services)
    {
      return services
        .AddSingleton<IFileSystem, FileSystem>()
        .AddTransient<IFileSystemWatcher, FileSystemWatcher>();
    }

    /// <summary>
    /// Registers the startup data initializers as IDataInitializer entries, and a consumer of
    /// IEnumerable&lt;IDataInitializer&gt; receives them in the order written here, so moving a
    /// line changes that order. MicroserviceInitializer is the only singleton among them: every
    /// enumeration returns that same object, while the transient ones are rebuilt each time.
    /// ExcelTemplateInitializer is also registered as its own class, and that registration gives a
    /// separate transient instance.
    /// </summary>
    public static IServiceCollection AddInitializers(this IServiceCollection services)
    {
      return services
        .AddSingleton<InitialDataService>()
        .AddTransient<ExcelTemplateInitializer>()
        .AddTransient<IDataInitializer, AvailableToTheGroupInitializer>()
        .AddTransient<IDataInitializer, ClearServiceInitializer>()
        .AddTransient<IDataInitializer, DowntimeReasonTypesInitializer>()
        .AddTransient<IDataInitializer, DowntimeReasonsInitializer>()
        .AddTransient<IDataInitializer, ExceedingTimeReasonsInitializer>()
        .AddTransient<IDataInitializer, SuspendingSkippingOperationReasonsInitializer>()
        .AddTransient<IDataInitializer, DorsanexServerInitializer>()
        .AddTransient<IDataInitializer, EnterpriseInitializer>()
        .AddTransient<IDataInitializer, ExcelTemplateInitializer>()
        .AddTransient<IDataInitializer, ProductTypesInitializer>()
        .AddTransient<IDataInitializer, ThreeDModelInitializer>()
        .AddTransient<IDataInitializer, ControlProgramTypesInitializer>()
        .AddTransient<IDataInitializer, ControlProgramProcessingTypesInitializer>()
        .AddTransient<IDataInitializer, TicketsInitializer>()
        .AddTransient<IDataInitializer, Services.InitializedDataServices.Initializers.ReferenceBookSortOrderInitializer>()
        .AddTransient<IDataInitializer, Services.InitializedDataServices.Initializers.ExtraFieldsDataInitializer>()
        .AddSingleton<IDataInitializer, Services.InitializedDataServices.Initializers.MicroserviceInitializer>()
        .AddTransient<IDataInitializer, ValueRangesInitializer>()
        .AddTransient<IDataInitializer, Services.InitializedDataServices.Initializers.StartPageSettingsInitializer>()
        .AddTransient<IDataInitializer, MeasureUnitsInitializer>()
        .AddTransient<IDataInitializer, MeasureUnitsInitializer>()
        .AddTransient<IDataInitializer, ThresholdDescriptorInitializer>()
        .AddTransient<IDataInitializer, DowntimeRecoveryInitializer>()
        .AddTransient<IDataInitializer, ActiveDirectoryServerInitializer>()
        .AddTransient<IDataInitializer, RemoveLoginPermissionsInitializer>()
        .AddTransient<IDataInitializer, ShiftWorkingTimeDataInitializer>()
        .AddTransient<IDataInitializer, Services.InitializedDataServices.Initializers.ShortNameDataInitializer>()
        .AddTransient<IDataInitializer, Services.InitializedDataServices.Initializers.SimplifyJobStatusesDataInitializer>()
        .AddTransient<IDataInitializer, RemoveSystemDowntimeClassificationSettings>()
        .AddTransient<IDataInitializer, RemoveLineLotInfoTableTemplateReportInitializer>()
        .AddTransient<IDataInitializer, OpenDowntimeFixInitializer>();
    }

    /// <summary>
    /// The job component mapper is a shared singleton, and the service is transient, created for
    /// each consumer.
    /// </summary>
    public static IServiceCollection AddJobComponent(this IServiceCollection services)
    {
      services
        .AddSingleton<IJobComponentMapper, JobComponentMapper>()
        .AddTransient<IJobComponentService, JobComponentService>();
      return services;
    }

    /// <summary>
    /// Finds KPI value sources by reflection instead of listing them. It takes every concrete type
    /// in the assembly that declares KpiSourceProvider that implements IKpiBasicValueSource, so a
    /// new source class in that assembly is picked up with no change here.
    /// </summary>
    public static IServiceCollection AddKpi(this IServiceCollection services)
    {
      var baseSourceType = typeof(IKpiBasicValueSource);
      services.AddTransient<UsersAsTargsProvider>();

      // IsAbstract is true for interfaces as well as abstract classes, so the interface itself and
      // any abstract base are skipped. For example, a concrete class implementing
      // IKpiBasicValueSource in that assembly is kept, and an abstract base class is dropped. A
      // source declared in another assembly is never found. GetTypes throws
      // ReflectionTypeLoadException if any type in the assembly fails to load.
      var kpiSources = typeof(KpiSourceProvider).Assembly.GetTypes()
        .Where(t => baseSourceType.IsAssignableFrom(t) && !t.IsAbstract);

      foreach (var kpiSource in kpiSources)
      {
        // Each source is registered twice: once as IKpiBasicValueSource, so an enumeration yields
        // all sources, and once as its own type, so a consumer can ask for one source directly.
        // Both registrations are transient and separate, so the object in the enumeration is never
        // the same object injected directly.
        services.AddTransient(typeof(IKpiBasicValueSource), kpiSource);
        services.AddTransient(kpiSource, kpiSource);
      }

      services.AddTransient<KpiSourceProvider>();
      services.AddTransient<IKpiReportService, KpiReportService>();

      return services;
    }

    /// <summary>
    /// ILifeCycleService&lt;&gt; is an open generic singleton. The container closes it for each
    /// type argument on demand and keeps one LifeCycleService&lt;T&gt; for every T requested.
    /// Validators are registered per closed type. TechnologyVersionChangeValidator also serves
    /// ITechnologyVersionValidator as a separate transient instance from the one behind
    /// ILifeCycleStateChangeValidator&lt;TechnologyVersion&gt;.
    /// </summary>
    public static IServiceCollection AddLifeCycle(this IServiceCollection services)
    {
      return services
          .AddSingleton(typeof(ILifeCycleService<>), typeof(LifeCycleService<>))
          .AddTransient<ILifeCycleTransitionService, LifeCycleTransitionService>()
          .AddTransient<ILifeCycleStateChangeValidator<HasLifeCycleBase>, LifeCycleStateChangeValidatorBase>()
          .AddTransient<ILifeCycleStateChangeValidator<TechnologyVersion>, TechnologyVersionChangeValidator>()
          .AddTransient<ITechnologyVersionValidator, TechnologyVersionChangeValidator>();
    }

    /// <summary>
    /// The non-generic AddTransient overload ties the closed type
    /// NotificationReportSettingsService&lt;ExcelNotificationReportSettings&gt; to
    /// ExcelNotificationReportSettingsService. Only a request for that exact closed type gets the
    /// Excel implementation; other type arguments have no registration here. Because types are
    /// passed as Type values, the compiler does not check that the implementation is assignable.
    /// </summary>
    public static IServiceCollection AddNotifications(this IServiceCollection services)
    {
      return services
        .AddTransient<NotificationReportSettingsServiceFactory>()
        .AddTransient(typeof(NotificationReportSettingsService<ExcelNotificationReportSettings>),
          typeof(ExcelNotificationReportSettingsService));
    }

    /// <summary>
    /// Each factory is registered under IReferenceBookXmlFactory closed over an XML input type and
    /// its task-result type, so one factory answers for each pair, and all are scoped. Names such
    /// as BrigadeFactory and DowntimeReasonFactory bind through the using aliases at the top to the
    /// non-generic classes in this namespace. The generic forms used with AddEntityWithExtraFields,
    /// such as BrigadeFactory&lt;BrigadeInputModel&gt;, are different types.
    /// </summary>
    public static IServiceCollection AddObjectFactories(this IServiceCollection services)
    {
      return services
        .AddScoped<IReferenceBookXmlFactory<BrigadeXml, XmlTaskResultBrigade>, BrigadeFactory>()
        .AddScoped<IReferenceBookXmlFactory<DowntimeReasonXml, XmlTaskResultDowntimeReason>, DowntimeReasonFactory>()
        .AddScoped<IReferenceBookXmlFactory<DowntimeReasonTypeXml, XmlTaskResultDowntimeReasonType>,
          DowntimeReasonTypeFactory>()
        .AddScoped<IReferenceBookXmlFactory<OvertimeReasonXml, XmlTaskResultOvertimeReason>, OvertimeReasonFactory>()
        .AddScoped<IReferenceBookXmlFactory<PositionXml, XmlTaskResultPosition>, PositionFactory>()
        .AddScoped<IReferenceBookXmlFactory<ProcessingTypeXml, XmlTaskResultProcessingType>, ProcessingTypeFactory>()
        .AddScoped<IReferenceBookXmlFactory<ProductTypeXml, XmlTaskResultProductType>, ProductTypeFactory>()
        .AddScoped<IReferenceBookXmlFactory<ProgramTypeXml, XmlTaskResultProgramType>, ProgramTypeFactory>()
        .AddScoped<IReferenceBookXmlFactory<ShiftXml, XmlTaskResultShift>, ShiftFactory>()
        .AddScoped<IReferenceBookXmlFactory<SuspendReasonXml, XmlTaskResultSuspendReason>, SuspendReasonFactory>()
        .AddScoped<IReferenceBookXmlFactory<WorkCenterGroupXml, XmlTaskResultWorkCenterGroup>, WorkCenterGroupFactory>()
        .AddScoped<IReferenceBookXmlFactory<WorkScheduleTemplateXml, XmlTaskResultWorkScheduleTemplate>,
          ScheduleTemplateObjectFactory>()
        .AddScoped<IReferenceBookXmlFactory<TicketFilterXml, XmlTaskResultTicketFilter>, TicketFilterXmlFactory>()
        .AddScoped<IReferenceBookXmlFactory<TicketGroupXml, XmlTaskResultTicketGroup>, TicketGroupXmlFactory>()
        .AddScoped<IReferenceBookXmlFactory<TicketSourceXml, XmlTaskResultTicketSource>, TicketSourceXmlFactory>()
        .AddScoped<IReferenceBookXmlFactory<TicketTypeXml, XmlTaskResultTicketType>, TicketTypeXmlFactory>();
    }

    /// <summary>
    /// The three run services are transient. OperatorServerContainer is not registered as a type:
    /// ActivatorUtilities builds it with the provider of the newly created scope, so its
    /// constructor arguments are resolved there, and the result is exposed as a singleton under its
    /// own class.
    /// </summary>
    public static IServiceCollection AddOperator(this IServiceCollection serviceCollection)
    {
      return serviceCollection
        .AddTransient<IJobOperationRunService, JobOperationRunService>()
        .AddTransient<IJobCycleRunService, JobCycleRunService>()
        .AddTransient<IJobRunPeriodService, JobRunPeriodService>()
        // One container for every hub connection; the scoped job and ticket services it hands on come
        // from a scope of its own, as their database context refuses the root scope.
        .AddSingleton(x => ActivatorUtilities.CreateInstance<OperatorServerContainer>(x.CreateScope().ServiceProvider));
    }

    /// <summary>
    /// ReportBuildCoordinator and GeneratedReportsStore are singletons, so every request sees the
    /// same instance of each. ReportService and IReportSettingsService are scoped.
    /// LocalExcelReportBuilder is reachable only through its base class LocalReportBuilder.
    /// </summary>
    public static IServiceCollection AddReports(this IServiceCollection services)
    {
      services
        .AddSingleton<ReportBuildCoordinator>()
        .AddSingleton<GeneratedReportsStore>()
        .AddScoped<ReportService>()
        .AddSingleton<LocalReportBuilder, LocalExcelReportBuilder>()
        .AddTransient<IReportBuilderClient, ReportBuilderClient>();
      // The report template and report-task notifications (api/messages) reach their handlers here.
      services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(ReportNotification).Assembly));
      
      // ReportTemplateInfo is mapped from two DTOs, a plain one and a localized one, and each has
      // its own map setup. The explicit IEntityMapper and IDataObjectsEntityFactory registrations
      // for ReportTemplateInfoDto come after the mapping calls. With the built-in container, a
      // later registration of a service type is the one a single resolution returns.
      return services
        .WithDorsanexMapping<ReportMapSetup, ReportTemplateInfoDto, ReportTemplateInfo>()
        .WithDorsanexMapping<ReportLocalizedMapSetup, ReportTemplateLocalizedInfoDto,
          ReportTemplateInfo>()
        .AddScoped<IEntityMapper<ReportTemplateInfoDto, ReportTemplateInfo>, ReportMapper>()
        .AddScoped<IDataObjectsEntityFactory<ReportTemplateInfo, ReportTemplateInfoDto>, ReportEntityFactory>()
        .AddScoped<IReportSettingsService, ReportSettingsService>();
    }

    /// <summary>
    /// Collects the long-running host services under IRuntimeService. An enumeration yields them in
    /// this order, after SignalsScheduleNotifier, which AddDorsanexHostServices registers earlier.
    /// Two forms are used. A lambda forwards to a type registered elsewhere, so the listed object
    /// is the same singleton other code injects. A plain implementation type builds its own
    /// instance, separate from any other registration of that class.
    /// </summary>
    public static IServiceCollection AddRuntimeServices(this IServiceCollection serviceCollection)
    {
      // SignalService and SignalHandlerService are registered as their own classes in
      // AddDorsanexHostServices. If that registration were missing, GetRequiredService would throw
      // InvalidOperationException when the IRuntimeService list is first resolved.
      serviceCollection.AddSingleton<IRuntimeService>(c => c.GetRequiredService<SignalService>());
      serviceCollection.AddSingleton<IRuntimeService>(c =>
        c.GetRequiredService<SignalHandlerService>());

      // ITaskPostProcessor and TaskService come from AddImportTask. Forwarding resolves against
      // the built provider, so only their presence matters, not whether that helper is called
      // before or after this one.
      serviceCollection.AddSingleton<IRuntimeService>(c => c.GetRequiredService<ITaskPostProcessor>());
      serviceCollection.AddSingleton<IRuntimeService, FileSystemTaskSource>();
      serviceCollection.AddSingleton<IRuntimeService, RabbitTaskSource>();
      serviceCollection.AddSingleton<IRuntimeService>(c => c.GetRequiredService<TaskService>());
      serviceCollection.AddSingleton<IRuntimeService, EventExporterService>();
      serviceCollection.AddSingleton<IRuntimeService, DowntimeReasonWatcher>();
      // Forwards to the singleton from AddXmlExportDowntime, so the downtime exporter in this list
      // is the same object that export code injects.
      serviceCollection.AddSingleton<IRuntimeService>(c => c.GetRequiredService<IDowntimeExportService>());
      serviceCollection.AddSingleton<IRuntimeService, JobExportWatcher>();
      serviceCollection.AddSingleton<IRuntimeService, JobAutoTagService>();
      serviceCollection.AddSingleton<IRuntimeService, TicketNotifier>();
      serviceCollection.AddSingleton<IRuntimeService, TicketExportWatcher>();
      // EquipmentStatisticService is registered as a singleton in the large block of
      // AddDorsanexHostServices, and this entry shares that instance.
      serviceCollection.AddSingleton<IRuntimeService>(c => c.GetRequiredService<EquipmentStatisticService>());
      serviceCollection.AddSingleton<IRuntimeService, EquipmentSwitchedOffStatisticService>();
      serviceCollection.AddSingleton<IRuntimeService, WorkCenterStateSubscription>();
      serviceCollection.AddSingleton<IRuntimeService, ActiveJobSubscription>();
      serviceCollection.AddSingleton<IRuntimeService, ControlProgramsSubscription>();
      serviceCollection.AddSingleton<IRuntimeService, SubProgramsSubscription>();
      serviceCollection.AddSingleton<IRuntimeService, MaintenanceJournalService>();
      
      return serviceCollection;
    }

    /// <summary>
    /// All Signals2 services are singletons, including the Roslyn workspace manager and the
    /// IntelliSense classes, so one instance of each is shared by every caller for the container's
    /// lifetime.
    /// </summary>
    public static IServiceCollection AddSignal2(this IServiceCollection services)
    {
      services.AddSingleton<ISignals2FileScriptProvider, Signals2FileScriptProvider>();
      services.AddSingleton<ISignals2GitScriptProvider, Signals2GitScriptProvider>();
      services.AddSingleton<ISignals2UrlScriptProvider, Signals2UrlScriptProvider>();
      services.AddSingleton<ISignals2DbScriptProvider, Signals2DbScriptProvider>();

      // The three CRUD services are each registered under the base class closed over their own
      // script entity and DTO pair. A consumer selects one by asking for Signals2CrudServiceBase
      // with that exact pair.
      services.AddSingleton<Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto>,
        Signals2HandlerCrudService>();
      services.AddSingleton<Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto>,
        Signals2TriggerCrudService>();
      services.AddSingleton<Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto>,
        Signals2CommonCrudService>();

      services.AddSingleton<ISignals2ScriptService, Signals2ScriptService>();
      services.AddSingleton<ISignals2Scheduler, Signals2Scheduler>();
      services.AddSingleton<RoslynWorkspaceManager>();
      services.AddSingleton<CSharpIntelliSenseService>();
      services.AddSingleton<SignalsIntelliSenseReferences>();

      return services;
    }

    /// <summary>
    /// Every handler shares the service type XmlTaskHandlerBase. A consumer of
    /// IEnumerable&lt;XmlTaskHandlerBase&gt;, or of the Func that AddImportTask registers, gets all
    /// of them in this order, one instance per scope. Adding a handler needs only one line here.
    /// XmlTechnologyBuilder is the only entry registered under its own class rather than the
    /// handler base.
    /// </summary>
    public static IServiceCollection AddTaskHandlers(this IServiceCollection services)
    {
      return services
        .AddScoped<XmlTaskHandlerBase, BrigadeTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, DowntimeReasonTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, DowntimeReasonTypeTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, OvertimeReasonTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, PositionTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ProcessingTypeTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ProductTypeTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ProgramTypeTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ShiftTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, SuspendReasonTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, WorkCenterGroupTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ControlProgramTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ControlProgramVersionTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, SubprogramTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, SubprogramVersionTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ParameterSetTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, MultilineTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, ProductTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ProductVersionTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ImportExport.ScheduleTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, WorkScheduleTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, TicketFilterTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, TicketGroupTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, TicketSourceTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, TicketTypeTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, SecurityTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, ProductPackTasksHandler>()
        .AddScoped<XmlTechnologyBuilder>()
        .AddScoped<XmlTaskHandlerBase, TechnologyPackTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, TechnologyTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, TechnologyVersionTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, DefectTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ImportExport.ShiftTargetTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ImportExport.JobPoolTasksHandler>()
        .AddScoped<XmlTaskHandlerBase, ImportExport.ProductionOrderTaskHandler>()
        .AddScoped<XmlTaskHandlerBase, ImportExport.WorkOrderTaskHandler>();
    }

    /// <summary>
    /// Wires XML task import: the task sources, validation, preparation and transformation, the
    /// reflection-built task factory, the post-processor and TaskService. AddTaskHandlers and
    /// AddObjectFactories are chained at the end. FileSystemTaskSource and RabbitTaskSource form
    /// the ITaskSource list in that order.
    /// </summary>
    public static IServiceCollection AddImportTask(this IServiceCollection services)
    {
      // The Func is scoped and captures the provider that resolved it, so calling it returns the
      // handlers of that same scope, and repeated calls in one scope return the same handler
      // instances. Handlers are built when the Func is called, not when it is injected. Calling it
      // after its scope is disposed throws ObjectDisposedException.
      return services
        .AddSingleton<XmlTaskResultSerializer>()
        .AddSingleton<IXmlTaskMapper, XmlTaskMapper>()
        .AddScoped<Func<IEnumerable<XmlTaskHandlerBase>>>((IServiceProvider c) =>
          (Func<IEnumerable<XmlTaskHandlerBase>>)(() =>
            c.GetServices<XmlTaskHandlerBase>()))
        .AddScoped<ITaskHandlerResolver, TaskHandlerResolver>()
        .AddSingleton<ITaskValidator, DORSANEXTaskValidator>()
        .AddSingleton<IXmlTaskPrepareService, XmlTaskPrepareService>()
        .AddSingleton<IXmlTransformer, XmlTaskTransformer>()
        .AddSingleton<XmlTaskFactory>(serviceProvider => GetInitializedXmlTaskFactory(serviceProvider))
        .AddSingleton<MediaFileContainerInitializer>()
        .AddSingleton<FileContainerInitializer>()
        .AddSingleton<ITaskPostProcessor, TaskServicePostProcessor>()
        .AddSingleton<TaskService>()
        .AddTransient<IXmlTaskProfileProvider, TaskProfileProvider>()
        .AddSingleton<ITaskSource, FileSystemTaskSource>()
        .AddSingleton<ITaskSource, RabbitTaskSource>()
        .AddTaskHandlers()
        .AddObjectFactories();
    }

    /// <summary>
    /// Registers every non-abstract XmlTaskBase subtype from the assembly that holds
    /// DorsanexHostInitializer. Task types defined in other assemblies are not known to the factory.
    /// This runs once, because XmlTaskFactory is a singleton.
    /// </summary>
    private static XmlTaskFactory GetInitializedXmlTaskFactory(IServiceProvider serviceProvider)
    {
      // Because this runs inside a singleton factory, serviceProvider is the root provider, and
      // that is what the factory receives.
      var xmlTaskFactory = new XmlTaskFactory(serviceProvider);
      var ourAssembly = typeof(DorsanexHostInitializer).Assembly;
      var xmlTaskBaseType = typeof(XmlTaskBase);
      // Every type in the assembly is visited. If any type fails to load, GetTypes throws
      // ReflectionTypeLoadException and the first resolution of XmlTaskFactory fails with it.
      foreach (var t in ourAssembly.GetTypes())
      {
        // For example, a concrete class deriving from XmlTaskBase in this assembly is passed to
        // Register, while an abstract intermediate base is skipped, because IsAbstract is true for
        // it.
        if (!t.IsAbstract && xmlTaskBaseType.IsAssignableFrom(t))
        {
          xmlTaskFactory.Register(t);
        }
      }

      return xmlTaskFactory;
    }

    /// <summary>
    /// The technology component mapper is a shared singleton, and its service is created anew for
    /// each consumer.
    /// </summary>
    public static IServiceCollection AddTechnologyComponent(this IServiceCollection services)
    {
      services.AddSingleton<ITechnologyComponentMapper, TechnologyComponentMapper>();
      services.AddTransient<ITechnologyComponentService, TechnologyComponentService>();
      return services;
    }

    /// <summary>
    /// All four technology services are scoped, so within one scope each resolves to a single
    /// instance.
    /// </summary>
    public static IServiceCollection AddTechnology(this IServiceCollection services)
    {
      services.AddScoped<ITechnologyService, TechnologyService>();
      services.AddScoped<ITechnologyStageService, TechnologyStageService>();
      services.AddScoped<ITechnologyVersionService, TechnologyVersionService>();
      services.AddScoped<ITechnologyOperationService, TechnologyOperationService>();
      return services;
    }

    public static IServiceCollection AddXmlEventExport(this IServiceCollection services)
    {
      return services
        .AddSingleton<EventExporterService>();
    }

    /// <summary>
    /// IXmlSerializer&lt;&gt; is an open generic transient, so each request gets a new
    /// XmlSerializer&lt;T&gt; for the T asked for. The file-system and Rabbit senders are
    /// singletons.
    /// </summary>
    public static IServiceCollection AddXmlExport(this IServiceCollection services)
    {
      return services
        .AddTransient(typeof(IXmlSerializer<>), typeof(XmlSerializer<>))
        .AddTransient<IXmlExportDataProvider, XmlExportDataProvider>()
        .AddSingleton<IFileSystemSender, FileSystemSender>()
        .AddSingleton<IRabbitSender, RabbitSender>();
    }

    /// <summary>
    /// IExportBuilder closed over the downtime request and root types forwards to
    /// IDowntimeExportBuilder, so both requests yield XmlDowntimeExportBuilder. Both are transient,
    /// so each resolution still constructs a new builder. The export service itself is a singleton.
    /// </summary>
    public static IServiceCollection AddXmlExportDowntime(this IServiceCollection services)
    {
      return services
        .AddSingleton<IDowntimeExportService, DowntimeExportService>()
        .AddTransient<IDowntimeExportSender, DowntimeExportSender>()
        .AddTransient<IDowntimeExportBuilder, XmlDowntimeExportBuilder>()
        .AddTransient<IExportBuilder<DowntimeExportRequest, XmlDowntimeExportRoot>>(
          c => c.GetRequiredService<IDowntimeExportBuilder>())
        .AddTransient<IXmlExportDowntimeDataProvider, XmlExportDowntimeDataProvider>();
    }

    /// <summary>
    /// This follows the same pattern as the downtime export, for jobs. It also registers
    /// JobExportWatcher as its own singleton, which is separate from the JobExportWatcher entry
    /// that AddRuntimeServices adds under IRuntimeService.
    /// </summary>
    public static IServiceCollection AddXmlExportJob(this IServiceCollection services)
    {
      return services
        .AddSingleton<IJobExportService, JobExportService>()
        .AddTransient<IJobExportSender, JobExportSender>()
        .AddTransient<IJobExportBuilder, XmlJobExportBuilder>()
        .AddTransient<IExportBuilder<JobExportRequestBase, XmlExportJobRoot>>(
          c => c.GetRequiredService<IJobExportBuilder>())
        .AddTransient<IXmlExportJobDataProvider, XmlExportJobDataProvider>()
        .AddSingleton<JobExportWatcher>();
    }

    /// <summary>
    /// This follows the same pattern for tickets, with XmlExportTicketBuilder behind both builder
    /// interfaces and TicketExportWatcher registered as its own singleton.
    /// </summary>
    public static IServiceCollection AddXmlExportTicket(this IServiceCollection services)
    {
      return services
        .AddSingleton<ITicketExportService, TicketExportService>()
        .AddTransient<ITicketExportSender, TicketExportSender>()
        .AddTransient<ITicketExportBuilder, XmlExportTicketBuilder>()
        .AddTransient<IExportBuilder<TicketExportRequestBase, XmlExportTicketRoot>>(
          c => c.GetRequiredService<ITicketExportBuilder>())
        .AddTransient<IXmlExportTicketDataProvider, XmlExportTicketDataProvider>()
        .AddSingleton<TicketExportWatcher>();
    }

    /// <summary>
    /// Registers a client class, its authorization handler, and a named HttpClient whose base
    /// address comes from the microservice setting stored under microserviceName. The name is
    /// TClient's simple type name, so the configuration applies only to clients created under that
    /// name, and two client classes with the same simple name would share it.
    /// </summary>
    public static IServiceCollection AddMicroserviceClient<TClient,THttpMessageHandler>(this IServiceCollection services, string microserviceName) 
      where TClient : class
      where THttpMessageHandler : DelegatingHandler
    {
      // The handler is transient because IHttpClientFactory resolves a new handler each time it
      // builds a handler pipeline, and one handler instance cannot sit in two pipelines.
      services.AddTransient<THttpMessageHandler>();
      services.AddTransient<TClient>();
      // The configure callback runs each time a client with this name is created, not once. A
      // changed address in the stored settings therefore applies to the next client created.
      services.AddHttpClient(typeof(TClient).Name,
          (container, client) =>
          {
            var systemSession = container.GetRequiredService<ISystemSessionExecutor>();
            systemSession.Execute(() =>
            {
              // The settings repository is handed to the callback by IInScopeExecutor inside the
              // system session, so this code never resolves IMicroserviceSettingsRepository
              // itself.
              var microserviceSettingsService = container.GetRequiredService<IInScopeExecutor<IMicroserviceSettingsRepository>>();
              microserviceSettingsService.Execute(service =>
              {
                var microserviceSettings = service.GetByName(microserviceName);
                // For example, with microserviceName "Messenger", the setting stored under that
                // name supplies the Uri, and relative request paths on the client are resolved
                // against it.
                client.BaseAddress = microserviceSettings.AsUri();
              });
            });            
          })
        .AddHttpMessageHandler<THttpMessageHandler>();
      return services;
    }
    
    /// <summary>
    /// This works like the two-type overload and also exposes the client as TClientInterface,
    /// forwarding to the TClient registration. Both are transient, so each interface resolution
    /// builds a new TClient.
    /// </summary>
    public static IServiceCollection AddMicroserviceClient<TClientInterface, TClient, THttpMessageHandler>(this IServiceCollection services, string microserviceName) 
      where TClientInterface : class
      where TClient : class, TClientInterface
      where THttpMessageHandler : DelegatingHandler
    {
      services.AddTransient<THttpMessageHandler>();
      services.AddTransient<TClient>();
      services.AddTransient<TClientInterface, TClient>(c => c.GetRequiredService<TClient>());
      services.AddHttpClient(typeof(TClient).Name,
          (container, client) =>
          {
            var systemSession = container.GetRequiredService<ISystemSessionExecutor>();
            systemSession.Execute(() =>
            {
              var microserviceSettingsService = container.GetRequiredService<IInScopeExecutor<IMicroserviceSettingsRepository>>();
              microserviceSettingsService.Execute(service =>
              {
                var microserviceSettings = service.GetByName(microserviceName);
                // When no setting exists under the name, the null-conditional leaves BaseAddress
                // null. A request with a relative path on that client then throws
                // InvalidOperationException.
                client.BaseAddress = microserviceSettings?.AsUri();
              });
            });            
          })
        .AddHttpMessageHandler<THttpMessageHandler>();
      return services;
    }

    /// <summary>
    /// Wires a DTO that can be read but not created. A read-only repository is paired with a stub
    /// entity factory, so code that needs IDataObjectsEntityFactory still resolves, and the mapping
    /// is added through WithDorsanexMapping.
    /// </summary>
    public static IServiceCollection WithReadonlyMapping<TMapSetup, TDto, TEntity>(this IServiceCollection services)
      where TMapSetup : MapSetup<TEntity, TDto>
      where TDto : class, IIdContainer
      where TEntity : class, IIdContainer
    {
      // TDto and TEntity must both implement IIdContainer, and TMapSetup must be a MapSetup for
      // exactly this entity and DTO pair, so a mismatched setup does not compile. The repository
      // and stub factory are scoped.
      return services
        .AddScoped<IRepository<TDto>, ReadOnlyRepository<TDto, TEntity>>()
        .AddScoped<IDataObjectsEntityFactory<TEntity, TDto>, StubFactory<TEntity, TDto>>()
        .WithDorsanexMapping<TMapSetup, TDto, TEntity>();
    }
    
    /// <summary>
    /// It has no access modifier, so it is private to this class.
    /// SignalRSubscriptionsPerformanceCounters is one singleton, seen both as its own class and as
    /// ISignalRSubscriptionsMetrics through forwarding.
    /// </summary>
    static IServiceCollection AddMetrics(this IServiceCollection services)
    {
      return services
        .AddSingleton<IPerformanceCounterService, PerformanceCounterService>()
        .AddSingleton<FileIndicatorPerformanceCounters>()
        .AddSingleton<SignalRSubscriptionsPerformanceCounters>()
        .AddSingleton<ISignalRSubscriptionsMetrics>(a => a.GetRequiredService<SignalRSubscriptionsPerformanceCounters>())
        .AddSingleton<PerformanceCountersRegistryFactory>();
    }

    /// <summary>
    /// Registers the whole host in one pass and returns void, so it ends any chain. When a service
    /// type is registered more than once here or by a helper, a single resolution returns the last
    /// registration. Moving a block or a helper call can therefore change which implementation and
    /// lifetime consumers get, and it changes the order of every enumeration.
    /// </summary>
    public static void AddDorsanexHostServices(this IServiceCollection services)
    {
      // The work-center caches and the context services are singletons shared by all requests.
      // WorkCenterCacheWatcher becomes the first IEntityWatcher, because it is added before
      // RegisterIndicatorValidationService and AddEntityWatchers are called.
      services
        .AddTransient<DorsanexHostInitializer>()
        .AddWatcher<WorkCenterCacheWatcher>()
        .AddSingleton<WorkCenterByIdCache>()
        .AddSingleton<WorkCenterByDriverIdentifierCache>()
        .AddSingleton<IContextChangesNotifier, ContextChangesNotifier>()
        .AddSingleton<IContextStorageService, ContextStorageService>()
        .AddSingleton<IWorkCenterContextService, WorkCenterContextService>()
        .AddTransient<IControlProgramGridService, ControlProgramGridService>()
        .AddSingleton<IControlProgramUploadService, ControlProgramUploadService>()
        .AddTransient<IControlProgramUploadSaveService, ControlProgramUploadSaveService>()
        .AddTransient<IControlProgramUploadDataService, ControlProgramUploadDataService>()
        .AddSingleton<IControlProgramUploadCleanService, ControlProgramUploadCleanService>()
        .AddSingleton<IControlProgramUploadProgramComparerService, ControlProgramUploadProgramComparerService>();
      services.AddHistory();
      
      services.AddCompileService();

      // MessengerClient gets its base address from the microservice setting named "Messenger"
      // through the two-type AddMicroserviceClient. AddMetrics closes this chain.
      services
        .AddTransient<NotificationMessageTaskBuilder>()
        .AddTransient<NotificationMessageBuilder>()
        .AddSingleton<NotificationMessageSignalRNotifier>()
        .AddTransient<RecipientListBuilder>()
        .AddTransient<SignalHandlerAttachmentsBuilder>()
        .AddTransient<SignalHandlerParametersBuilder>()
        .AddSingleton<TelegramDeepLinkService>()
        .AddMicroserviceClient<MessengerClient, MessengerClientAuthorizationHandler>("Messenger")
        .AddMetrics();

      services.AddSignalR();
      // Localizer is registered through Type arguments, including the open generic
      // ILocalizationService<>, which is closed for each T. SignalService is one singleton reached
      // as its own class, as ISignalService and as ISignalUpdateService. An implementation-type
      // registration in its place would create a separate instance. SignalsScheduleNotifier joins
      // the IRuntimeService list here, ahead of those from AddRuntimeServices.
      services
        .AddSingleton(typeof(ILocalizationService), typeof(Localizer))
        .AddSingleton(typeof(ILocalizationService<>), typeof(Localizer<>))
        .AddSingleton<IndicatorNameService>()
        .AddSingleton<SignalHandlerService>()
        .AddSingleton<SignalService>()
        .AddSingleton<ISignalService>(x => x.GetRequiredService<SignalService>())
        .AddSingleton<ISignalUpdateService>(x => x.GetRequiredService<SignalService>())

        .AddSingleton<ISignalFireContextCollector, SignalFireContextCollector>()
        .AddScoped<ISignalFireContextFactory, SignalFireContextFactory>()
        .AddTransient<ISignalFireEventModelMapper, SignalFireEventModelMapper>()
        .AddSingleton<IRuntimeService, SignalsScheduleNotifier>()
        .AddSingleton<ISignalDeviceInfoCache, SignalDeviceInfoCache>()

        .AddSingleton<IRuleSuitabilityChecker, RuleSuitabilityChecker>()
        .AddSingleton<ISignalFactory, SignalFactory>()
        .AddSingleton<IDriverSignalFactory, DriverSignalFactory>()
        .AddSingleton<ISignalTriggerFactory, SignalTriggerFactory>()
        .AddSingleton<ILastEventInfoService, LastEventInfoService>()
        .AddScoped<ISignalEntityService, SignalEntityService>()
        .AddScoped<ISignalTriggerEntityService, SignalTriggerEntityService>()
        .AddScoped<ITimeTriggerEntityService, TimeTriggerEntityService>()
        .AddScoped<ISignalTimePeriodEntityService, SignalTimePeriodEntityService>()

        .AddSignal2()

        .AddSingleton<IExtraFieldsService, ExtraFieldsService>()
        .AddSingleton<EventExporterService>();
      // ServerManager is exposed as IServerManager, IServerDataResolver and IDorsanexChannelManagerResolver
      // through forwarding, so there is one instance for all.
      services.AddHostCleaning();
      // The chain ends with AddHttpClient, which returns an IHttpClientBuilder, so
      // DorsanexServerRequestAuthorizationHandler attaches only to the "DorsanexServer" named
      // client. That handler is transient for the same reason as the microservice handlers.
      // DorsanexHostSigningKeyStore is one singleton reached both as its own class and as its
      // interface.
      services
        .AddSingleton<IServerStatusService, ServerStatusService>()
        .AddSingleton<ServerManager>()
        .AddSingleton<IServerManager>(x => x.GetRequiredService<ServerManager>())
        .AddSingleton<IServerDataResolver>(x => x.GetRequiredService<ServerManager>())
        .AddSingleton<IDorsanexChannelManagerResolver>(x => x.GetRequiredService<ServerManager>())
        .AddSingleton<DriverDetectSubscriptionService>()
        .AddSingleton<SnapshotSubscriptionService>()
        .AddSingleton<StateSubscriptionService>()
        .AddSingleton<MachineStateSubscriptionService>()
        .AddSingleton<IDorsanexChannelManagerFactory, DorsanexChannelManagerFactory>()
        .AddMqttInterfaceClient()
        .AddKafkaInterfaceClient()
        .AddOpcUaInterfaceClient()
        .AddSingleton<DorsanexServerService>()
        .AddSingleton<IDorsanexServerEndpointProvider, DorsanexServerEndpointProvider>()
        .AddTransient<IDorsanexServerSettingsRestClient, DorsanexServerSettingsRestClient>()

        // Enrollment and token delivery.
        .AddSingleton<DorsanexHostSigningKeyStore>()
        .AddSingleton<IDorsanexHostSigningKeyStore>(x => x.GetRequiredService<DorsanexHostSigningKeyStore>())
        .AddSingleton<IDorsanexServerAccessTokenService, DorsanexServerAccessTokenService>()
        .AddTransient<IDorsanexServerEnrollmentClient, DorsanexServerEnrollmentClient>()
        .AddTransient<DorsanexServerRequestAuthorizationHandler>()
        .AddHttpClient("DorsanexServer")
        .AddHttpMessageHandler<DorsanexServerRequestAuthorizationHandler>();

      // The two control-program reference books that are only read go through WithReadonlyMapping,
      // so each gets a read-only repository and a stub factory. ParameterValidationService is
      // transient, while the set, program, work-center and bulk validation services are scoped.
      services
        .AddTransient<StructureUnitPathService>()
        .AddSingleton<IControlProgramAndVersionTaskService,ControlProgramAndVersionTaskService>()
        .AddSingleton<ISubprogramAndVersionTaskService, SubprogramAndVersionTaskService>()

        .AddSingleton<IControlProgramUploadCacheService, ControlProgramUploadCacheService>()
        .AddTransient<IControlProgramUploadService, ControlProgramUploadService>()
        .AddTransient<IControlProgramUploadSaveService, ControlProgramUploadSaveService>()
        .AddTransient<IControlProgramUploadDataService, ControlProgramUploadDataService>()
        .AddSingleton<IControlProgramUploadCleanService, ControlProgramUploadCleanService>()

        .AddTransient<IControlProgramService, ControlProgramAndVersionService>()
        .AddTransient<IControlProgramVersionService, ControlProgramVersionService>()
        .AddTransient<IControlProgramGridService, ControlProgramGridService>()
        .AddScoped<ISubprogramService, SubprogramService>()
        .AddScoped<ISubprogramVersionService, SubprogramVersionService>()
        .WithReadonlyMapping<ControlProgramProcessingTypeMapSetup, ControlProgramProcessingTypeModel,
          ReferenceBookOfControlProgramProcessingType>()
        .WithReadonlyMapping<ControlProgramTypeMapSetup, ControlProgramTypeModel, ReferenceBookOfControlProgramType>()
        .AddTransient<ParameterValidationService>()
        .AddScoped<ParameterSetValidationService>()
        .AddScoped<ControlProgramValidationService>()
        .AddScoped<WorkCenterValidationService>()
        .AddScoped<BulkParameterSetValidationService>()
        .AddTransient<IProductService, ProductAndVersionService>()
        .AddTransient<IProductTaskService, ProductAndVersionTaskService>()
        .AddTransient<IJobPoolTaskService, JobPoolTaskService>()
        .AddTransient<IShiftTargetTaskService, ShiftTargetTaskService>();
      services.AddEquipmentStaffServices();
      services
        .AddScoped<IControlProgramParametersSetService, ControlProgramParametersSetService>()
        .AddScoped<StartPageSettingsService>();
      services.RegisterParameterSetService();
      // After this call, the IEntityWatcher list runs: WorkCenterCacheWatcher, then the five
      // watchers added by RegisterIndicatorValidationService, then the three added by
      // AddEntityWatchers on the next line.
      services.RegisterIndicatorValidationService();
      // IEquipmentService, ISiteService and IDepartmentService bind through the using aliases to
      // the types in this namespace. The enterprise, equipment and site services are singletons,
      // while DepartmentService is scoped. The export helpers follow, and AddDataServices ends the
      // chain.
      services
        .AddSingleton<IEnterpriseService, EnterpriseService>()
        .AddSingleton<IStructuralUnitNotifier, StructuralUnitNotifier>()
        .AddSingleton<IEquipmentService, EquipmentService>()
        .AddSingleton<ISiteService, SiteService>()
        .AddScoped<IDepartmentService, DepartmentService>()
        .AddFileSystem()
        .AddEntityWatchers()
        .AddXmlExport()
        .AddXmlEventExport()
        .AddXmlExportJob()
        .AddXmlExportDowntime()
        .AddXmlExportTicket()
        .AddDataServices();
      services.AddScheduleServices();
      services.AddDiagramServices();
      services.AddUploadProgramServices();
      // AddRuntimeServices forwards to TaskService, ITaskPostProcessor, IDowntimeExportService and
      // EquipmentStatisticService. AddImportTask, AddXmlExportDowntime and the block below
      // register these. Forwarding resolves against the built provider, so their position relative
      // to this call does not matter.
      services
        .AddInitializers()
        .AddEventService()
        .AddImportTask()
        .AddDataMappers()
        .AddOperator()
        .AddAutoMapper()
        .AddKpi()
        .AddRuntimeServices()
        .AddTechnology()
        .AddTechnologyComponent()
        .AddJobComponent()
        .AddLifeCycle()
        .AddReports()
        .AddEntityMapper<ReferenceBookReasonsOfDowntimeDataMapper, ReferenceBookReasonsOfDowntime, ReferenceBookReasonsOfDowntimeData>()
        .AddSingleton<IEquipmentStateRecordService, EquipmentStateRecordService>()
        .AddSingleton<EquipmentSummaryService>()
        .AddTransient<IServerStatusDataSource, ServerStatusDataSource>()
        .AddSingleton<DashboardSignalRService>()
        .AddSingleton<SignalFireSignalRNotifier>()
        .AddSingleton<SignalStateSignalRNotifier>()
        .AddSingleton<ISettingsService, SettingsService>()
        .AddSingleton<IntegrationSettings>()
        .AddSingleton<IndicatorsSettings>()
        .AddTransient<SettingValidationRuleFactory>()
        .AddSingleton<IRootSettingConfig, DorsanexSettings>()
        .AddSingleton<DorsanexSettings>()
        .AddTransient<IHostSettingsService, HostSettingsService>()
        .AddSingleton<IEventLogService, EventLogService>()
        .AddSingleton<EventLogSubscriptions>()
        .AddSingleton<IndicatorSubscriptionService>()
        .AddSingleton<ISubProgramRecordService, SubProgramRecordService>()
        .AddSingleton<IDownloadProgramRecordService, DownloadProgramRecordService>()
        .AddSingleton<IMachineModeRecordService, MachineModeRecordService>()
        .AddSingleton<IMachineStateRecordService, MachineStateRecordService>()
        .AddSingleton<IProcessingProgramRecordService, ProcessingProgramRecordService>()
        .AddSingleton<IProductionConfirmDataService, ProductionConfirmDataService>();
      services.AddJobServices();
      services.AddTicketServices();
      // IDescriptionTagCollection has four implementations, and an enumeration gets them in this
      // order. DiagramCacheService is reached through a cast from IDiagramCacheService, so the
      // class and the interface share one instance; the cast throws InvalidCastException if the
      // interface registration points to another class. Each security interface maps to a Wrapper
      // class, and the class of the base name is registered as itself with the same lifetime.
      services
        .AddSingleton<ITitleService, TitleService>()
        .AddSingleton<IGridColumnService, GridColumnService>()
        .AddSingleton<ITagService, DescriptionTagService>()
        .AddSingleton<IDescriptionTagCollection, DefaultDescriptionTagCollection>()
        .AddSingleton<IDescriptionTagCollection, EventInfoDescriptionTagCollection>()
        .AddSingleton<IDescriptionTagCollection, IndicatorDescriptionTagCollection>()
        .AddSingleton<IDescriptionTagCollection, TicketNotifierDescriptionTagCollection>()
        .AddScoped<ISignalHelperService, SignalHelperService>()
        .AddScoped<IPossibleTriggerService, PossibleTriggerService>()
        .AddSingleton<IDiagramCacheService, DiagramCacheService>()
        .AddSingleton(x => (DiagramCacheService) x.GetRequiredService<IDiagramCacheService>())
        .AddScoped<IndicatorStateInfoService>()
        .AddTransient<PeriodService>()
        .AddTransient<EventLogDiagramManager>()
        .AddScoped<Analytics.AssessmentTimeAnalytics>()
        .AddSingleton<MachineStateDataService>()
        .AddSingleton<ExcelReportService>()
        .AddSingleton<IExcelReportTemplateService, ExcelReportTemplateService>()
        .AddTransient<IPredefinedExcelTemplateService, PredefinedExcelTemplateService>()
        .AddScoped<MaintenanceHelper>()
        .AddScoped<EquipmentStateHelper>()
        .AddScoped<EquipmentStatesWithDowntimeReasonsService>()
        .AddScoped<Analitycs.AnalitycsJobsInfoService>()
        .AddScoped<EquipmentStateWithReasonPerEquipmentAndJobService>()
        .AddScoped<Analitycs.DowntimeReasonsAssesmentService>()
        .AddScoped<Analitycs.AnalyticsProductionCalculator>()
        .AddScoped<Analitycs.EquipmentStateByStaffService>()
        .AddScoped<DepartmentStatesWithDowntimeReasonsService>()
        .AddTransient<IToolManagementEventService, ToolManagementEventService>()
        .AddScoped<Analitycs.IJobAnalyseService, Analitycs.JobAnalyseService>()
        .AddSingleton<Analitycs.JobAnalyseMapper>()
        .AddScoped<OutputAnalyticsService>()
        .AddScoped<OutputProductService>()
        .AddScoped<OutputProductByIntervalsService>()
        .AddScoped<IOutputProductionService, OutputProductionService>()
        .AddScoped<WorkCenterStatesByShiftsService>()
        .AddNotifications()
        .AddScoped<ProductLineStatisticDataService>()
        .AddScoped<PlanActualAnalyzeDataService>()
        .AddScoped<CycleAnalizeDataService>()
        .AddScoped<OperatorPersonalShiftReportService>()
        .AddScoped<AnalyticMetricsManager>()
        .AddScoped<JobReasonsDataService>()
        .AddScoped<ProcessingProgramAnalyticService>()
        .AddSingleton<EquipmentStatisticService>()
        .AddSingleton<IDriversCache, DriversCache>()
        .AddSingleton<IChannelExceptionProcessor, DORSANEXChannelManagerExceptionProcessor>()
        .AddSingleton<IndicatorProviderFactory>()
        .AddScoped<ISecurityAuditService, SecurityAuditService>()
        .AddEntityMapper<FileMapper<FileViewModel>, File, FileViewModel>()
        .AddEntityMapper<UserMapper<UserViewModel>, DorsanexUser, UserViewModel>()
        .AddEntityMapper<GroupMapper<GroupViewModel>, Group, GroupViewModel>()
        .AddEntityMapper<GroupIdNameMapper, Group, Contracts.IdNameModel>()
        .AddEntityMapper<PermissionMapper<PermissionViewModel>, PermissionBase, PermissionViewModel>()
        .AddEntityMapper<UserIdNameMapper, User, Contracts.IdNameModel>()
        .AddScoped<IPermissionRepository, PermissionRepository>()
        .AddScoped<IReadOnlyGridRepository<GroupViewModel>, GroupGridRepository>()
        .AddScoped<UserGridRepository>()
        .AddScoped<UserGridMapper>()
        .AddScoped<UserRepository>()
        .AddScoped<IPermissionEditService, PermissionEditService>()
        .AddScoped<ISecurityDataHelper, SecurityDataHelper>()
        .AddTransient<ILdapService, LdapService>()
        .AddSingleton<IPermissionMapper, Security.PermissionMapper>()
        .AddSingleton<IUserMapper, UserMapper>()
        .AddSingleton<IUserFactory, UserFactory>()
        .AddSingleton<ITokenPermissionsService, TokenPermissionsService>()
        .AddScoped<ISecuritySignInService, SecuritySignInServiceWrapper>()
        .AddScoped<SecuritySignInService>()
        .AddSingleton<IPermissionService, PermissionService>()
        .AddSingleton<ISecurityManagmentService, SecurityManagmentServiceWrapper>()
        .AddSingleton<SecurityManagmentService>()
        .AddTransient<ISecurityDataService, SecurityDataService>()
        .AddSingleton<ISecurityService, SecurityServiceWrapper>()
        .AddSingleton<ISecurityPermissionService, SecurityPermissionService>()
        .AddSingleton<SecurityService>()
        .AddSingleton<IUserStore, UserStore>()
        .AddSingleton<IDashboardMapper, DashboardMapper>()
        .AddSingleton<IDashboardDataService, DashboardDataService>()
        .AddScoped<Analitycs.EquipmentStatesWithDowntimeInfoGanttDataSource>()
        .AddScoped<Analitycs.ErrorMessagesGanttDataSource>()
        .AddScoped<Analitycs.ProcessingProgramGanttDataSource>()
        .AddScoped<Analitycs.MachineModesGanttDataSource>()
        .AddScoped<Analitycs.SubProgramsGanttDataSource>()
        .AddScoped<Analitycs.IMaintenanceGanttDataSource, Analitycs.MaintenanceGanttDataSource>()
        .AddScoped<Analitycs.ChannelStatesGanttDataSource>()
        .AddScoped<Analitycs.IIndicatorGanttDataSource, Analitycs.IndicatorGanttDataSource>()
        .AddScoped<Analitycs.JobGantDataSource>()
        .AddScoped<Analitycs.JobGantDataSource>()
        .AddScoped<Analitycs.JobTimelineDataSource>()
        .AddScoped<TicketsGanttDataSource>()
        .AddScoped<ForemenGanttDataSource>()
        .AddScoped<PersonalShiftsGanttDataSource>()
        .AddScoped<OperatorsGanttDataSource>()
        .AddScoped<Analitycs.JobDetailGanttDataSource>()
        .AddScoped<Analitycs.ProductReleaseGanttDataSource>()
        .AddScoped<ProgramUploadsGanttDataSource>()
        .AddScoped<SignalRecordsGanttDataSource>()
        .AddSingleton<ReferenceBookHelper>()
        .AddSingleton<TaskRunner>()
        .AddSingleton<TaskHelper>()
        .AddSingleton<IEventConverterManager, EventConverterManager>()
        .AddScoped<Analytics.Interfaces.IGanttService, Analytics.GanttService>()
        .AddSingleton<SuitableProductProgramTechnologyCache>()
        .AddSingleton<ISuitableProductProgramTechnologyCache>(x =>
          x.GetRequiredService<SuitableProductProgramTechnologyCache>())
        .AddSingleton<ProductionDataService>()
        .AddSingleton<PredefinedDataService>()

        .AddTransient<DocumentLinkLoader>()
        .AddTransient<MediaService>()
        .AddTransient<ILinkMediaProvider, LinkMediaProvider>()
        .AddTransient<MediaConverter>()

        .AddSingleton<IIndicatorContext, IndicatorContext>()
        .AddTransient<FilterPeriodResolver>()
        .AddTransient<IDateFilterService, DateFilterService>()
        .AddSingleton<TechnologyStageModelProvider>()
        .AddTransient<JobMapper>();
      services.AddForemanShiftServices();
      services.AddTransient<JobTechnologyOperationRunMapper>();
      services.AddPersonalShiftServices();
      // MicroserviceAccessTokenStorage is one singleton behind
      // Security.IApplicationAccessTokenStorage and IMicroserviceAccessTokenStorage, so both
      // interfaces reach the same object. The custom action and timer services are singletons.
      services
        .AddSingleton<ICustomActionService, CustomActionService>()
        .AddSingleton<MicroserviceAccessTokenStorage>()
        .AddSingleton<Security.IApplicationAccessTokenStorage>(x => x.GetRequiredService<MicroserviceAccessTokenStorage>())
        .AddSingleton<IMicroserviceAccessTokenStorage>(x => x.GetRequiredService<MicroserviceAccessTokenStorage>())
        .AddSingleton<ICustomTimerService, CustomTimerService>()
        .AddTransient<IAvailabilitySettingsService, AvailabilitySettingsService>();
      services.RegisterReferenceBookFactories();
      services.RegisterReferenceBookRepositories();
      services.RegisterAuditService();
      services.RegisterGridProfileService();
      services.AddDorsanexDataObjects(x => new DomainConfiguration());
      services.AddMicroserviceSettingsInfrastructure();
      // DelayedMicroserviceSynchronizationService is a hosted service. The generic host starts it
      // with the application and stops it on shutdown, in registration order among hosted
      // services. The storage services and ApprovalRepository are singletons, while
      // ApprovalService is transient.
      services
        .AddHostedService<DelayedMicroserviceSynchronizationService>()
        .AddScoped<CookieSignInService>()
        .AddSingleton<Security.ICookieSignInServiceFactory, CookieSignInServiceFactory>()
        .AddSingleton<IStorageZoneService, StorageZoneService>()
        .AddSingleton<IStorageLocationService, StorageLocationService>()
        .AddSingleton<IStorageUnitService, StorageUnitService>()
        .AddSingleton<ApprovalNotificationService>()
        .AddSingleton<ApprovalRepository>()
        .AddTransient<ApprovalService>()
        .AddScoped<ProcessingProgramUsefulTimePercentAnalyticService>()
        .AddDefects()
        .AddTransient<ControlProgramDataService>()
        .AddSingleton<IRouteManager, RouteManager>()
        .AddSingleton<IApplicationVersionProvider, ApplicationVersionProvider>();
      services.AddLicense<DorsanexHostLicenseValidator>();
      services
        .AddSingleton<LicenseServiceNotifier>()
        .AddTransient<ILicenseService, LicenseService>()
        .AddTransient<ILocalizationSettingsService, LocalizationSettingsService>();
      services.AddScim();
      services.AddEnterpriseStructure();
      services.AddHostDailyTasks();
      // AddMemoryCache uses TryAdd, so calling it again elsewhere leaves the single IMemoryCache
      // singleton in place.
      services
        .AddMemoryCache()
        .AddSingleton<IDriverStateFieldsRegistry, DriverStateFieldsRegistry>()
        .AddScoped<EnterpriseStructureProvider>();
    }

    /// <summary>
    /// Every audit service is a singleton. IAuditAdapter&lt;&gt; is an open generic, closed for
    /// each audited type. The three descriptors are keyed by their model type. The four
    /// IAuditModelAction entries form an enumeration in the order listed here.
    /// </summary>
    private static void RegisterAuditService(this IServiceCollection services)
    {
      services
        .AddSingleton<IAuditServiceFactory, AuditServiceFactory>()
        .AddSingleton<IAuditService, AuditService>()
        .AddSingleton<AuditMetrics>()
        .AddSingleton<IAuditStrategyFactory, AuditStrategyFactory>()
        .AddSingleton(typeof(IAuditAdapter<>), typeof(AuditAdapter<>))
        .AddSingleton<IAuditDescriptor<UserActionModel>, UserActionsAuditDescriptor>()
        .AddSingleton<IAuditDescriptor<UserSessionRecordModel>, UserSessionAuditDescriptor>()
        .AddSingleton<IAuditDescriptor<SecurityAuditActionModel>, SecurityAuditActionDescriptor>()
        .AddSingleton<IAuditRegisterService, AuditRegisterService>()
        .AddSingleton<IAuditPrepareActionService, AuditPrepareActionService>()
        .AddSingleton<IAuditActionContextGetter, AuditActionContextGetter>()
        .AddSingleton<IAuditModelAction, SignalRAuditAction>()
        .AddSingleton<IAuditModelAction, PermissionEditHideArgumentsAuditAction>()
        .AddSingleton<IAuditModelAction, LoginLogoutAuditAction>()
        .AddSingleton<IAuditModelAction, HideArgumentsAuditAction>();
    }
    
    /// <summary>
    /// Wires repositories, factories and mappers for each reference book through the shared entity
    /// helpers, then calls AddDowntimeServices. Some entities appear with more than one view type,
    /// each with its own mapper. For example, ReferenceBookOfThreeDModel uses a base view through
    /// AddEntityWithExtraFields and a full view through AddReadEntity. Downtime reasons are
    /// assembled from a dedicated repository, a read entity, a factory and a mapper rather than one
    /// combined helper.
    /// </summary>
    public static void RegisterReferenceBookRepositories(this IServiceCollection services)
    {
      // ThresholdDescriptor is assembled from parts: one factory, a view mapper and a grid mapper,
      // plus a RepositoryBase registered as its concrete closed type. A consumer must inject
      // exactly RepositoryBase<ThresholdDescriptor, ThresholdDescriptorViewModel,
      // ThresholdDescriptorBaseModel>.
      services
        .AddEntityFactory<
          ThresholdDescriptorFactory,
          ThresholdDescriptor,
          ThresholdDescriptorBaseModel>()
        .AddEntityMapper<
          ThresholdDescriptorViewMapper,
          ThresholdDescriptor,
          ThresholdDescriptorViewModel>()
        .AddEntityMapper<
          ThresholdDescriptorGridMapper,
          ThresholdDescriptor,
          ThresholdDescriptorGridModel>()
        .AddScoped<RepositoryBase<ThresholdDescriptor, ThresholdDescriptorViewModel,
          ThresholdDescriptorBaseModel>>()

        .AddReadEntity<MeasureUnit, MeasureUnitViewModel, MeasureUnitMapper<MeasureUnitViewModel>>()

        .AddEntityWithGrid<
          Measure,
          MeasureViewModel,
          MeasureInputModel,
          MeasureFactory<MeasureInputModel>,
          MeasureMapper<MeasureViewModel>
        >()
        .AddEntityWithExtraFields<
          ProductVersion,
          ProductVersionViewModel,
          ProductVersionInputModel,
          ProductVersionFactory<ProductVersionInputModel>,
          ProductVersionMapper<ProductVersionViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfProducts,
          ProductViewModel,
          ProductInputModel,
          ProductFactory<ProductInputModel>,
          ProductMapper<ProductViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfSubprograms,
          SubprogramViewModel,
          SubprogramInputModel,
          SubprogramFactory<SubprogramInputModel>,
          SubprogramMapper<SubprogramViewModel>
        >()
        .AddEntityMapper<SubprogramIdNameModelMapper, ReferenceBookOfSubprograms, Contracts.IdNameModel>()
        .AddEntityWithExtraFields<
          SubprogramVersion,
          SubprogramVersionViewModel,
          SubprogramVersionInputModel,
          SubprogramVersionFactory<SubprogramVersionInputModel>,
          SubprogramVersionMapper<SubprogramVersionViewModel>
        >()
        .AddReadEntity<SubprogramVersion, SubprogramVersionViewModel, SubprogramVersionMapper<SubprogramVersionViewModel>>()
        .AddEntityWithExtraFields<
          VersionOfControlProgram,
          ControlProgramVersionViewModel,
          ControlProgramVersionInputModel,
          ControlProgramVersionFactory<ControlProgramVersionInputModel>,
          ControlProgramVersionMapper<ControlProgramVersionViewModel>
        >()
        .AddReadEntity<VersionOfControlProgram, ControlProgramVersionViewModel, ControlProgramVersionMapper<ControlProgramVersionViewModel>>()
        .AddEntityWithExtraFields<
          ReferenceBookOfControlPrograms,
          ControlProgramViewModel,
          ControlProgramInputModel,
          ControlProgramFactory<ControlProgramInputModel>,
          ControlProgramMapper<ControlProgramViewModel>
        >()
        .AddEntityWithExtraFields<
          ValueRange,
          ValueRangeViewModel,
          ValueRangeInputModel,
          ValueRangeFactory<ValueRangeInputModel>,
          ValueRangeMapper<ValueRangeViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfThreeDModel,
          ThreeDimensionalModelBaseViewModel,
          ThreeDimensionalModelInputModel,
          ThreeDimensionalModelFactory<ThreeDimensionalModelInputModel>,
          ThreeDimensionalBaseModelMapper<ThreeDimensionalModelBaseViewModel>
        >()
        .AddReadEntity<ReferenceBookOfThreeDModel, ThreeDimensionalModelViewModel, ThreeDimensionalModelMapper>()
        .AddScoped<IStructureProfileRepository<StructureProfileViewModel, StructureProfileInputModel>,
          StructureProfileRepository<StructureProfileViewModel, StructureProfileInputModel>>()
        .AddScoped<IGetStructureProfileForUserService, GetStructureProfileForUserService>()
        .AddEntityMapper<StructureProfileMapper<StructureProfileViewModel>, StructureSelectorTemplate,
          StructureProfileViewModel>()
        .AddEntityFactory<StructureProfileFactory<StructureProfileInputModel>, StructureSelectorTemplate,
          StructureProfileInputModel>()
        .AddEntityMapper<PositionBaseMapper, ReferenceBookOfPositions, PositionBaseViewModel>()
        .AddEntityWithExtraFields<
          ReferenceBookOfPositions,
          PositionViewModel,
          PositionInputModel,
          PositionFactory<PositionInputModel>,
          PositionMapper<PositionViewModel>
        >()
        .AddEntityWithExtraFields<
          UnderproductionReason,
          UnderproductionReasonViewModel,
          UnderproductionReasonInputModel,
          UnderproductionReasonFactory<UnderproductionReasonInputModel>,
          UnderproductionReasonMapper<UnderproductionReasonViewModel>
        >()
        .AddEntityWithExtraFields<
          OperationRunSuspendReason,
          SuspendingSkippingOperationReasonViewModel,
          SuspendingSkippingOperationReasonInputModel,
          SuspendingSkippingOperationReasonFactory<SuspendingSkippingOperationReasonInputModel>,
          SuspendingSkippingOperationReasonMapper<SuspendingSkippingOperationReasonViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookReasonsOfOvertime,
          ExceedingTimeReasonViewModel,
          ExceedingTimeReasonInputModel,
          ExceedingTimeReasonFactory<ExceedingTimeReasonInputModel>,
          ExceedingTimeReasonMapper<ExceedingTimeReasonViewModel>
        >()
        .AddEntityWithExtraFields<
          MessageTemplate,
          MessageTemplateViewModel,
          MessageTemplateInputModel,
          MessageTemplateFactory<MessageTemplateInputModel>,
          MessageTemplateMapper<MessageTemplateViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfBrigade,
          BrigadeViewModel,
          BrigadeInputModel,
          BrigadeFactory<BrigadeInputModel>,
          BrigadeMapper<BrigadeViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfProductType,
          ProductTypeViewModel,
          ProductTypeInputModel,
          ProductTypeFactory<ProductTypeInputModel>,
          ProductTypeMapper<ProductTypeViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfControlProgramType,
          ControlProgramTypeViewModel,
          ControlProgramTypeInputModel,
          ControlProgramTypeFactory<ControlProgramTypeInputModel>,
          ControlProgramTypeMapper<ControlProgramTypeViewModel>
        >()
        .AddEntityMapper<WorkCenterGroupIdNameMapper<Contracts.IdNameModel>, ReferenceBookOfGroupOfWorkingCenters,
          Contracts.IdNameModel>()
        .AddEntityWithExtraFields<
          ReferenceBookOfGroupOfWorkingCenters,
          WorkCenterGroupViewModel,
          WorkCenterGroupInputModel,
          WorkCenterGroupFactory<WorkCenterGroupInputModel>,
          WorkCenterGroupMapper<WorkCenterGroupViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfControlProgramTag,
          ControlProgramMetaTagViewModel,
          ControlProgramMetaTagInputModel,
          ControlProgramMetaTagFactory<ControlProgramMetaTagInputModel>,
          ControlProgramMetaTagMapper<ControlProgramMetaTagViewModel>
        >()
        .AddEntityWithExtraFields<
          ReferenceBookOfControlProgramProcessingType,
          ProcessingTypeViewModel,
          ProcessingTypeInputModel,
          ProcessingTypeFactory<ProcessingTypeInputModel>,
          ProcessingTypeMapper<ProcessingTypeViewModel>
        >()
        .AddScoped<IDowntimeReasonRepository<DowntimeReasonViewModel, DowntimeReasonInputModel>,
          DowntimeReasonRepository<DowntimeReasonViewModel, DowntimeReasonInputModel>>()
        .AddReadEntity<ReferenceBookReasonsOfDowntime, DowntimeReasonViewModel,
          DowntimeReasonMapper<DowntimeReasonViewModel>>()
        .AddEntityFactory<DowntimeReasonFactory<DowntimeReasonInputModel>, ReferenceBookReasonsOfDowntime,
          DowntimeReasonInputModel>()
        .AddEntityMapper<DowntimeReasonMapper<DowntimeReasonViewModel>, ReferenceBookReasonsOfDowntime,
          DowntimeReasonViewModel>()
        .AddEntityWithExtraFields<
          ReferenceBookOfDowntimeReasonType,
          DowntimeReasonTypeViewModel,
          DowntimeReasonTypeInputModel,
          DowntimeReasonTypeFactory<DowntimeReasonTypeInputModel>,
          DowntimeReasonTypeMapper<DowntimeReasonTypeViewModel>
        >()
        .AddReadEntity<ReferenceBookOfProducts, ProductBaseViewModel, ProductMapperBase>()
        .AddEntityMapper<ProductTypeBaseMapper, ReferenceBookOfProductType, ProductTypeBaseViewModel>()
        .AddEntityMapper<SubprogramToParametersSetLinkMapper<Contracts.IdNameModel>, SubprogramToParametersSetLink, Contracts.IdNameModel>()
        .AddEntityMapper<VersionOfControlProgramToParametersSetLinkMapper<Contracts.IdNameModel>, VersionOfControlProgramToParametersSetLink, Contracts.IdNameModel>()
        .AddEntityMapper<SubprogramToControlProgramVersionLinkMapper, SubprogramToControlProgramVersionLink, ControlProgramVersionLinkToSubprogramViewModel>()
        .AddEntityMapper<ProcessingTypeBaseMapper<ProcessingTypeBaseViewModel>, ReferenceBookOfControlProgramProcessingType,
          ProcessingTypeBaseViewModel>()
        .AddEntityMapper<ControlProgramTypeBaseMapper<ControlProgramTypeBaseViewModel>, ReferenceBookOfControlProgramType, ControlProgramTypeBaseViewModel>()
        .AddEntityMapper<ThreeDimensionalModelFileMapper, ThreeDModelFile, ThreeDimensionalModelFile>()
        .AddEntityMapper<DorsanexUserMapper<DorsanexUserModel>, DorsanexUser, DorsanexUserModel>()
        .AddEntityMapper<StorageZoneMapper<Contracts.IdNameModel>, StorageZone, Contracts.IdNameModel>()
        .AddEntityMapper<DepartmentMapper<Contracts.IdNameModel>, DORSANEXDepartment, Contracts.IdNameModel>()
        .AddEntityMapper<WorkCenterWithPathMapper, Equipment, Contracts.EquipmentWithPath>()
        .AddEntityMapper<WorkCenterMapper<Contracts.IdNameModel>, Equipment, Contracts.IdNameModel>()
        .AddEntityMapper<ServerMapper<Contracts.IdNameModel>, Server, Contracts.IdNameModel>()
        .AddTransient<ISortOrderGetter, SortOrderGetter>()
        .AddTransient<IRepositoryExceptionBuilder, RepositoryExceptionBuilder>();
      services.AddDowntimeServices();
    }

    /// <summary>
    /// ReferenceBookFactory is transient and registered as its own class. Each of the seventeen
    /// creators below is registered under ReferenceBookCreator closed over its reference book type,
    /// so there is one creator per type.
    /// </summary>
    private static void RegisterReferenceBookFactories(this IServiceCollection services)
    {
      services.AddTransient<ReferenceBookFactory>();
      services.RegisterReferenceBookFactory<OperationRunSuspendReason, OperationRunSuspendReasonCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfBrigade, ReferenceBookOfBrigadeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfControlProgramProcessingType, ReferenceBookOfControlProgramProcessingTypeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfProducts, ReferenceBookOfProductsCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfControlPrograms, ReferenceBookOfControlProgramsCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfSubprograms, ReferenceBookOfSubprogramsCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfControlProgramTag, ReferenceBookOfControlProgramTagCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfControlProgramType, ReferenceBookOfControlProgramTypeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfDowntimeReasonType, ReferenceBookOfDowntimeReasonTypeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfGroupOfWorkingCenters, ReferenceBookOfGroupOfWorkingCentersCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfPositions, ReferenceBookOfPositionsCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookOfProductType, ReferenceBookOfProductTypeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookReasonsOfDowntime, ReferenceBookReasonsOfDowntimeCreator>();
      services.RegisterReferenceBookFactory<ReferenceBookReasonsOfOvertime, ReferenceBookReasonsOfOvertimeCreator>();
      services.RegisterReferenceBookFactory<ValueRange, ValueRangeCreator>();
      services.RegisterReferenceBookFactory<UnderproductionReason, UnderproductionReasonCreator>();
      services.RegisterReferenceBookFactory<MessageTemplate, MessageTemplateCreator>();
    }

    /// <summary>
    /// The new() constraint limits TReferenceBook to types with a public parameterless constructor.
    /// TFactory must derive from ReferenceBookCreator of that same type, so pairing a creator with
    /// the wrong reference book does not compile.
    /// </summary>
    private static void RegisterReferenceBookFactory<TReferenceBook, TFactory>(this IServiceCollection services)
      where TReferenceBook : ReferenceBookBase, new()
      where TFactory : ReferenceBookCreator<TReferenceBook>
    {
      services
        .AddTransient<ReferenceBookCreator<TReferenceBook>, TFactory>();
    }
    
    /// <summary>
    /// GridProfile has three mappers, one for each model shape: base, full and grid. The profile
    /// service is transient.
    /// </summary>
    private static void RegisterGridProfileService(this IServiceCollection services)
    {
      services
        .AddTransient<IGridProfileService, GridProfileService>()
        .AddEntityMapper<GridProfileBaseMapper, GridProfile, GridProfileBaseModel>()
        .AddEntityMapper<GridProfileMapper, GridProfile, GridProfileModel>()
        .AddEntityMapper<GridProfileGridMapper, GridProfile, GridProfileGridModel>();
    }
    
    /// <summary>
    /// Parameter sets and parameters each get a RepositoryBase registered as its concrete closed
    /// type. For parameter sets, ParameterSetBaseModel serves as both the view and the input type,
    /// so the factory and the view mapper work with that one model. Parameters have separate view,
    /// input and id-name shapes.
    /// </summary>
    private static void RegisterParameterSetService(this IServiceCollection services)
    {
      services
        .AddTransient<IParameterSetService, ParameterSetService>()
        .AddScoped<RepositoryBase<ControlProgramParametersSet, ParameterSetBaseModel, ParameterSetBaseModel>>()
        .AddEntityFactory<ParameterSetFactory, ControlProgramParametersSet, ParameterSetBaseModel>()
        .AddEntityMapper<ParameterSetViewMapper, ControlProgramParametersSet, ParameterSetBaseModel>()
        .AddTransient<IParameterService, ParameterService>()
        .AddScoped<RepositoryBase<ControlProgramParameter, ParameterViewModel, ParameterInputModel>>()
        .AddEntityFactory<ParameterFactory, ControlProgramParameter, ParameterInputModel>()
        .AddEntityMapper<ParameterViewMapper, ControlProgramParameter, ParameterViewModel>()
        .AddEntityMapper<ParameterIdNameMapper, ControlProgramParameter, Contracts.IdNameModel>()
        .AddTransient<IParameterRedefinitionService, ParameterRedefinitionService>()
        .AddEntityMapper<ParameterRedefinitionViewMapper, ControlProgramParameterRedefinition,
          ParameterRedefinitionBaseModel>();
    }
    
    /// <summary>
    /// IReadEntityRepository&lt;&gt; is an open generic scoped registration, so any entity type can
    /// be read through it. Five watchers join the IEntityWatcher list here, each added together
    /// with the singleton caches or services of its group. All caches and services are created
    /// once, on first resolution, by the root provider.
    /// </summary>
    private static void RegisterIndicatorValidationService(this IServiceCollection services)
    {
      services
        .AddScoped(typeof(IReadEntityRepository<>), typeof(ReadDataObjectsRepository<>));
      // The cache is a singleton, so one instance lives for the whole container. Its watcher is
      // transient, like every AddWatcher entry.
      services
        .AddWatcher<IndicatorToWorkCenterCacheWatcher>()
        .AddSingleton<IndicatorToWorkCenterCache>();
      services
        .AddWatcher<IndicatorToParameterCacheWatcher>()
        .AddSingleton<IndicatorToParameterFactory>()
        .AddSingleton<IndicatorToParameterCache>();
      services
        .AddWatcher<ThresholdDescriptorCacheWatcher>()
        .AddSingleton<ThresholdDescriptorCache>();
      // WorkCenterSettingsWatcher is followed by the state registers and the validation, journal
      // and events-heap services, all of them singletons.
      services
        .AddWatcher<WorkCenterSettingsWatcher>()
        .AddSingleton<WorkCenterStateRegister>()
        .AddSingleton<ChannelStateRegister>()
        .AddSingleton<ThresholdIndicatorService>()
        .AddSingleton<IndicatorValidationService>()
        .AddSingleton<IndicatorValidationJournalService>()
        .AddSingleton<ValidationEventsHeapService>();
      // The subscription service and its three notifiers are singletons, and their watcher is the
      // last of the five watchers added in this method.
      services
        .AddWatcher<IndicatorValidationSubscriptionServiceWatcher>()
        .AddSingleton<IndicatorValidationSubscriptionService>()
        .AddSingleton<IndicatorValidationStateNotifier>()
        .AddSingleton<IndicatorValidationStatusNotifier>()
        .AddSingleton<IndicatorValidationNotificationService>();
    }
  }
}
