/*
 * Runtime service raising TaskProcessed with a task item and an accompanying object.
 */
using System;

namespace DORSANEX.Core.ImportExport;

public interface ITaskPostProcessor : IRuntimeService
{
  event Action<TaskItem, object> TaskProcessed;
}
