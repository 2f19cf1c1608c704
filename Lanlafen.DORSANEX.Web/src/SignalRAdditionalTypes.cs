/*
 * Lists the parameter and response types carried by SignalR notifications, and fixes the paths
 * where the Swagger documents are served. The type list is spread into the
 * AdditionalTypesDocumentProcessor array, whose Process call generates a schema for every entry,
 * so these types get schemas even though no HTTP action refers to them. The route constants join
 * the prefix, the document name and the file name into the Swagger JSON paths.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Holds no instance state and only exposes the static type list. Because the class is
    /// internal, the list is read only within this assembly, here by the document processor.
    /// </summary>
    internal sealed class SignalRAdditionalTypes
    {
        /// <summary>
        /// Entries come in Params/Response pairs, one pair per notification, kept alphabetical by
        /// notification name. A pair left out of this array gets no schema from the document
        /// processor.
        /// </summary>
        internal static readonly Type[] Types =
        [
            typeof(ApprovalRequestChangedParams),
            typeof(ApprovalRequestChangedResponse),
            
            typeof(ControlProgramOperationRunChangedParams),
            typeof(ControlProgramOperationRunChangedResponse),
            
            typeof(CustomActionCompletedParams),
            typeof(CustomActionCompletedResponse),
            
            typeof(DowntimeAddedOrChangedParams),
            typeof(DowntimeAddedOrChangedResponse),
            
            typeof(DorsanexSettingsChangedParams),
            typeof(DorsanexSettingsChangedResponse),
            
            typeof(EquipmentProgramNameChangedParams),
            typeof(EquipmentProgramNameChangedResponse),
            
            typeof(EquipmentSettingsChangedParams),
            typeof(EquipmentSettingsChangedResponse),
            
            typeof(EquipmentStaffChangedParams),
            typeof(EquipmentStaffChangedResponse),
            
            typeof(EquipmentStateChangedParams),
            typeof(EquipmentStateChangedResponse),
            
            typeof(EquipmentSummaryStateChangedParams),
            typeof(EquipmentSummaryStateChangedResponse),
            
            typeof(ForemanShiftChangedParams),
            typeof(ForemanShiftChangedResponse),
            
            typeof(IndicatorValidationStateChangedParams),
            typeof(IndicatorValidationStateChangedResponse),
            
            typeof(IndicatorValidationStatusChangedParams),
            typeof(IndicatorValidationStatusChangedResponse),
            
            typeof(IndicatorValueChangedParams),
            typeof(IndicatorValueChangedResponse),
            
            typeof(JobChangedParams),
            typeof(JobChangedResponse),
            
            typeof(JobsRemovedParams),
            typeof(JobsRemovedResponse),
            
            typeof(JobsUpdatingProgressChangedParams),
            typeof(JobsUpdatingProgressChangedResponse),
            
            typeof(LicenseStatusChangedParams),
            typeof(LicenseStatusChangedResponse),
            
            typeof(MachineModeEventInfoChangedParams),
            typeof(MachineModeEventInfoChangedResponse),
            
            typeof(MachineStateEventInfoChangedParams),
            typeof(MachineStateEventInfoChangedResponse),
            
            typeof(MachineStateChangedParams),
            typeof(MachineStateChangedResponse),
            
            typeof(MaintenanceChangedParams),
            typeof(MaintenanceChangedResponse),
            
            typeof(MessageEventInfoChangedParams),
            typeof(MessageEventInfoChangedResponse),
            
            typeof(NCProgramEventInfoChangedParams),
            typeof(NCProgramEventInfoChangedResponse),
            
            typeof(PersonalShiftChangedParams),
            typeof(PersonalShiftChangedResponse),
            
            typeof(ProcessingProgramModelChangedParams),
            typeof(ProcessingProgramModelChangedResponse),
            
            typeof(ProductionConfirmRecordAddedParams),
            typeof(ProductionConfirmRecordAddedResponse),
            
            typeof(ProgramPackErrorsOccurredParams),
            typeof(ProgramPackErrorsOccurredResponse),
            
            typeof(ProgramPackStateChangedParams),
            typeof(ProgramPackStateChangedResponse),
            
            typeof(ScheduleShiftStartedParams),
            typeof(ScheduleShiftStartedResponse),
            
            typeof(ServerStatusChangedParams),
            typeof(ServerStatusChangedResponse),
            
            typeof(ShiftTargetChangedParams),
            typeof(ShiftTargetChangedResponse),
            
            typeof(TicketChangedParams),
            typeof(TicketChangedResponse),
            
            typeof(TicketHistoryItemAddedParams),
            typeof(TicketHistoryItemAddedResponse),
            
            typeof(TicketStateChangedParams),
            typeof(TicketStateChangedResponse),
            
            typeof(WebNotificationArrivedParams),
            typeof(WebNotificationArrivedResponse),
            
            typeof(WorkCenterCustomDataUpdatedParams),
            typeof(WorkCenterCustomDataUpdatedResponse)

        ];
    }
}

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// The public values are the parts a caller may need on their own. The internal values are
    /// built from them and stay within the assembly.
    /// </summary>
    public static class SwaggerConstants
    {
        /// <summary>
        /// Static field initializers run in text order, so these three fields must stay above
        /// RouteTemplate and CommonEndpoint. If they were moved below, they would still be null
        /// when interpolated, and the built paths would lose those segments.
        /// </summary>
        public static readonly string RoutePrefix = "docs";
        public static readonly string CommonName = "Host";
        public static readonly string FileName = "docs.json";
        
        
        /// <summary>
        /// The doubled braces emit a literal {documentName} placeholder, which gives
        /// docs/{documentName}/docs.json. With CommonName as the document name, this resolves to
        /// docs/Host/docs.json.
        /// </summary>
        internal static readonly string RouteTemplate = $"{RoutePrefix}/{{documentName}}/{FileName}";
        /// <summary>
        /// Yields Host/docs.json, the common document's path relative to RoutePrefix. It matches
        /// RouteTemplate with documentName set to CommonName.
        /// </summary>
        internal static readonly string CommonEndpoint = $"{CommonName}/{FileName}";
    }
}
