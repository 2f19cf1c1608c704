using System;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Provides task source.
/// Must be headless.
/// </summary>
public interface ITaskSource : IRuntimeService
{
  void SendToDone(ITaskContext context);

  void SendToError(ITaskContext context, Exception exception);

  void SendToOut(ITaskContext context, string fileContent);
}
