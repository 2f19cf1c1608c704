/*
 * Routes downtime-reason-type XML tasks to their factory by the task's runtime type, passing each
 * task's ReasonType element. Create, create-or-update and update return what the factory returns,
 * remove returns null, and an unrecognised task type throws NotSupportedException naming it.
 */
using DORSANEX.Core.ImportExport;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeReasonTypeTasksHandler : XmlTaskHandlerBase
{
  private readonly IReferenceBookXmlFactory<DowntimeReasonTypeXml, XmlTaskResultDowntimeReasonType> factory;

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    return task switch
    {
      CreateDowntimeReasonTypeTaskXml createTask => factory.Create(createTask.ReasonType),
      CreateOrUpdateDowntimeReasonTypeTaskXml createOrUpdateTask => factory.CreateOrUpdate(createOrUpdateTask.ReasonType),  
      UpdateDowntimeReasonTypeTaskXml updateTask => factory.Update(updateTask.Name, updateTask.ReasonType),
      RemoveDowntimeReasonTypeTaskXml removeTask => RemoveAndReturnNull(removeTask.Name),

      _ => throw new NotSupportedException(task.GetType().Name),
    };
  }

  /// <summary>
  /// Calls the factory's Remove and returns null, since removal produces no result object for the
  /// caller.
  /// </summary>
  private XmlTaskResultBase RemoveAndReturnNull(string name)
  {
    factory.Remove(name);
    return null;
  }

  public DowntimeReasonTypeTasksHandler(
    IReferenceBookXmlFactory<DowntimeReasonTypeXml, XmlTaskResultDowntimeReasonType> factory,
    XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
  {
    this.factory = factory;
  }
}
