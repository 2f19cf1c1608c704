/*
 * Handles control program version XML tasks by turning each task type into one call on the
 * control-program-and-version task service, with the version addressed through its program's name.
 * Create, create-or-update and update results are mapped to version result objects, and removal
 * returns null. Any other task type raises NotSupportedException carrying the type name.
 */
using System;

using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramVersionTasksHandler: XmlTaskHandlerBase
    {
        private readonly IControlProgramAndVersionTaskService controlProgramAndVersionTaskService;

        /// <summary>
        /// Update is the only branch that also passes OldVersionNumber, next to the program name
        /// and the new version data.
        /// </summary>
        public override XmlTaskResultBase Process(XmlTaskBase task) =>
            task switch {
                CreateControlProgramVersionTaskXml xml =>
                Map<XmlTaskResultControlProgramVersion>(controlProgramAndVersionTaskService.CreateControlProgramVersion(xml.Version, xml.ControlProgramName)),
                CreateOrUpdateControlProgramVersionTaskXml xml =>
                Map<XmlTaskResultControlProgramVersion>(controlProgramAndVersionTaskService.CreateOrUpdateControlProgramVersion(xml.Version, xml.ControlProgramName)),
                UpdateControlProgramVersionTaskXml xml =>
                Map<XmlTaskResultControlProgramVersion>(controlProgramAndVersionTaskService.UpdateControlProgramVersion(xml.Version, xml.ControlProgramName, xml.OldVersionNumber)),
                RemoveControlProgramVersionTaskXml xml => RemoveControlProgramVersion(xml),
                _ => throw new NotSupportedException(task.GetType().Name)
            };

        /// <summary>
        /// Removal is addressed by program name plus version number and returns null, so the task
        /// produces no result object.
        /// </summary>
        private XmlTaskResultBase RemoveControlProgramVersion(RemoveControlProgramVersionTaskXml xml) {
            controlProgramAndVersionTaskService.RemoveControlProgramVersion(xml.ControlProgramName, xml.VersionNumber);

            return null;
        }

        public ControlProgramVersionTasksHandler(XmlTaskResultSerializer resultSerializer,
                IControlProgramAndVersionTaskService controlProgramAndVersionTaskService) : base(resultSerializer)
            => this.controlProgramAndVersionTaskService = controlProgramAndVersionTaskService ?? throw new ArgumentNullException(nameof(controlProgramAndVersionTaskService));
    }
}
