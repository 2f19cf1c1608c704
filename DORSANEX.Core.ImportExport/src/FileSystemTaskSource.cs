/*
 * Turns XML files that appear in an In folder under the configured task folder into tasks, and
 * files their outcome into sibling Done, Error and Out folders. Start subscribes to the task
 * service status, and a true status subscribes to the folder setting. Each folder value recomputes
 * the subfolders and restarts a background loop that creates them and starts the watcher. The
 * watcher's Created event drives OnAdded, which reads, prepares and builds the task and hands it
 * to the task service. The Send methods are called back later with the FileSystemTaskContext made
 * in OnAdded, and they work only while State is Running.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Settings;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.ImportExport
{
  public class FileSystemTaskSource : ITaskSource, IRuntimeService
  {
    private readonly TaskService taskService;
    private readonly IntegrationSettings dorsanexSettings;
    private readonly IFileSystem fileSystem;
    private readonly IFileSystemWatcher fileSystemWatcher;
    private readonly IXmlTaskPrepareService xmlTaskPrepareService;
    private readonly XmlTaskFactory taskFactory;
    private readonly ILogger<FileSystemTaskSource> logger;
    /// <summary>
    /// Cancels the folder-creation retry loop; it is replaced on every folder setting value, so
    /// only the newest loop keeps running.
    /// </summary>
    private CancellationTokenSource stopToken;
    private IDisposable statusSubscription;
    private IDisposable settingsSubscription;

    /// <summary>
    /// stateLock serialises InnerStart and InnerStop calls that come from status notifications and
    /// from Stop; onAddedLock makes watcher events handle one file at a time.
    /// </summary>
    private readonly object stateLock = new object();
    private readonly object onAddedLock = new object();
    /// <summary>
    /// These stay empty until InnerStart receives the first folder setting value; every path below
    /// is derived from mainFolder.
    /// </summary>
    private string doneFolder = string.Empty;
    private string errorFolder = string.Empty;
    private string inFolder = string.Empty;
    private string mainFolder = string.Empty;
    private string outFolder = string.Empty;

    public RuntimeState State { get; private set; }

    private void EnsureStarted()
    {
      if (State!=RuntimeState.Running)
        throw new InvalidOperationException($"Service not started! Service state is '{State}'");
    }

    /// <summary>
    /// Moves the task file into Error, then appends an error element after its existing content and
    /// rewrites it in the encoding its declaration names. For the message Bad date, the file ends
    /// with a new line and &lt;error text="Bad date"/&gt;. Any exception is logged and swallowed,
    /// so the caller goes on.
    /// </summary>
    private void SendToError(string fileName, Exception exception)
    {
      try {
        // т.к. полученный путь файла относится к папке обработки (отсюда он потом будет перенесён в error-папку), то необходимо очистить имя файла от пути
        fileName = Path.GetFileName(fileName);
        // The move comes first, so the content is read and rewritten at its final name, which may
        // be renumbered.
        var errorFileName =  MoveFile(inFolder, errorFolder, fileName);
        var fileContent = fileSystem.ReadAllBytes(errorFileName);
        var encoding = XmlEncodingDetector.GetEncoding(fileContent);
        var xmlContent = encoding.GetString(fileContent);
        xmlContent += Environment.NewLine + "<error text=\"" + exception.Message + "\"/>";
        fileSystem.WriteAllText(errorFileName, xmlContent, encoding);
      }
      catch (Exception ex)
      {
        logger.LogError(ex, "Error occurred during write error to import file");
      }
    }

    private void InitWatcher()
    {
      // Removing the handler before adding it keeps a single handler attached when Start runs
      // again after Stop.
      fileSystemWatcher.Created -= OnAdded;
      fileSystemWatcher.Created += OnAdded;
      fileSystemWatcher.Path = inFolder;
      fileSystemWatcher.Filter = "*.xml";
      fileSystemWatcher.EnableRaisingEvents = true;
      fileSystemWatcher.EnableRaisingForExistedFiles = true;
    }

    private void CheckFolder(string folder)
    {
      if (!fileSystem.DirectoryExists(folder))
      {
        fileSystem.CreateDirectory(folder);
      }
    }

    /// <summary>
    /// Retries until all five folders exist and the watcher is started, waiting five minutes after
    /// each failure. A cancelled token ends the loop; during the wait it ends it with the
    /// Task.Delay cancellation exception.
    /// </summary>
    private async Task ReinitializeFoldersAndWatcherAsync(CancellationToken cancellationToken)
    {
      var initialized = false;
      while (!initialized && !cancellationToken.IsCancellationRequested)
      {
        // The watcher is stopped and pointed at the current In folder before the folders are
        // checked and it is started again.
        fileSystemWatcher.StopWatch();
        fileSystemWatcher.Path = inFolder;
        try
        {
          CheckFolder(mainFolder);
          CheckFolder(inFolder);
          CheckFolder(outFolder);
          CheckFolder(errorFolder);
          CheckFolder(doneFolder);

          fileSystemWatcher.StartWatch();

          initialized = true;
        }
        catch (Exception e)
        {
          logger.LogError(e, "Can't create path. See error.");
          await Task.Delay(TimeSpan.FromMinutes(5), cancellationToken);
        }
      }
    }


    /// <inheritdoc />
    public void Start()
    {
      // A second Start on a running source does nothing; the status subscription decides when the
      // source actually runs.
      if (State==RuntimeState.Running)
        return;

      InitWatcher();

      statusSubscription?.Dispose();
      // Every status value is handled under stateLock: true starts the source and false stops it,
      // so the source follows the task service.
      statusSubscription =
        taskService.Status.Subscribe(status => {
          lock (stateLock) {
            if (status)
              InnerStart();
            else
              InnerStop();
          }
        });
    }

    /// <inheritdoc />
    public void Stop()
    {
      // Returns early only when the source is not running and there is no status subscription.
      if (State!=RuntimeState.Running && statusSubscription==null)
        return;

      // Both subscriptions are disposed before InnerStop, so no status or folder value can restart
      // the source afterwards.
      settingsSubscription?.Dispose();
      settingsSubscription = null;

      statusSubscription?.Dispose();
      statusSubscription = null;

      lock (stateLock) {
        InnerStop();
      }

      fileSystemWatcher.Created -= OnAdded;
    }

    private void InnerStart()
    {
      if (State==RuntimeState.Running)
        return;

      settingsSubscription?.Dispose();
      // A folder value such as C:\Tasks gives C:\Tasks\In, Out, Error and Done. The lambda reads
      // the setting's current Value, not the emitted argument.
      settingsSubscription = dorsanexSettings.Import.FileSystemTaskFolder.AsObservable()
        .Subscribe(path => {
          mainFolder = dorsanexSettings.Import.FileSystemTaskFolder.Value;
          inFolder = Path.Combine(mainFolder, "In");
          outFolder = Path.Combine(mainFolder, "Out");
          errorFolder = Path.Combine(mainFolder, "Error");
          doneFolder = Path.Combine(mainFolder, "Done");

          // Cancelling the previous token stops a retry loop that may still be waiting on an older
          // folder value.
          stopToken?.Cancel();
          stopToken = new CancellationTokenSource();

          // Runs without being awaited, so folder creation may still be retrying after State
          // becomes Running.
          Task.Run(async () => await ReinitializeFoldersAndWatcherAsync(stopToken.Token));

        });
      // Set as soon as the subscription exists, before the folders have been created.
      State = RuntimeState.Running;
    }

    private void InnerStop()
    {
      if (State!=RuntimeState.Running)
        return;

      // Stops folder updates, cancels a pending folder retry and stops the watcher; the Created
      // handler stays attached until Stop.
      settingsSubscription?.Dispose();

      stopToken?.Cancel();

      fileSystemWatcher.StopWatch();

      State = RuntimeState.Stopped;
    }

    /// <inheritdoc />
    public void SendToDone(ITaskContext context)
    {

      EnsureStarted();

      // A context from another source fails this cast with InvalidCastException.
      var taskContext = (FileSystemTaskContext) context;
      MoveFile(inFolder, doneFolder, taskContext.FileName);
    }

    /// <inheritdoc />
    public void SendToError(ITaskContext context, Exception exception)
    {

      EnsureStarted();

      var taskContext = (FileSystemTaskContext) context;
      SendToError(taskContext.FileName, exception);
    }

    /// <inheritdoc />
    public void SendToOut(ITaskContext taskContext, string fileContent)
    {
      EnsureStarted();
      var fileContextInfo = (FileSystemTaskContext) taskContext;
      // The answer takes the task file's name inside Out and is numbered if that name is already
      // taken.
      CreateFile(outFolder, fileContextInfo.FileName, fileContent);
    }

    private string CreateFile(string path, string originalFileName, string fileContent)
    {
      originalFileName = Path.GetFileName(originalFileName);
      var fullName = GetFreeFileName(path, originalFileName);
      fileSystem.WriteAllText(fullName, fileContent);

      return fullName;
    }

    /// <summary>
    /// Returns the destination path actually used, which differs from fileName when the target
    /// folder already holds that name.
    /// </summary>
    private string MoveFile(string fromFolder, string toFolder, string fileName)
    {
      fileName = Path.GetFileName(fileName);
      var fromFileFullName = Path.Combine(fromFolder, fileName);
      var freeFileName = GetFreeFileName(toFolder, fileName);
      fileSystem.MoveFile(fromFileFullName, freeFileName);
      return freeFileName;
    }

    /// <summary>
    /// Adds an increasing counter until the name is free. With report.xml and report (1).xml
    /// already in the folder, the result is report (2).xml.
    /// </summary>
    private string GetFreeFileName(string destinationFolder, string destinationFile)
    {
      var fileName = Path.Combine(destinationFolder, destinationFile);
      var i = 1;
      while (fileSystem.FileExists(fileName))
      {
        var fName = Path.GetFileNameWithoutExtension(destinationFile);
        var ext = Path.GetExtension(destinationFile);
        var newName = $"{fName} ({i}){ext}";
        fileName = Path.Combine(destinationFolder, newName);
        ++i;
      }
      return fileName;
    }

    private void OnAdded(object source, FileSystemEventArgs e)
    {
      // Watcher events may arrive concurrently; the lock handles the files one after another.
      lock (onAddedLock) {

        var filePath = e.FullPath;
        var context = new FileSystemTaskContext(filePath);

        try {
          // TryToReadTaskXml returns true or throws, so read errors reach the catch below.
          if (!TryToReadTaskXml(filePath, out var preparedXml))
            throw new Exception("Unexpected error occurred when tried to read task xml " + filePath);

          // Result false alone does not reject the file; the file is rejected only when validation
          // errors are reported as well.
          if (!preparedXml.Result && preparedXml.ValidationResult.HasErrors())
            throw new Exception(preparedXml.ValidationResult.ToString());

          var task = taskFactory.CreateTask(preparedXml.TransformedXml);
          var taskItem = new TaskItem(this, task, preparedXml.OriginalXml);
          taskService.AddTask(context, taskItem);
        } catch (Exception ex) {
          logger.LogError(ex, "{Message}", ex.Message);
          taskService.RaiseTaskCreationFailed(this, context, ex);
        }
      }
    }

    /// <summary>
    /// Makes up to ten attempts, one second apart. A missing or unreadable file counts as a failed
    /// attempt, and so does a preparation that reports Root element is missing. After the tenth
    /// attempt it throws InvalidOperationException instead of returning false.
    /// </summary>
    private bool TryToReadTaskXml(string filePath, [NotNullWhen(true)] out XmlTaskPrepareResult preparedXml) 
    {
      Encoding detectedEncoding;
      string fileContent;
      const int readAttempts = 10;
      var attempt = 0;

      while (++attempt <= readAttempts) {
        try {
          if (!fileSystem.FileExists(filePath)) {
            logger.LogError("File not found {FilePath}", filePath);
            throw new FileNotFoundException("File not found " + filePath);
          }
          var fileBytes = fileSystem.ReadAllBytes(filePath);
          detectedEncoding = XmlEncodingDetector.GetEncoding(fileBytes);
          fileContent = detectedEncoding.GetString(fileBytes);
        }
        catch (Exception e) {
          logger.LogError(e, "Attempt ({Attempt}) to read file failed. Error message: {Message}", attempt, e.Message);
          Thread.Sleep(1000);
          continue;
        }
        preparedXml = xmlTaskPrepareService.Prepare(fileContent, detectedEncoding);
        // Only this validation error is retried; any other preparation result, valid or not, ends
        // the loop.
        if (preparedXml.ValidationResult.Errors.Any(error => error == "Root element is missing.")) 
          Thread.Sleep(1000);
        else
          return true;
      }
      throw new InvalidOperationException($"File '{filePath}' read failed ({readAttempts} attempts)");
    }

    /// <summary>
    /// Only stores the dependencies; nothing is watched until Start is called and the task service
    /// reports a true status.
    /// </summary>
    public FileSystemTaskSource(TaskService taskService, IntegrationSettings dorsanexSettings, IFileSystem fileSystem, IFileSystemWatcher fileSystemWatcher,
      IXmlTaskPrepareService xmlTaskPrepareService, XmlTaskFactory taskFactory, ILogger<FileSystemTaskSource> logger) {
      this.taskService=taskService;
      this.dorsanexSettings=dorsanexSettings;
      this.fileSystemWatcher=fileSystemWatcher;
      this.fileSystem=fileSystem;
      this.xmlTaskPrepareService=xmlTaskPrepareService;
      this.taskFactory=taskFactory;
      this.logger=logger;
    }
  }
}
