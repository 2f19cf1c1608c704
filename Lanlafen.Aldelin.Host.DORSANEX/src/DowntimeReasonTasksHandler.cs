/*
 * Routes downtime-reason XML tasks to the downtime-reason factory, matching on the task's runtime
 * type. Create, create-or-update and update hand over the task's Reason element and return the
 * factory's result. Remove returns null, and an unknown task type throws NotSupportedException
 * with its type name.
 */
using DORSANEX.Core.ImportExport;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeReasonTasksHandler : XmlTaskHandlerBase
{
  private readonly IReferenceBookXmlFactory<DowntimeReasonXml, XmlTaskResultDowntimeReason> factory;

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    return task switch
    {
      CreateDowntimeReasonTaskXml createTask => factory.Create(createTask.Reason),
      CreateOrUpdateDowntimeReasonTaskXml createTask => factory.CreateOrUpdate(createTask.Reason),
      UpdateDowntimeReasonTaskXml updateTask => factory.Update(updateTask.Name, updateTask.Reason),
      RemoveDowntimeReasonTaskXml removeReasonTask => RemoveAndReturnNull(removeReasonTask.Name),

      _ => throw new NotSupportedException(task.GetType().Name),
    };
  }

  /// <summary>
  /// Removal yields no result, so this arm returns null once the factory's Remove has completed.
  /// </summary>
  private XmlTaskResultBase RemoveAndReturnNull(string name)
  {
    factory.Remove(name);
    return null;
  }

  public DowntimeReasonTasksHandler(
    IReferenceBookXmlFactory<DowntimeReasonXml, XmlTaskResultDowntimeReason> factory,
    XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
  {
    this.factory = factory;
  }
}
