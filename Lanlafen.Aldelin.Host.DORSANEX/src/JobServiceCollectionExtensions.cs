/*
 * Registers the job, shift target, production order, work order and planning services with the
 * dependency injection container in one fluent chain. The runtime and notification services are
 * singletons, so one instance serves the whole application; all the others are scoped and get one
 * instance per scope. Several services are registered only by their concrete type, so consumers
 * must request that class rather than an interface. ProductionOrder is registered through both
 * AddEntityWithGrid and AddReadEntity, with the same mapper.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class JobServiceCollectionExtensions
{
  public static void AddJobServices(this IServiceCollection services)
  {
    // A singleton registered here must not take a scoped service in its constructor, or it would
    // keep that instance beyond its scope.
    services
      .AddSingleton<IRuntimeService, JobRuntimeService>()
      .AddScoped<IJobService, JobService>()
      .AddSingleton<IJobNotificationService, JobNotificationService>()
      .AddScoped<IJobPoolService, JobPoolService>()
      .AddScoped<IJobPoolTaskService, JobPoolTaskService>()
      .AddScoped<ShiftTargetService>()
      .AddScoped<IShiftTargetTaskService, ShiftTargetTaskService>()
      .AddSingleton<IShiftTargetNotificationService, ShiftTargetNotificationService>()
      .AddScoped<IDocumentLinkService, DocumentLinkService>()
      .AddScoped<IJobDependencyService, JobDependencyService>()
      .AddScoped<IJobTagService, JobTagService>()
      .AddEntityWithGrid<ProductionOrder, ProductionOrderViewModel, ProductionOrderInputModel,
        ProductionOrderFactory<ProductionOrderInputModel>, ProductionOrderMapper>()
      .AddReadEntity<ProductionOrder, ProductionOrderViewModel, ProductionOrderMapper>()
      .AddScoped<ProductionOrderService>()
      .AddEntityWithGrid<WorkOrder, WorkOrderViewModel, WorkOrderInputModel, WorkOrderFactory<WorkOrderInputModel>,
        WorkOrderMapper>()
      .AddScoped<WorkOrderService>()
      .AddEntityWithGrid<WorkOrderItem, WorkOrderItemViewModel, WorkOrderItemInputModel,
        WorkOrderItemFactory<WorkOrderItemInputModel>, WorkOrderItemMapper>()
      .AddScoped<IWorkOrderItemService, WorkOrderItemService>()
      .AddScoped<ProductionTreeService>()
      .AddScoped<JobCardProvider>()
      .AddScoped<JobAvailableActionsProvider>()
      .AddScoped<IWorkCenterJobPlanningService, WorkCenterJobPlanningService>()
      .AddScoped<IJobPlanningTimeInfoService, JobPlanningTimeInfoService>()
      .AddScoped<ICreateJobsForWorkCentersService, CreateJobsForWorkCentersService>()
      ;
  }
}
