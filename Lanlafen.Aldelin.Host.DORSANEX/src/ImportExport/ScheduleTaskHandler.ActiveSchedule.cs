using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
  public partial class ScheduleTaskHandler
  {
    /// <summary>
    /// Makes the imported operations the active schedule from scheduleStart: scheduled jobs planned
    /// from that time on that the import does not list are unscheduled; each imported operation is
    /// created or updated, rolled back where the stored state is ahead of the imported one, and
    /// brought to its imported state.
    /// </summary>
    private XmlTaskResultOperation[] SetActiveSchedule(DateTimeOffset scheduleStart, OperationXml[] operations,
      ref List<string> warnings)
    {
      var timeStamp = timeProvider.Now;
      var operatorSid = userProvider.GetCurrentUserSid();
      operations ??= Array.Empty<OperationXml>();

      var identifiers = operations
        .Select(o => o.Identifier)
        .Where(id => !string.IsNullOrWhiteSpace(id))
        .ToHashSet();
      var droppedJobs = Query.All<Job>()
        .Where(j => j.Status == JobStatus.Scheduled && j.PlannedStart >= scheduleStart)
        .ToArray()
        .Where(j => !identifiers.Contains(j.ExternalIdentifier))
        .ToArray();
      foreach (var job in droppedJobs)
      {
        try
        {
          jobService.Unschedule(job.Id, timeStamp, operatorSid);
        }
        catch (Exception ex)
        {
          warnings.Add($"Operation '{job.ExternalIdentifier}' can't be unscheduled. Error: {ex.Message}");
        }
      }

      var resultOperations = new List<XmlTaskResultOperation>();
      var operationProgressValue = CalculateOperationPercentValue(operations.Length);
      var currentProgress = (double)0;
      foreach (var operation in operations)
      {
        var job = CreateOperation(operation, warnings);
        if (job is not null)
        {
          RegressOperationStateFor(job, operation, warnings, timeStamp, operatorSid);
          ProcessOperationState(job, operation, warnings, timeStamp, operatorSid);
          resultOperations.Add(Map<XmlTaskResultOperation>(job));
        }
        TickProgress(operationProgressValue, ref currentProgress);
      }

      return resultOperations.ToArray();
    }

    /// <summary>
    /// Replaces the job's media files with the imported ones when the file names differ; a file
    /// listed without a body is stored empty.
    /// </summary>
    private void UpdateFiles(Job operation, OperationXml source)
    {
      var mediaFiles = operation.MediaFiles.ToArray();
      if (!IsMediaFilesNeedUpdate(mediaFiles, source.MediaFiles))
        return;

      foreach (var mediaFile in mediaFiles)
        mediaFileService.RemoveMediaFile(mediaFile);

      foreach (var file in source.MediaFiles ?? Array.Empty<string>())
      {
        var data = source.MediaFilesBody.TryGetValue(file, out var body) ? body : Array.Empty<byte>();
        operation.MediaFiles.Add(mediaFileService.CreateMediaFile(operation, Path.GetFileName(file), data));
      }
    }
  }
}
