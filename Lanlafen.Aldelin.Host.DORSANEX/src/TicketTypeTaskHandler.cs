/*
 * Handles ticket-type XML tasks by testing the task class and forwarding its Type item to the
 * injected factory, together with the current name for updates; the factory's result is returned.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketTypeTaskHandler: XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<TicketTypeXml, XmlTaskResultTicketType> factory;

        public TicketTypeTaskHandler(IReferenceBookXmlFactory<TicketTypeXml, XmlTaskResultTicketType> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateTicketTypeTaskXml createTask)
                return factory.Create(createTask.Type);

            if (task is CreateOrUpdateTicketTypeTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Type);
            
            if (task is UpdateTicketTypeTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Type);

            if (task is RemoveTicketTypeTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // A removal has no result object, so null comes back.
                return null;
            }

            // Anything else is unsupported and is reported by its type name.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
