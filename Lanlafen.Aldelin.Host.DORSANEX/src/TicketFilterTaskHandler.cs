/*
 * Handles ticket-filter XML tasks by matching the task class and forwarding its Filter item to the
 * injected factory, returning what the factory produces.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketFilterTaskHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<TicketFilterXml, XmlTaskResultTicketFilter> factory;

        public TicketFilterTaskHandler(IReferenceBookXmlFactory<TicketFilterXml, XmlTaskResultTicketFilter> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateTicketFilterTaskXml createTask)
                return factory.Create(createTask.Filter);

            if (task is CreateOrUpdateTicketFilterTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.Filter);
            
            // Name locates the filter to change, and the Filter item supplies its new data,
            // possibly under another name.
            if (task is UpdateTicketFilterTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.Filter);

            if (task is RemoveTicketFilterTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // No result exists after a removal, so null is the return value.
                return null;
            }

            // Any other class is refused.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
