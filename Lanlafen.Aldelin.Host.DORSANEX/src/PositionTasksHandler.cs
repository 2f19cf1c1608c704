/*
 * Routes position XML tasks to the position factory by the task's runtime type, passing the task's
 * Position element. Create, create-or-update and update return the factory's result, remove
 * returns null, and other task types throw NotSupportedException with the type name.
 */
using DORSANEX.Core.ImportExport;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PositionTasksHandler : XmlTaskHandlerBase
{
  private readonly IReferenceBookXmlFactory<PositionXml, XmlTaskResultPosition> factory;

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    return task switch
    {
      CreatePositionTaskXml createTask => factory.Create(createTask.Position),
      CreateOrUpdatePositionTaskXml createOrUpdateTask => factory.CreateOrUpdate(createOrUpdateTask.Position),
      UpdatePositionTaskXml updateTask => factory.Update(updateTask.Name, updateTask.Position),
      RemovePositionTaskXml removeReasonTask => RemoveAndReturnNull(removeReasonTask.Name),

      _ => throw new NotSupportedException(task.GetType().Name),
    };
  }

  /// <summary>
  /// Remove yields no result object, so null is returned after the factory call.
  /// </summary>
  private XmlTaskResultBase RemoveAndReturnNull(string name)
  {
    factory.Remove(name);
    return null;
  }

  public PositionTasksHandler(
    IReferenceBookXmlFactory<PositionXml, XmlTaskResultPosition> factory,
    XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
  {
    this.factory = factory;
  }
}
