/*
 * Keeps an in-memory index of generated reports keyed by Guid and stores each report's body and
 * log as files in a "Reports" subfolder of the service folder. Callers register a ReportInfo with
 * AddReportInfo first, then attach bytes with AddReport and AddLog. Reads give a null body until
 * the report is Completed or its log has been saved. Every method that touches the dictionary
 * holds syncRoot, and the file reads, writes and deletes done there run under that lock too.
 * Adding more reports than MaxStoredReports evicts the ones that started earliest.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using DORSANEX.Core;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Common;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GeneratedReportsStore
  {
    private const string ReportStorageFolder = "Reports";

    private readonly object syncRoot = new object();
    private readonly Dictionary<Guid, ReportInfo> reportInfo = new Dictionary<Guid, ReportInfo>();
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly IServiceFolderProvider serviceFolderProvider;
    private readonly IFileSystem fileSystem;
    private readonly IOptionsMonitor<ReportRetentionOptions> reportOptionsMonitor;
    private readonly ILogger logger;

    public GeneratedReportsStore(
      IDateTimeOffsetProvider dateTimeOffsetProvider,
      IServiceFolderProvider serviceFolderProvider,
      IFileSystem fileSystem,
      IOptionsMonitor<ReportRetentionOptions> reportOptionsMonitor,
      ILogger<GeneratedReportsStore> logger)
    {
      this.dateTimeOffsetProvider = dateTimeOffsetProvider;
      this.serviceFolderProvider = serviceFolderProvider;
      this.fileSystem = fileSystem;
      this.reportOptionsMonitor = reportOptionsMonitor;
      this.logger = logger;

      // Runs before any report is registered. TryGetReportFilesFolder creates the folder if it is
      // missing and recreates it on the next save.
      CleanupReportFilesFolder();
    }

    public ReportFile GetReport(Guid fileGuid)
    {
      return GetFileContent(fileGuid, ReportFileType.Report);
    }

    public ReportFile GetLog(Guid fileGuid)
    {
      return GetFileContent(fileGuid, ReportFileType.Log);
    }

    /// <summary>
    /// Returns null for an unknown id. Returns a ReportFile with a null body when the file is not
    /// ready, and loaded bytes otherwise; those bytes are still null if LoadFile fails.
    /// </summary>
    private ReportFile GetFileContent(Guid fileGuid, ReportFileType fileType)
    {
      lock (syncRoot)
      {
        if (!reportInfo.TryGetValue(fileGuid, out var info))
        {
          return null;
        }

        string fileName = info.ReportOptions.Name;
        if (fileType == ReportFileType.Log)
        {
          // The log name is derived from the report name, e.g. "sales.xlsx" becomes "sales.log".
          fileName = Path.ChangeExtension(info.ReportOptions.Name, "log");
        }

        var reportIsNotFinished = info.Status != ReportStatus.Completed;
        // A Failed or CancellationRequested report gives a null body just like an unfinished one.
        if ((fileType == ReportFileType.Log && !info.LogFileSaved)
          || (fileType == ReportFileType.Report && reportIsNotFinished))
        {
          return new ReportFile(fileName, fileBody: null);
        }

        var data = LoadFile(fileGuid, fileType);
        var file = new ReportFile(fileName, data);
        return file;
      }
    }

    public IQueryable<ReportInfo> GetReports(long? userId = null)
    {
      lock (syncRoot)
      {
        var infos = userId.HasValue
          ? reportInfo.Values.Where(r => r.ReportOptions.User.Id == userId)
          : reportInfo.Values;

        // ToArray takes a snapshot under the lock, so the returned queryable never enumerates the
        // live dictionary. The ReportInfo objects themselves are still shared.
        return infos.ToArray().AsQueryable();
      }
    }

    public void AddReportInfo(ReportInfo info)
    {
      lock (syncRoot)
      {
        // Add throws on a duplicate id before any eviction happens.
        reportInfo.Add(info.Id, info);

        var config = reportOptionsMonitor.CurrentValue;
        // Example: with MaxStoredReports 10 and 12 entries, the two with the earliest Started are
        // deleted. That can include the report just added.
        var toDelete = reportInfo.Count - config.MaxStoredReports;
        if (toDelete > 0)
        {
          // ToArray materializes the victims first, because DeleteReportInsideLock removes entries
          // from the dictionary being enumerated.
          foreach (var r in reportInfo.Values.OrderBy(ri => ri.Started).Take(toDelete).ToArray())
          {
            DeleteReportInsideLock(r);
          }
        }
      }
    }

    public void AddReport(Guid id, ReportFile file)
    {
      AddFileToStore(id, ReportFileType.Report, file);
    }

    public void AddLog(Guid id, ReportFile file)
    {
      AddFileToStore(id, ReportFileType.Log, file);
    }

    private void AddFileToStore(Guid id, ReportFileType fileType, ReportFile file)
    {
      lock (syncRoot)
      {
        // A file for an unknown or already evicted id is dropped without any error.
        if (!reportInfo.TryGetValue(id, out var info))
        {
          return;
        }

        var saved = SaveFile(info.Id, fileType, file.FileBody);
        if (fileType == ReportFileType.Log)
        {
          info.LogFileSaved = saved;
          return;
        }

        if (fileType == ReportFileType.Report)
        {
          // The status follows the save outcome, and ContentLength is set from the body even when
          // the save failed.
          info.Status = saved ? ReportStatus.Completed : ReportStatus.Failed;
          info.Completed = dateTimeOffsetProvider.Now;
          info.ContentLength = file.FileBody.Length;
        }
      }
    }

    /// <summary>
    /// Returns false for an unknown id (info is then null) or a status that IsFinal reports as
    /// final. Otherwise it only marks CancellationRequested and stops no running work.
    /// </summary>
    public bool SetAsCancelling(Guid generatedReportGuid, out ReportInfo info)
    {
      lock (syncRoot)
      {
        if (!reportInfo.TryGetValue(generatedReportGuid, out info))
        {
          return false;
        }

        if (info.Status.IsFinal())
        {
          return false;
        }

        info.Status = ReportStatus.CancellationRequested;

        return true;
      }
    }

    /// <summary>
    /// Read errors are logged and turned into null, not rethrown.
    /// </summary>
    private byte[] LoadFile(Guid fileId, ReportFileType fileType)
    {
      if (!TryBuildFileName(fileId, fileType, out string fileName))
      {
        return null;
      }

      try
      {
        var data = fileSystem.ReadAllBytes(fileName);
        return data;
      }
      catch (Exception exc)
      {
        logger.LogError(exc, "Failed to load report file for fileId={fileId}, fileType={fileType}", fileId, fileType);
      }

      return null;
    }

    private bool SaveFile(Guid fileId, ReportFileType fileType, byte[] data)
    {
      if (!TryBuildFileName(fileId, fileType, out string fileName))
      {
        return false;
      }

      try
      {
        fileSystem.WriteAllBytes(fileName, data);
        return true;
      }
      catch (Exception exc)
      {
        logger.LogError(exc,
          "Failed to save report file for fileId={fileId}, fileType={fileType}, and data length={length}", fileId,
          fileType, data.Length);
      }

      return false;
    }

    /// <summary>
    /// The caller must hold syncRoot. If a delete throws, the entry stays in the index and the
    /// eviction loop moves on.
    /// </summary>
    private void DeleteReportInsideLock(ReportInfo info)
    {
      try
      {
        if (TryBuildFileName(info.Id, ReportFileType.Report, out string name)
          && fileSystem.FileExists(name))
        {
          fileSystem.DeleteFile(name);
        }

        if (TryBuildFileName(info.Id, ReportFileType.Log, out name)
          && fileSystem.FileExists(name))
        {
          fileSystem.DeleteFile(name);
        }

        _ = reportInfo.Remove(info.Id);
      }
      catch (Exception exc)
      {
        logger.LogError(exc, "Failed to remove report={id}", info.Id);
      }
    }

    private void CleanupReportFilesFolder()
    {
      if (!TryGetReportFilesFolder(out string folderName))
      {
        return;
      }

      try
      {
        fileSystem.DeleteDirectory(folderName);
      }
      catch (Exception exc)
      {
        logger.LogError(exc, "Failed to cleanup folder for report files");
      }
    }

    private bool TryBuildFileName(Guid fileId, ReportFileType fileType, out string fullName)
    {
      // The report file is named by the bare Guid and the log by Guid plus ".log", not by the
      // user's file name.
      string fileName = fileType == ReportFileType.Report ?
        fileId.ToString() : Path.ChangeExtension(fileId.ToString(), "log");

      fullName = TryGetReportFilesFolder(out string folderName) ?
        Path.Combine(folderName, fileName) : string.Empty;

      // An empty path means the folder could not be obtained.
      return !string.IsNullOrEmpty(fullName);
    }

    /// <summary>
    /// Each call may create the directory. Exceptions from the provider or the file system are
    /// logged and reported as false.
    /// </summary>
    private bool TryGetReportFilesFolder(out string folderName)
    {
      try
      {
        folderName = Path.Combine(serviceFolderProvider.Folder, ReportStorageFolder);
        if (!fileSystem.DirectoryExists(folderName))
        {
          fileSystem.CreateDirectory(folderName);
        }

        return true;
      }
      catch (Exception exc)
      {
        folderName = string.Empty;
        logger.LogError(exc, "Failed to get folder for report files");
      }

      return false;
    }

    private enum ReportFileType
    {
      Report = 0,
      Log = 1,
    }
  }
}
