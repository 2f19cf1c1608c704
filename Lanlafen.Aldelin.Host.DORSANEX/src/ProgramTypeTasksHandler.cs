/*
 * Dispatches program-type XML tasks. Process matches the task against the create,
 * create-or-update, update and remove classes in turn and calls the corresponding method of the
 * injected factory with the task's ProgramTypeXml.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramTypeTasksHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<ProgramTypeXml, XmlTaskResultProgramType> factory;

        public ProgramTypeTasksHandler(IReferenceBookXmlFactory<ProgramTypeXml, XmlTaskResultProgramType> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateProgramTypeTaskXml createTask)
                return factory.Create(createTask.ProgramType);

            if (task is CreateOrUpdateProgramTypeTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.ProgramType);

            // The task's Name identifies the record to change, separately from the name inside
            // ProgramType.
            if (task is UpdateProgramTypeTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.ProgramType);

            if (task is RemoveProgramTypeTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                return null;
            }

            // Any unmatched task class is reported through NotSupportedException.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
