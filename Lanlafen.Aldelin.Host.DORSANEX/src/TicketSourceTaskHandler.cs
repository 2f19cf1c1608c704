/*
 * Routes ticket-source XML tasks. The task's concrete class decides which injected factory method
 * receives the Source item, and that method's result is returned.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketSourceTaskHandler: XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<TicketSourceXml, XmlTaskResultTicketSource> factory;

        public TicketSourceTaskHandler(IReferenceBookXmlFactory<TicketSourceXml, XmlTaskResultTicketSource> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateTicketSourceTaskXml createTask)
                return factory.Create(createTask.Source);
            
            if (task is CreateOrUpdateTicketSourceTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Source);
            
            // Name is the current source name, and Source holds the new data.
            if (task is UpdateTicketSourceTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Source);

            if (task is RemoveTicketSourceTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // Removal gives back null.
                return null;
            }

            // Other task classes are refused with their type name.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
