/*
 * Dispatches work-centre-group XML tasks. Process matches the task against four classes and calls
 * the injected factory's create, create-or-update, update or remove method with the task's Group
 * item.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterGroupTasksHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<WorkCenterGroupXml, XmlTaskResultWorkCenterGroup> factory;

        public WorkCenterGroupTasksHandler(IReferenceBookXmlFactory<WorkCenterGroupXml, XmlTaskResultWorkCenterGroup> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateWorkCenterGroupTaskXml createTask)
                return factory.Create(createTask.Group);

            if (task is CreateOrUpdateWorkCenterGroupTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Group);

            // Name is the group's current name, and Group carries its new content.
            if (task is UpdateWorkCenterGroupTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Group);

            if (task is RemoveWorkCenterGroupTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // A removal ends with null, as there is no result object.
                return null;
            }

            // Unlisted task classes raise NotSupportedException.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
