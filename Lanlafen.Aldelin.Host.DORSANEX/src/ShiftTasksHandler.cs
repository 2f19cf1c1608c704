/*
 * Routes shift XML tasks to the injected factory by their concrete class and returns the factory's
 * result for create, create-or-update and update tasks.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ShiftTasksHandler: XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<ShiftXml, XmlTaskResultShift> factory;

        public ShiftTasksHandler(IReferenceBookXmlFactory<ShiftXml, XmlTaskResultShift> factory, 
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateShiftTaskXml createTask)
                return factory.Create(createTask.Shift);

            if (task is CreateOrUpdateShiftTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Shift);

            // Name picks the existing shift, and Shift carries the new values.
            if (task is UpdateShiftTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Shift);

            if (task is RemoveShiftTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // Remove has no result, so null is returned.
                return null;
            }

            // Unmatched task classes are refused with their type name.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
