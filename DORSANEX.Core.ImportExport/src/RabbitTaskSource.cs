/*
 * Feeds tasks from RabbitMQ messages and publishes their outcomes to configured RabbitMQ
 * destinations. Start combines the task service status with the In queue's enabled setting. While
 * both are true, the source follows In settings changes and rebuilds its subscriber on each
 * change; when either turns false, the subscriber is torn down. Each received message is prepared
 * as UTF-8 XML, built into a task, added to the task service and then confirmed. The Send methods
 * are called back with a RabbitTaskContext and return without sending when their destination is
 * not enabled.
 */
using System;
using System.Reactive.Linq;
using System.Text;
using DORSANEX.Core.ImportExport.Extensions;
using DORSANEX.Core.Settings;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.ImportExport
{
  public class RabbitTaskSource : ITaskSource, IRuntimeService, IDisposable
  {
    private readonly TaskService taskService;
    private readonly IntegrationSettings dorsanexSettings;
    private readonly IRabbitSender rabbitSender;
    private readonly XmlTaskFactory taskFactory;
    private readonly IXmlTaskPrepareService xmlTaskPrepareService;
    private readonly ILogger<RabbitTaskSource> logger;
    private readonly object stateLock = new object();
    private IDisposable enabledSubscription;
    private RabbitSubscriber subscriber;
    private IDisposable subscriptionToken;
    private IDisposable settingsChangeSubscription;
    public RuntimeState State { get; private set; }

    private void EnsureStarted()
    {
      if (State!=RuntimeState.Running) {
        throw new InvalidOperationException($"Service not started! Service state is '{State}'");
      }
    }

    public void SendToDone(ITaskContext context)
    {
      EnsureStarted();
      // Only a true setting sends anything. The original body bytes are resent unchanged.
      if (dorsanexSettings.Import.RabbitMQ.Done.IsEnabled.Value!=true)
        return;

      var doneSettings = dorsanexSettings.Import.RabbitMQ.Done;
      var ctx = (RabbitTaskContext) context;
      rabbitSender.Send(doneSettings, ctx.Body);
    }

    public void SendToError(ITaskContext context, Exception exception)
    {
      EnsureStarted();

      if (dorsanexSettings.Import.RabbitMQ.Error.IsEnabled.Value!=true)
        return;
      var ctx = (RabbitTaskContext) context;
      // The body is decoded as UTF-8, and an error element with the exception message is added
      // after a new line.
      var message = Encoding.UTF8.GetString(ctx.Body);
      message += "\n<error text=\"" + exception.Message + "\"/>";
      var errorSettings = dorsanexSettings.Import.RabbitMQ.Error;
      rabbitSender.Send(errorSettings, message);
    }

    public void SendToOut(ITaskContext context, string fileContent)
    {
      EnsureStarted();

      if (dorsanexSettings.Import.RabbitMQ.Out.IsEnabled.Value!=true)
        return;

      var outSettings = dorsanexSettings.Import.RabbitMQ.Out;
      // The context is not used; the report text goes to the Out destination as it is.
      rabbitSender.Send(outSettings, fileContent);
    }

    public void Start()
    {
      IObservable<bool> taskServiceStatus = taskService.Status;
      IObservable<bool> incomeEnabled = dorsanexSettings.Import.RabbitMQ.In.IsEnabled.AsObservable();

      enabledSubscription?.Dispose();
      // CombineLatest emits nothing until both sources have produced a value, then emits on each
      // change. The source therefore starts only once both values are known and true.
      IObservable<bool> resultStatus = taskServiceStatus.CombineLatest(incomeEnabled, (taskServiceStatusValue,incomeEnabledValue)=>taskServiceStatusValue && incomeEnabledValue);
      // Start has no Running guard; a repeated call replaces the combined subscription.
      enabledSubscription = resultStatus.Subscribe(combinedValue => {
        lock(stateLock) {
          if (combinedValue)
            InnerStart();
          else
            InnerStop();
        }
      });
    }

    public void Stop()
    {
      enabledSubscription?.Dispose();
      enabledSubscription = null;

      lock (stateLock) {
        InnerStop();
      }
    }

    /// <summary>
    /// Releases only the combined status subscription; Stop is the method that disposes the
    /// RabbitMQ subscriber.
    /// </summary>
    public void Dispose()
    {
      enabledSubscription?.Dispose();
    }

    private void InnerStart()
    {
      if (State==RuntimeState.Running)
        return;

      logger.LogInformation("About to start");

      settingsChangeSubscription?.Dispose();
      // For each In settings value, the old subscription and subscriber are disposed before a new
      // subscriber is built from those settings. If building fails, the error is logged and State
      // still becomes Running.
      settingsChangeSubscription = dorsanexSettings.Import.RabbitMQ.In.SubscribeOnChange(rabbitSettings => {
        subscriptionToken?.Dispose();
        subscriber?.Dispose();
        try
        {
          subscriber = new RabbitSubscriber(rabbitSettings);
          subscriptionToken = subscriber.DataSource.Subscribe(s => OnReceive(subscriber, s));
        }
        catch (Exception e)
        {
          logger.LogError(e, "Can't create RabbitMQ subscription");
        }
      });

      State = RuntimeState.Running;

      logger.LogInformation("Started");
    }

    private void InnerStop()
    {
      if (State != RuntimeState.Running)
        return;

      logger.LogInformation("About to stop");

      settingsChangeSubscription?.Dispose();
      subscriptionToken?.Dispose();
      subscriber?.Dispose();

      State = RuntimeState.Stopped;

      logger.LogInformation("Stopped");
    }

    private void OnReceive(RabbitSubscriber subscriber, RabbitMessage message)
    {
      logger.LogDebug($"Receive {message.Body.Length} bytes. From {message.Exchange} by route {message.RoutingKey}");

      var body = message.Body;
      var context = new RabbitTaskContext(body);

      try {
        // The body is always decoded as UTF-8, whatever encoding its declaration names.
        var xmlText = Encoding.UTF8.GetString(body);
        var preparedXml = xmlTaskPrepareService.Prepare(xmlText, Encoding.UTF8);
        if (!preparedXml.Result && preparedXml.ValidationResult.HasErrors())
          throw new Exception(preparedXml.ValidationResult.ToString());

        var task = taskFactory.CreateTask(preparedXml.TransformedXml);
        var taskItem = new TaskItem(this, task, preparedXml.OriginalXml);
        taskService.AddTask(context, taskItem);

      } catch (Exception e) {
        logger.LogError(e, e.Message);
        taskService.RaiseTaskCreationFailed(this, context, e);
      }
      // Confirmation comes after the try block, so a message is acknowledged whether its task was
      // queued or its creation failed. A failure is reported through RaiseTaskCreationFailed
      // instead.
      subscriber.Confirm(message.DeliveryTag);
    }

    public RabbitTaskSource(TaskService taskService, IntegrationSettings dorsanexSettings, IRabbitSender rabbitSender, XmlTaskFactory taskFactory,
      IXmlTaskPrepareService xmlTaskPrepareService, ILogger<RabbitTaskSource> logger)
    {
      this.taskService=taskService;
      this.dorsanexSettings=dorsanexSettings;
      this.rabbitSender=rabbitSender;
      this.taskFactory=taskFactory;
      this.xmlTaskPrepareService=xmlTaskPrepareService;
      this.logger=logger;
    }
  }

}
