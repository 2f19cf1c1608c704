/*
 * Routes brigade XML tasks to the injected brigade factory by the task's runtime type. Create,
 * create-or-update and update return the factory's result, remove returns null, and any other task
 * type throws NotSupportedException carrying the type name.
 */
using DORSANEX.Core.ImportExport;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class BrigadeTasksHandler : XmlTaskHandlerBase
{
  private readonly IReferenceBookXmlFactory<BrigadeXml, XmlTaskResultBrigade> factory;

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    return task switch
    {
      CreateBrigadeTaskXml createTask => factory.Create(createTask.Brigade),
      CreateOrUpdateBrigadeTaskXml createOrUpdateTask => factory.CreateOrUpdate(createOrUpdateTask.Brigade),
      UpdateBrigadeTaskXml updateTask => factory.Update(updateTask.Name, updateTask.Brigade),
      RemoveBrigadeTaskXml removeTask => RemoveAndReturnNull(removeTask.Name),

      _ => throw new NotSupportedException(task.GetType().Name),
    };
  }

  /// <summary>
  /// Removal produces no result object, so null is returned to give this switch arm a value typed
  /// as XmlTaskResultBase.
  /// </summary>
  private XmlTaskResultBase RemoveAndReturnNull(string name)
  {
    factory.Remove(name);
    return null;
  }

  public BrigadeTasksHandler(
    IReferenceBookXmlFactory<BrigadeXml, XmlTaskResultBrigade> factory,
    XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
  {
    this.factory = factory;
  }
}
