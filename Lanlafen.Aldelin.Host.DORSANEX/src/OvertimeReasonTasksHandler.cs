/*
 * Routes overtime-reason XML tasks to the overtime-reason factory by the task's runtime type,
 * passing the task's Reason element. Create, create-or-update and update return the factory's
 * result, remove returns null, and any other task type throws NotSupportedException carrying its
 * type name.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OvertimeReasonTasksHandler : XmlTaskHandlerBase
{
  private readonly IReferenceBookXmlFactory<OvertimeReasonXml, XmlTaskResultOvertimeReason> factory;

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    return task switch {
      CreateOvertimeReasonTaskXml createTask => factory.Create(createTask.Reason),
      CreateOrUpdateOvertimeReasonTaskXml createOrUpdateTask => factory.CreateOrUpdate(createOrUpdateTask.Reason),
      UpdateOvertimeReasonTaskXml updateTask => factory.Update(updateTask.Name, updateTask.Reason),
      RemoveOvertimeReasonTaskXml removeReasonTask => RemoveAndReturnNull(removeReasonTask.Name),

      _ => throw new NotSupportedException(task.GetType().Name),
    };
  }

  /// <summary>
  /// Removal gives back no result, so null is returned after the factory's Remove has run.
  /// </summary>
  private XmlTaskResultBase RemoveAndReturnNull(string name)
  {
    factory.Remove(name);
    return null;
  }

  public OvertimeReasonTasksHandler(
    IReferenceBookXmlFactory<OvertimeReasonXml, XmlTaskResultOvertimeReason> factory,
    XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
  {
    this.factory = factory;
  }
}
