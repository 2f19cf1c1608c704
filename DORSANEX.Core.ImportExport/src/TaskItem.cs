/*
 * Immutable record of one queued task, holding its source, the task object, the raw request text
 * and the local time at which it was created.
 */
namespace DORSANEX.Core.ImportExport;

using System;

public sealed class TaskItem
{
    internal TaskItem(ITaskSource source, XmlTaskBase task, string originalRequest)
    {
        TimeStamp = DateTimeOffset.Now;
        Task = task ?? throw new ArgumentNullException(nameof(task));
        Source = source ?? throw new ArgumentNullException(nameof(source));
        OriginalRequest = originalRequest;
    }

    public DateTimeOffset TimeStamp { get; }
    public ITaskSource Source { get; }
    public XmlTaskBase Task { get; }
    public string OriginalRequest { get; }
}
