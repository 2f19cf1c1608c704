/*
 * Dispatches suspend-reason XML tasks. Each of the four task classes is tested in turn, and the
 * task's Reason is handed to the injected factory, with the current name added for updates;
 * Process returns the factory's result.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SuspendReasonTasksHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<SuspendReasonXml, XmlTaskResultSuspendReason> factory;

        public SuspendReasonTasksHandler(IReferenceBookXmlFactory<SuspendReasonXml, XmlTaskResultSuspendReason> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateSuspendReasonTaskXml createTask)
                return factory.Create(createTask.Reason);

            if (task is CreateOrUpdateSuspendReasonTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Reason);

            if (task is UpdateSuspendReasonTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Reason);

            if (task is RemoveSuspendReasonTaskXml removeTask)
            {
                // Nothing is returned for a removal, so callers get null.
                factory.Remove(removeTask.Name);
                return null;
            }

            // Task classes outside this set end in NotSupportedException, and a null task fails at
            // the GetType call.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
