/*
 * Handles the end of each task reported by the task service. It routes the task's context to its
 * source's done or error destination. When answers for external requests are enabled, it also
 * builds an XML task report and sends it to the source's out destination. Handlers for completion,
 * task failure and task creation failure are attached in Start and detached in Stop, and the
 * constructor drives both from the task service status. After routing, TaskProcessed is raised
 * with the result or the exception.
 */
using System;
using System.Reactive.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DORSANEX.Core.Settings;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.ImportExport
{
  public class TaskServicePostProcessor : ITaskPostProcessor, IRuntimeService
  {
    private readonly TaskService taskService;
    private readonly IntegrationSettings dorsanexSettings;
    private readonly IXmlTransformer xmlTransformer;
    private readonly ILogger<ITaskPostProcessor> logger;
    private readonly XmlTaskResultSerializer serializer;
    public RuntimeState State { get; private set; }

    /// <summary>
    /// Raised after routing and reporting, with a null TaskItem when task creation failed.
    /// </summary>
    public event Action<TaskItem, object> TaskProcessed;

    public void Start()
    {
      if (State==RuntimeState.Running)
        return;

      // The Running guard above keeps these handlers from being attached twice.
      taskService.TaskCompleting += OnTaskCompleting;
      taskService.TaskFailing += OnTaskFailing;
      taskService.TaskCreationFailed += OnTaskCreationFailed;

      State = RuntimeState.Running;
    }

    public void Stop()
    {
      if (State!=RuntimeState.Running)
        return;

      taskService.TaskCompleting -= OnTaskCompleting;
      taskService.TaskFailing -= OnTaskFailing;
      taskService.TaskCreationFailed -= OnTaskCreationFailed;

      State = RuntimeState.Stopped;
    }

    public void RaiseTaskProcessed(ITaskContext taskContext, TaskItem taskProvider, object result)
    {
      TaskProcessed?.Invoke(taskProvider, result);
    }

    private void OnTaskCompleting(ITaskContext taskContext, TaskItem taskItem, object executionResult)
    {
      InnerTaskCompleting(taskContext, taskItem, executionResult);
      RaiseTaskProcessed(taskContext, taskItem, executionResult);
    }

    private void OnTaskFailing(ITaskContext taskContext, TaskItem taskItem, Exception exception)
    {
      InnerTaskFailed(taskContext,taskItem, taskItem.Source, exception);
      RaiseTaskProcessed(taskContext, taskItem, exception);
    }

    /// <summary>
    /// No TaskItem exists when creation fails, so the source comes from the event and the report
    /// uses default declaration values.
    /// </summary>
    private void OnTaskCreationFailed(ITaskContext taskContext, ITaskSource source, Exception exception)
    {
      InnerTaskFailed(taskContext, null, source, exception);
      RaiseTaskProcessed(taskContext, null, exception);
    }

    /// <summary>
    /// A multiline task gets an outer taskReport whose taskResult holds a results element with
    /// nested reports; any other task gets a single report. The finished document is passed through
    /// the transformer. Any other exception makes the method return null.
    /// </summary>
    private XDocument BuildTaskReport(TaskItem taskProvider, object executionResult)
    {
      try {
        var taskReportDocument = CreateTaskReport(taskProvider);
        using (var taskReportWriter = taskReportDocument.CreateWriter()) {
          var task = taskProvider?.Task;
          if (task is IMultilineTask multilineTask) {
            taskReportWriter.WriteStartElement("taskReport");
                      taskReportWriter.WriteStartElement("taskResult");
                      taskReportWriter.WriteAttributeString("identifier", task.Identifier?? "");
            taskReportWriter.WriteStartElement("results");
            var multilineTasks = multilineTask.Tasks;
            // A single fail result is written as one nested report; any other result type leaves the
            // results element empty.
            if (executionResult is XmlTaskResultCollection collection) {
              // Subtask i is paired with collection entry i, so the collection must list its
              // results in subtask order.
              for (int i = 0; i < multilineTasks.Length; i++) {
                WriteTaskReport(multilineTasks[i], collection[i], taskReportWriter, string.Empty);
                taskReportWriter.Flush();
              }
            } else if (executionResult is XmlTaskResultFail) {
              WriteTaskReport(task, executionResult, taskReportWriter, string.Empty);
            }
            taskReportWriter.WriteEndElement();
            taskReportWriter.WriteEndElement();
            taskReportWriter.WriteEndElement();
          } else {
            WriteTaskReport(task, executionResult, taskReportWriter, taskProvider?.OriginalRequest);
          }
        }
        var result = taskReportDocument;
        try {
          // A transform error is logged, and the untransformed report is kept.
          result = xmlTransformer.Transform(taskReportDocument);
        }
        catch (Exception e) {
          logger.LogError(e, "Out transform error");
        }
        return result;
      }
      catch (Exception e) {
        logger.LogError(e, e.Message);
        // Null goes back to the caller, which then sends no report.
        return null;
      }
    }

    /// <summary>
    /// Copies the XML declaration of the original request when it has one; otherwise it uses
    /// version 1.0, utf-8 and an empty standalone value. The document holds only the declaration,
    /// and BuildTaskReport writes the root through its writer.
    /// </summary>
    private static XDocument CreateTaskReport(TaskItem taskProvider) 
    {
      var version = "1.0";
      var encoding = Encoding.UTF8.WebName;
      var standalone = "";
      var originXDocument = taskProvider == null ? null : XDocument.Parse(taskProvider.OriginalRequest ?? "");
      if (originXDocument?.Declaration!=null) {
        version = originXDocument.Declaration.Version;
        encoding = originXDocument.Declaration.Encoding;
        standalone = originXDocument.Declaration.Standalone;
      }
      return new (new XDeclaration(version, encoding, standalone));
    }

    private void WriteTaskReport(XmlTaskBase task, object executionResult, XmlWriter taskReportWriter, string taskRequest)
    {
      taskReportWriter.WriteStartElement("taskReport");
        taskReportWriter.WriteStartElement("taskResult");
          taskReportWriter.WriteAttributeString("identifier", task?.Identifier?? "");
          GetSerializationResult(executionResult, task?.ExtensionData, taskReportWriter);
        taskReportWriter.WriteEndElement();
        // A fail result gives status FAIL with a message such as Error: Timeout; followed by a new
        // line and StackTrace: with the trace. Any other result gives OK and COMPLETED.
        if (executionResult is XmlTaskResultFail failMessageText)
          WriteTaskStatus(taskReportWriter, "FAIL", $"Error: {failMessageText.FailMessage};{Environment.NewLine}StackTrace: {((XmlTaskResultFail) executionResult).StackTrace??""} "); 
        else
          WriteTaskStatus(taskReportWriter, "OK", "COMPLETED");
      taskReportWriter.WriteEndElement();
    }

    private void WriteTaskStatus(XmlWriter writer, string status, string statusMessage)
    {
      writer.WriteStartElement("taskStatus");
        writer.WriteElementString("status", status);
        writer.WriteElementString("status_message", statusMessage);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Collections are flattened recursively, and each entry is serialised with the same extension
    /// data. Serialisation errors, including extension data that cannot be parsed, are swallowed,
    /// so a failing entry is simply missing from taskResult.
    /// </summary>
    private void GetSerializationResult(object executionResult, string extensionData, XmlWriter writer)
    {
      if (executionResult is XmlTaskResultCollection collection) {
        var count = collection.Count;
        for (int i = 0; i < count; i++) {
          XmlTaskResultBase xmlTaskResult = collection[i];
          GetSerializationResult(xmlTaskResult, extensionData, writer);
        }
        return;
      }
      try {
        var extensionXDataElement = extensionData == null ? null : XElement.Parse(extensionData);
        serializer.TrySerialize(writer, executionResult, extensionXDataElement);
      } catch {}
    }

    private void InnerTaskCompleting([NotNull] ITaskContext taskContext, [NotNull] TaskItem taskItem, object executionResult)
    {
      // The source is told first; the report is optional and depends on the setting below.
      taskItem.Source.SendToDone(taskContext);

      if (!dorsanexSettings.Import.BuildAnswersForExternalRequests.Value)
        return;

      var result = BuildTaskReport(taskItem, executionResult);
      if (result != null)
        taskItem.Source.SendToOut(taskContext, result.ToString());
    }

    private void InnerTaskFailed([NotNull] ITaskContext taskContext, [CanBeNull] TaskItem taskItem, [NotNull] ITaskSource source, [NotNull] Exception exception)
    {
      source.SendToError(taskContext, exception);

      if (!dorsanexSettings.Import.BuildAnswersForExternalRequests.Value)
        return;

      // A partial failure carries its own result, which is reported item by item. Any other
      // exception becomes a single fail result with its message and stack trace.
      XDocument result = exception is XmlTaskPartialFailException exc ? BuildTaskReport(taskItem, exc.Result) : BuildTaskReport(taskItem,new XmlTaskResultFail(exception.Message, exception.StackTrace));

      if (result != null)
        source.SendToOut(taskContext, result.ToString());
    }

    public TaskServicePostProcessor(TaskService taskService, IXmlTransformer xmlTransformer,
      IntegrationSettings dorsanexSettings, ILogger<ITaskPostProcessor> logger, XmlTaskResultSerializer serializer) {
      this.taskService=taskService??throw new ArgumentNullException(nameof(taskService));
      this.xmlTransformer=xmlTransformer??throw new ArgumentNullException(nameof(xmlTransformer));
      this.dorsanexSettings=dorsanexSettings??throw new ArgumentNullException(nameof(dorsanexSettings));
      this.logger=logger;
      this.serializer=serializer;

      // The processor starts and stops itself with each task service status value.
      taskService.Status.Subscribe(status => {
        if (status)
          Start();
        else
          Stop();
      });
    }
  }
}
