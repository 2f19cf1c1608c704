/*
 * Picks the handler object for an incoming XML task. Handlers come from a provider delegate that
 * runs on the first Resolve and are cached in a dictionary keyed by each handler's concrete type.
 * A type-pattern switch then maps the task's type to the handler type to look up. Two failures end
 * in NotSupportedException, each with its own log message: a task type with no switch arm, and an
 * arm whose handler type the provider did not supply. The shown handlers' Process methods then
 * switch on the same task types the resolver matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TaskHandlerResolver : ITaskHandlerResolver
{
  /// <summary>
  /// Null until the first Resolve; afterwards maps each handler's runtime type to its instance.
  /// Keys are exact types, so a handler subclass is not found under its base handler's type.
  /// </summary>
  private Dictionary<Type, XmlTaskHandlerBase> handlers;
  /// <summary>
  /// Called whenever handlers is still null, so after one successful build it is not called again.
  /// If the call or the dictionary build throws, handlers stays null and the next Resolve calls it
  /// again.
  /// </summary>
  private readonly Func<IEnumerable<XmlTaskHandlerBase>> handlersProvider;
  /// <summary>
  /// Receives one error entry for each failed resolution before the exception leaves Resolve.
  /// </summary>
  private readonly ILogger<TaskHandlerResolver> logger;

  /// <summary>
  /// Returns the handler only and never calls its Process, so exceptions raised while handling a
  /// task cannot reach the catch below.
  /// </summary>
  public XmlTaskHandlerBase Resolve(XmlTaskBase task)
  {
    // ToDictionary throws ArgumentException if the provider yields two handlers of the same type.
    // This runs outside the try, so that error propagates unchanged, like any error from the
    // provider itself.
    if (handlers==null) 
      handlers = handlersProvider().ToDictionary(h => h.GetType(), h => h);
    try
    {
      // Arms are tested in order and the first match wins; type patterns also match subclasses of
      // a listed task type. Example: a CreatePositionTaskXml hits the position arm, and the lookup
      // returns the cached PositionTasksHandler, whose Process later passes the Position element
      // to factory.Create. Adding a task type means adding it both to an arm here and to that
      // handler's own switch; otherwise NotSupportedException results.
      return task switch {
        CreateBrigadeTaskXml or
          UpdateBrigadeTaskXml or
          CreateOrUpdateBrigadeTaskXml or
          RemoveBrigadeTaskXml => handlers[typeof(BrigadeTasksHandler)],

        CreateDowntimeReasonTaskXml or
          CreateOrUpdateDowntimeReasonTaskXml or
          UpdateDowntimeReasonTaskXml or
          RemoveDowntimeReasonTaskXml => handlers[typeof(DowntimeReasonTasksHandler)],

        CreateDowntimeReasonTypeTaskXml or
          CreateOrUpdateDowntimeReasonTypeTaskXml or
          UpdateDowntimeReasonTypeTaskXml or
          RemoveDowntimeReasonTypeTaskXml => handlers[typeof(DowntimeReasonTypeTasksHandler)],

        CreateOvertimeReasonTaskXml or
          CreateOrUpdateOvertimeReasonTaskXml or
          UpdateOvertimeReasonTaskXml or
          RemoveOvertimeReasonTaskXml => handlers[typeof(OvertimeReasonTasksHandler)],

        CreatePositionTaskXml or
          CreateOrUpdatePositionTaskXml or
          UpdatePositionTaskXml or
          RemovePositionTaskXml => handlers[typeof(PositionTasksHandler)],

        CreateProcessingTypeTaskXml or
          CreateOrUpdateProcessingTypeTaskXml or
          UpdateProcessingTypeTaskXml or
          RemoveProcessingTypeTaskXml => handlers[typeof(ProcessingTypeTasksHandler)],

        CreateProductTypeTaskXml or
          CreateOrUpdateProductTypeTaskXml or
          UpdateProductTypeTaskXml or
          RemoveProductTypeTaskXml => handlers[typeof(ProductTypeTasksHandler)],

        CreateProgramTypeTaskXml or
          CreateOrUpdateProgramTypeTaskXml or
          UpdateProgramTypeTaskXml or
          RemoveProgramTypeTaskXml => handlers[typeof(ProgramTypeTasksHandler)],

        CreateShiftTaskXml or
          CreateOrUpdateShiftTaskXml or
          UpdateShiftTaskXml or
          RemoveShiftTaskXml => handlers[typeof(ShiftTasksHandler)],

        CreateSuspendReasonTaskXml or
          CreateOrUpdateSuspendReasonTaskXml or
          UpdateSuspendReasonTaskXml or
          RemoveSuspendReasonTaskXml => handlers[typeof(SuspendReasonTasksHandler)],

        CreateWorkCenterGroupTaskXml or
          CreateOrUpdateWorkCenterGroupTaskXml or
          UpdateWorkCenterGroupTaskXml or
          RemoveWorkCenterGroupTaskXml => handlers[typeof(WorkCenterGroupTasksHandler)],

        CreateControlProgramVersionTaskXml or
          CreateOrUpdateControlProgramVersionTaskXml or
          UpdateControlProgramVersionTaskXml or
          RemoveControlProgramVersionTaskXml => handlers[typeof(ControlProgramVersionTasksHandler)],

        CreateControlProgramWithVersionTaskXml or
          CreateOrUpdateControlProgramWithVersionTaskXml or
          CreateControlProgramWithoutVersionTaskXml or
          CreateOrUpdateControlProgramWithoutVersionTaskXml or
          UpdateControlProgramTaskXml or
          RemoveControlProgramTaskXml => handlers[typeof(ControlProgramTasksHandler)],

        CreateSubprogramVersionTaskXml or
          CreateOrUpdateSubprogramVersionTaskXml or
          UpdateSubprogramVersionTaskXml or
          RemoveSubprogramVersionTaskXml => handlers[typeof(SubprogramVersionTasksHandler)],

        CreateSubprogramWithVersionTaskXml or
          CreateOrUpdateSubprogramWithVersionTaskXml or
          CreateSubprogramWithoutVersionTaskXml or
          CreateOrUpdateSubprogramWithoutVersionTaskXml or
          UpdateSubprogramTaskXml or
          RemoveSubprogramTaskXml => handlers[typeof(SubprogramTasksHandler)],

        CreateParameterSetTaskXml or
          CreateOrUpdateParameterSetTaskXml or
          UpdateParameterSetTaskXml or
          RemoveParameterSetTaskXml => handlers[typeof(ParameterSetTasksHandler)],

        CreateProductVersionTaskXml or
          CreateOrUpdateProductVersionTaskXml or
          CreateProductAndVersionStatus or
          UpdateProductVersionTaskXml or
          UpdateProductAndVersionStatus or
          RemoveProductVersionTaskXml => handlers[typeof(ProductVersionTasksHandler)],

        CreateProductWithVersionTaskXml or
          CreateOrUpdateProductWithVersionTaskXml or
          CreateProductWithoutVersionTaskXml or
          CreateOrUpdateProductWithoutVersionTaskXml or
          UpdateProductTaskXml or
          RemoveProductTaskXml => handlers[typeof(ProductTasksHandler)],

        ProductWithVersionPackXmlTask => handlers[typeof(ProductPackTasksHandler)],

        CreateTechnologyWithoutVersionXmlTask or
          CreateOrUpdateTechnologyWithoutVersionXmlTask or
          CreateTechnologyXmlTask or
          CreateOrUpdateTechnologyXmlTask or
          UpdateTechnologyXmlTask or
          RemoveTechnologyXmlTask => handlers[typeof(TechnologyTasksHandler)],

        CreateTechnologyVersionXmlTask or
          CreateOrUpdateTechnologyVersionXmlTask or
          UpdateTechnologyVersionXmlTask or
          RemoveTechnologyVersionXmlTask => handlers[typeof(TechnologyVersionTasksHandler)],

        TechnologyPackXmlTask => handlers[typeof(TechnologyPackTasksHandler)],

        MultilineTaskXml => handlers[typeof(MultilineTaskHandler)],

        SetActiveScheduleTaskXml or
          AddScheduleOperationsTaskXml or AddScheduledOperationTaskXml or
          RemoveScheduleOperationsTaskXml or
          CreateOperationTaskXml or ScheduleOperationTaskXml or UnscheduleOperationTaskXml or
          RunOperationTaskXml or CompleteOperationTaskXml or
          UpdateOperationDocumentsTaskXml or
          UpdateOperationTagsTaskXml or
          PushOperationToPoolTaskXml or RemoveOperationFromPoolTaskXml or
          PatchOperationsTaskXml => handlers[typeof(ScheduleTaskHandler)],

        CreateWorkScheduleTemplateTaskXml or
          CreateOrUpdateWorkScheduleTemplateTaskXml or
          UpdateWorkScheduleTemplateTaskXml or
          RemoveWorkScheduleTemplateTaskXml or
          ApplyScheduleShiftsToScheduleTaskXml or
          ApplyScheduleTemplateToScheduleTaskXml or
          ApplyScheduleShiftsToEquipmentTaskXml or
          ApplyScheduleTemplateToEquipmentTaskXml or
          ResetScheduleToParentScheduleTaskXml => handlers[typeof(WorkScheduleTaskHandler)],

        CreateTicketTypeTaskXml or
          CreateOrUpdateTicketTypeTaskXml or
          UpdateTicketTypeTaskXml or
          RemoveTicketTypeTaskXml => handlers[typeof(TicketTypeTaskHandler)],

        CreateTicketGroupTaskXml or
          CreateOrUpdateTicketGroupTaskXml or
          UpdateTicketGroupTaskXml or
          RemoveTicketGroupTaskXml => handlers[typeof(TicketGroupTaskHandler)],

        CreateTicketFilterTaskXml or
          CreateOrUpdateTicketFilterTaskXml or
          UpdateTicketFilterTaskXml or
          RemoveTicketFilterTaskXml => handlers[typeof(TicketFilterTaskHandler)],

        CreateTicketSourceTaskXml or
          CreateOrUpdateTicketSourceTaskXml or
          UpdateTicketSourceTaskXml or
          RemoveTicketSourceTaskXml => handlers[typeof(TicketSourceTaskHandler)],

        CreateUserTaskXml or
          CreateOrUpdateUserTaskXml or
          UpdateUserTaskXml or
          RemoveUserTaskXml or
          CreateUserLoginTaskXml or
          RemoveUserLoginTaskXml => handlers[typeof(SecurityTaskHandler)],

        CreateDefectListTaskXml or
          RemoveDefectListTaskXml => handlers[typeof(DefectTasksHandler)],

        CreateShiftTargetTaskXml or
          CreateOrUpdateShiftTargetTaskXml or
          UpdateShiftTargetTaskXml or
          RemoveShiftTargetTaskXml or
          PatchShiftTargetsTaskXml => handlers[typeof(ShiftTargetTasksHandler)],

        CreateJobPoolTaskXml or
          CreateOrUpdateJobPoolTaskXml or
          UpdateJobPoolTaskXml or
          RemoveJobPoolTaskXml => handlers[typeof(JobPoolTasksHandler)],

        CreateOrUpdateProductionOrderTaskXml or
          RemoveProductionOrderTaskXml or
          PatchProductionOrdersTaskXml => handlers[typeof(ProductionOrderTaskHandler)],

        CreateOrUpdateWorkOrderTaskXml or
          RemoveWorkOrderTaskXml or
          SetWorkOrderDependenciesTaskXml or
          PatchWorkOrdersTaskXml => handlers[typeof(WorkOrderTaskHandler)],

        _ => throw NotRegistered(task)
      };
    }
    catch (KeyNotFoundException)
    {
      // Reached when an arm matched but the provider supplied no handler of the required type. The
      // message differs from NotRegistered's, so the logs tell a missing handler apart from an
      // unmapped task.
      logger.LogError("Handler for type '" + task.GetType().Name + "' not found");

      // Rethrown as NotSupportedException, the same type the unmapped case and the shown handlers
      // use, so callers see one exception type for any unsupported task.
      throw new NotSupportedException(task.GetType().Name);
    }
  }

  /// <summary>
  /// Logs and returns the exception rather than throwing it, so the switch's discard arm can throw
  /// it as an expression. It is not a KeyNotFoundException, so the catch above does not log it a
  /// second time.
  /// </summary>
  private NotSupportedException NotRegistered(XmlTaskBase task)
  {
    logger.LogError("Task type '" + task.GetType().Name + "' not registered");
    return new NotSupportedException(task.GetType().Name);
  }

  /// <summary>
  /// Both dependencies are checked here, so a missing one fails when the resolver is built rather
  /// than at the first Resolve. The provider itself is not called yet.
  /// </summary>
  public TaskHandlerResolver(
    Func<IEnumerable<XmlTaskHandlerBase>> handlersProvider,
    ILogger<TaskHandlerResolver> logger)
  {
    this.handlersProvider = handlersProvider
      ?? throw new ArgumentNullException(nameof(handlersProvider));
    this.logger = logger
      ?? throw new ArgumentNullException(nameof(logger));
  }
}
