/*
 * Sends each incoming cycle-type XML task to the matching reference-book factory operation:
 * create, create-or-update, update by name, or remove by name. The result from the factory is
 * returned as the task result.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CycleTypeTasksHandler : XmlTaskHandlerBase
{
	private readonly IReferenceBookFactory<CycleTypeXml, XmlTaskResultCycleType> factory;

	public CycleTypeTasksHandler(
			IReferenceBookFactory<CycleTypeXml, XmlTaskResultCycleType> factory,
			XmlTaskResultSerializer resultSerializer) : base(resultSerializer) =>
		this.factory = factory;

	/// <summary>
	/// Any other task type throws NotSupportedException carrying the task's type name.
	/// </summary>
	public override XmlTaskResultBase Process(XmlTaskBase task) =>
		task switch
		{
			CreateCycleTypeTaskXml createTask => factory.Create(createTask.CycleType),
			CreateOrUpdateCycleTypeTaskXml createOrUpdateTask => factory.CreateOrUpdate(createOrUpdateTask.CycleType),
			UpdateCycleTypeTaskXml updateTask => factory.Update(updateTask.Name, updateTask.CycleType),
			RemoveCycleTypeTaskXml removeTask => RemoveTask(removeTask),
			_ => throw new NotSupportedException(task.GetType().Name)
		};

	/// <summary>
	/// Removal produces no result object and returns null after the factory call.
	/// </summary>
	private XmlTaskResultBase? RemoveTask(RemoveCycleTypeTaskXml removeTask)
	{
		factory.Remove(removeTask.Name);
		return null;
	}
}
