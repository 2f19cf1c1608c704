/*
 * Sends ticket-group XML tasks to the injected factory. Process checks the task class, passes the
 * Group item to the matching factory method, adding the current name for updates, and returns that
 * method's result.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketGroupTaskHandler: XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<TicketGroupXml, XmlTaskResultTicketGroup> factory;

        public TicketGroupTaskHandler(IReferenceBookXmlFactory<TicketGroupXml, XmlTaskResultTicketGroup> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateTicketGroupTaskXml createTask)
                return factory.Create(createTask.Group);
            
            if (task is CreateOrUpdateTicketGroupTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Group);
            
            // The stored group is found by Name, and Group holds the replacement values.
            if (task is UpdateTicketGroupTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Group);

            if (task is RemoveTicketGroupTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // Removal returns null instead of a result.
                return null;
            }

            // Unknown task classes fail with their type name.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
