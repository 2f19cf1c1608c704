/*
 * Handles parameter set XML tasks with one call each on the control-program-and-version task
 * service. Create, create-or-update and update results are mapped to parameter set result objects,
 * and removal returns null. Update takes the existing set's name separately from the new set data,
 * while removal is addressed by name alone. Unknown task types raise NotSupportedException
 * carrying the type name.
 */
using System;

using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetTasksHandler: XmlTaskHandlerBase
    {
        private readonly IControlProgramAndVersionTaskService controlProgramAndVersionTaskService;

        public override XmlTaskResultBase Process(XmlTaskBase task) =>
            task switch {
                CreateParameterSetTaskXml xml =>
                Map<XmlTaskResultParameterSet>(controlProgramAndVersionTaskService.CreateParameterSet(xml.ParameterSet)),
                CreateOrUpdateParameterSetTaskXml xml =>
                Map<XmlTaskResultParameterSet>(controlProgramAndVersionTaskService.CreateOrUpdateParameterSet(xml.ParameterSet)),
                UpdateParameterSetTaskXml xml =>
                Map<XmlTaskResultParameterSet>(controlProgramAndVersionTaskService.UpdateParameterSet(xml.ParameterSet, xml.ParameterSetName)),
                RemoveParameterSetTaskXml xml => RemoveParameterSet(xml),
                _ => throw new NotSupportedException(task.GetType().Name)
            };

        private XmlTaskResultBase RemoveParameterSet(RemoveParameterSetTaskXml xml) {
            controlProgramAndVersionTaskService.RemoveParameterSet(xml.ParameterSetName);

            return null;
        }

        /// <summary>
        /// A null service is rejected at construction, so no task call meets a null field.
        /// </summary>
        public ParameterSetTasksHandler(XmlTaskResultSerializer resultSerializer, IControlProgramAndVersionTaskService controlProgramAndVersionTaskService) : base(resultSerializer)
            => this.controlProgramAndVersionTaskService = controlProgramAndVersionTaskService ?? throw new ArgumentNullException(nameof(controlProgramAndVersionTaskService));
    }
}
