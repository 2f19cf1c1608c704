/*
 * Routes control program XML tasks to the shared control-program-and-version task service and
 * turns what the service returns into control program result objects through the inherited Map<T>.
 * Process chooses a branch by the task's runtime type. The plain create, create-or-update and
 * update variants are one service call each, while the two with-version variants chain a program
 * call and then a version call. Removal yields no result object, and an unknown task type raises
 * NotSupportedException carrying the type name.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramTasksHandler: XmlTaskHandlerBase
    {
        private readonly IControlProgramAndVersionTaskService controlProgramAndVersionTaskService;

        public override XmlTaskResultBase Process(XmlTaskBase task) =>
            task switch {
                CreateControlProgramWithoutVersionTaskXml xml =>
                Map<XmlTaskResultControlProgram>(controlProgramAndVersionTaskService.CreateControlProgram(xml.ControlProgram)),
                CreateControlProgramWithVersionTaskXml xml => CreateFullControlProgramWithVersion(xml),
                CreateOrUpdateControlProgramWithoutVersionTaskXml xml =>
                Map<XmlTaskResultControlProgram>(controlProgramAndVersionTaskService.CreateOrUpdateControlProgram(xml.ControlProgram)),
                CreateOrUpdateControlProgramWithVersionTaskXml xml => CreateUpdateFullControlProgramWithVersion(xml),
                UpdateControlProgramTaskXml xml =>
                Map<XmlTaskResultControlProgram>(controlProgramAndVersionTaskService.UpdateControlProgram(xml.OldName, xml.ControlProgram)),
                RemoveControlProgramTaskXml xml => RemoveControlProgram(xml),
                _ => throw new System.NotSupportedException(task.GetType().Name)
            };

        /// <summary>
        /// The program is created first because the version call is given the DTO that comes back
        /// from it. The mapped result describes the program, not the new version.
        /// </summary>
        private XmlTaskResultControlProgram CreateFullControlProgramWithVersion(CreateControlProgramWithVersionTaskXml xml) {
            var controlProgramDto = controlProgramAndVersionTaskService.CreateControlProgram(xml.ControlProgram);
            controlProgramAndVersionTaskService.CreateControlProgramVersion(xml.Version, controlProgramDto);

            return Map<XmlTaskResultControlProgram>(controlProgramDto);
        }

        /// <summary>
        /// Follows the same two-step order as the create variant, but each step goes through the
        /// create-or-update service call. The mapped result is again the program DTO, not the
        /// version.
        /// </summary>
        private XmlTaskResultControlProgram CreateUpdateFullControlProgramWithVersion(CreateOrUpdateControlProgramWithVersionTaskXml xml) {
            var controlProgramDto = controlProgramAndVersionTaskService.CreateOrUpdateControlProgram(xml.ControlProgram);
            controlProgramAndVersionTaskService.CreateOrUpdateControlProgramVersion(xml.Version, controlProgramDto);

            return Map<XmlTaskResultControlProgram>(controlProgramDto);
        }

        /// <summary>
        /// Returns null as the task result, so a removal produces no result object.
        /// </summary>
        private XmlTaskResultBase RemoveControlProgram(RemoveControlProgramTaskXml xml) {
            controlProgramAndVersionTaskService.RemoveControlProgram(xml.Name);

            return null;
        }

        /// <summary>
        /// A null service is rejected here, so no later task call meets a null field.
        /// </summary>
        public ControlProgramTasksHandler(XmlTaskResultSerializer resultSerializer,
                IControlProgramAndVersionTaskService controlProgramAndVersionTaskService) : base(resultSerializer)
            => this.controlProgramAndVersionTaskService = controlProgramAndVersionTaskService
            ?? throw new System.ArgumentNullException(nameof(controlProgramAndVersionTaskService));
    }
}
