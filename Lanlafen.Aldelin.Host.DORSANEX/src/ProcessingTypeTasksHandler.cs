/*
 * Routes processing-type XML tasks to one injected reference-book factory. Process tests the
 * task's concrete class and passes the carried ProcessingTypeXml to the matching factory call,
 * adding the existing name for updates, then returns that call's result.
 */
using System;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingTypeTasksHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<ProcessingTypeXml, XmlTaskResultProcessingType> factory;

        public ProcessingTypeTasksHandler(IReferenceBookXmlFactory<ProcessingTypeXml, XmlTaskResultProcessingType> factory, XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateProcessingTypeTaskXml createTask)
                return factory.Create(createTask.ProcessingType);
            if (task is CreateOrUpdateProcessingTypeTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.ProcessingType);
            // Name selects the stored record, and the XML body holds the values to write, which
            // may include a different name.
            if (task is UpdateProcessingTypeTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.ProcessingType);
            if (task is RemoveProcessingTypeTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // Removal produces no result object, so null is returned.
                return null;
            }
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
