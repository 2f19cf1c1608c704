using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading;
using DORSANEX.Core;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using DORSANEX.Core.Settings.Service;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RabbitMQ.Client;
using Xunit;
using FileSystem = Lanlafen.Aldelin.Host.DORSANEX.FileSystem;
using FileSystemWatcher = Lanlafen.Aldelin.Host.DORSANEX.FileSystemWatcher;

namespace Common.Tests.ImportExport;

/// <summary>
/// DORSANEX.Core.ImportExport's task import as the host wires it: settings in the settings service (on the ORM stand-in),
/// the task service, its post-processor and the two task sources, with a small task, handler and
/// schema of the test's own.
/// </summary>
public sealed class ImportHost : IDisposable
{
  public const string InQueue = "common-tests.import.in";
  public const string Exchange = "common-tests.import";
  public const string DoneQueue = "common-tests.import.done";
  public const string ErrorQueue = "common-tests.import.error";

  private readonly Domain domain;
  private readonly Session session;
  private readonly SettingsService settingsService = new SettingsService();

  public ServiceProvider Services { get; }
  public string TaskFolder { get; } = Path.Combine(Path.GetTempPath(), "common-tests-tasks-" + Guid.NewGuid().ToString("N"));
  public IntegrationSettings Settings { get; }

  private sealed class TempServiceFolder(string folder) : IServiceFolderProvider
  {
    public string LanlafenFolder => folder;
    public string Folder => folder;
  }

  public ImportHost()
  {
    var configuration = new DomainConfiguration("memory", "common-tests");
    configuration.Types.Register(typeof(SettingsService).Assembly);
    domain = Domain.Build(configuration);
    session = domain.OpenSession();

    Services = new ServiceCollection()
      .AddLogging()
      .AddDorsanexLocalization()
      .AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>))
      .AddSingleton<ILocalizationService>(c => c.GetRequiredService<ILocalizationService<LocalizationResources>>())
      .AddSingleton<IServiceFolderProvider>(new TempServiceFolder(TaskFolder))
      .AddSingleton<ISettingsService>(settingsService)
      .AddSingleton<SettingValidationRuleFactory>()
      .AddSingleton<IntegrationSettings>()
      .AddSingleton<IFileSystem, FileSystem>()
      .AddTransient<IFileSystemWatcher, FileSystemWatcher>()
      .AddSingleton<IXmlTaskProfileProvider, NoTaskProfiles>()
      .AddSingleton<IXmlTaskMapper, XmlTaskMapper>()
      .AddSingleton<XmlTaskResultSerializer>()
      .AddSingleton<ITaskValidator, TestTaskValidator>()
      .AddSingleton<IXmlTransformer, XmlTaskTransformer>()
      .AddSingleton<IXmlTaskPrepareService, XmlTaskPrepareService>()
      .AddSingleton(c => {
        var factory = new XmlTaskFactory(c);
        factory.Register<AddNoteTask>();
        return factory;
      })
      .AddScoped<AddNoteTaskHandler>()
      .AddScoped<ITaskHandlerResolver, AddNoteTaskHandlerResolver>()
      .AddScoped<IRequestContext, NoRequestContext>()
      .AddSingleton(typeof(IInScopeExecutor<>), typeof(InScopeExecutor<>))
      .AddSingleton<TaskService>()
      .AddSingleton<ITaskPostProcessor, TaskServicePostProcessor>()
      .AddSingleton<IRabbitSender, RabbitSender>()
      .AddSingleton<FileSystemTaskSource>()
      .AddSingleton<RabbitTaskSource>()
      .BuildServiceProvider();

    using (session.Activate()) {
      Settings = Services.GetRequiredService<IntegrationSettings>();
    }
    Services.GetRequiredService<ITaskPostProcessor>();
  }

  /// <summary>Sets a value as the settings page does: through the settings service, in a transaction.</summary>
  public void Set<T>(T setting, Action<SettingsService, T> set)
  {
    using (session.Activate())
    using (var transaction = session.OpenTransaction()) {
      set(settingsService, setting);
      transaction.Complete();
    }
  }

  public void Dispose()
  {
    Services.GetRequiredService<RabbitTaskSource>().Stop();
    Services.GetRequiredService<FileSystemTaskSource>().Stop();
    Services.GetRequiredService<TaskService>().Stop();
    Services.Dispose();
    session.Dispose();
    domain.Dispose();
    if (Directory.Exists(TaskFolder))
      Directory.Delete(TaskFolder, true);
  }
}

public class TaskImportTests(ImportHost host) : IClassFixture<ImportHost>
{
  private const string ValidTask = """
    <?xml version="1.0" encoding="utf-8"?>
    <addNote xmlns="http://x-tensive.com/dorsanex/task" identifier="{0}" text="{0}" />
    """;

  private const string InvalidTask = """
    <?xml version="1.0" encoding="utf-8"?>
    <addNote xmlns="http://x-tensive.com/dorsanex/task" identifier="{0}" />
    """;

  private static void WaitFor(Func<bool> condition, string what)
  {
    var deadline = DateTime.UtcNow.AddSeconds(60);
    while (!condition()) {
      if (DateTime.UtcNow > deadline)
        throw new TimeoutException("Timed out waiting for " + what);
      Thread.Sleep(100);
    }
  }

  private void StartTaskService()
  {
    host.Set((BooleanSetting)host.Settings.Import.TrackTasks, (s, x) => s.SetValue(x, true));
    host.Services.GetRequiredService<TaskService>().Start();
  }

  private static string ReadShared(string path)
  {
    try
    {
      using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
      return new StreamReader(stream).ReadToEnd();
    }
    catch (IOException)
    {
      return "";
    }
  }

  [Fact]
  public void TaskFileDroppedIntoInIsValidatedHandledAndMovedToDoneAndAnInvalidOneToErrorWithItsReason()
  {
    // The shipped transform (a copy-through one) in the task folder's Config is loaded and applied.
    Directory.CreateDirectory(Path.Combine(host.TaskFolder, "Config"));
    System.IO.File.Copy(Path.Combine(AppContext.BaseDirectory, "Config", "transformSchema.xslt"),
      Path.Combine(host.TaskFolder, "Config", "transformSchema.xslt"));
    host.Set((StringSetting)host.Settings.Import.FileSystemTaskFolder, (s, x) => s.SetValue(x, host.TaskFolder));
    host.Services.GetRequiredService<FileSystemTaskSource>().Start();
    StartTaskService();

    var inFolder = Path.Combine(host.TaskFolder, "In");
    WaitFor(() => Directory.Exists(Path.Combine(host.TaskFolder, "Done")), "the task folders");
    Thread.Sleep(500);

    void Drop(string name, string content)
    {
      var staged = Path.Combine(host.TaskFolder, name);
      System.IO.File.WriteAllText(staged, content, new UTF8Encoding(false));
      System.IO.File.Move(staged, Path.Combine(inFolder, name));
    }
    Drop("valid.xml", string.Format(ValidTask, "file-note"));
    Drop("invalid.xml", string.Format(InvalidTask, "file-bad"));

    var done = Path.Combine(host.TaskFolder, "Done", "valid.xml");
    var error = Path.Combine(host.TaskFolder, "Error", "invalid.xml");
    // The invalid task reaches Error first and gets its reason appended there.
    WaitFor(() => System.IO.File.Exists(done) && System.IO.File.Exists(error) && ReadShared(error).Contains("<error text="), "the task files to be filed");

    Assert.Contains("file-note", AddNoteTaskHandler.Notes);
    Assert.DoesNotContain("file-bad", AddNoteTaskHandler.Notes);
    Assert.Empty(Directory.GetFiles(inFolder));
    var errorText = System.IO.File.ReadAllText(error);
    Assert.Contains("<error text=\"", errorText);
    Assert.Contains("'text'", errorText);
  }

  [Fact]
  public void TaskSentThroughRabbitMQIsValidatedHandledAndAnsweredOnDoneAndAnInvalidOneOnErrorWithItsReason()
  {
    var factory = new ConnectionFactory { HostName = "127.0.0.1", UserName = "guest", Password = "guest" };
    using var connection = factory.CreateConnection();
    using var channel = connection.CreateModel();
    channel.QueueDeclare(ImportHost.InQueue, false, false, true);
    channel.QueuePurge(ImportHost.InQueue);
    channel.ExchangeDeclare(ImportHost.Exchange, ExchangeType.Direct, false, true);
    foreach (var queue in new[] { ImportHost.DoneQueue, ImportHost.ErrorQueue }) {
      channel.QueueDeclare(queue, false, false, true);
      channel.QueuePurge(queue);
      channel.QueueBind(queue, ImportHost.Exchange, queue);
    }

    var rabbit = host.Settings.Import.RabbitMQ;
    foreach (var (enabled, hostName, exchange, routingKey, queue) in new[] {
      (rabbit.Done.IsEnabled, rabbit.Done.HostName, rabbit.Done.ExchangeName, rabbit.Done.RoutingKey, ImportHost.DoneQueue),
      (rabbit.Error.IsEnabled, rabbit.Error.HostName, rabbit.Error.ExchangeName, rabbit.Error.RoutingKey, ImportHost.ErrorQueue) }) {
      host.Set((StringSetting)hostName, (s, x) => s.SetValue(x, "127.0.0.1"));
      host.Set((StringSetting)exchange, (s, x) => s.SetValue(x, ImportHost.Exchange));
      host.Set((StringSetting)routingKey, (s, x) => s.SetValue(x, queue));
      host.Set((BooleanSetting)enabled, (s, x) => s.SetValue(x, true));
    }
    host.Set((StringSetting)rabbit.In.HostName, (s, x) => s.SetValue(x, "127.0.0.1"));
    host.Set((StringSetting)rabbit.In.QueueName, (s, x) => s.SetValue(x, ImportHost.InQueue));
    host.Set((BooleanSetting)rabbit.In.IsEnabled, (s, x) => s.SetValue(x, true));
    host.Services.GetRequiredService<RabbitTaskSource>().Start();
    StartTaskService();

    WaitFor(() => channel.ConsumerCount(ImportHost.InQueue) > 0, "the task source to subscribe");
    var valid = string.Format(ValidTask, "rabbit-note");
    channel.BasicPublish("", ImportHost.InQueue, null, Encoding.UTF8.GetBytes(valid));
    channel.BasicPublish("", ImportHost.InQueue, null, Encoding.UTF8.GetBytes(string.Format(InvalidTask, "rabbit-bad")));

    BasicGetResult done = null, error = null;
    WaitFor(() => (done ??= channel.BasicGet(ImportHost.DoneQueue, true)) != null && (error ??= channel.BasicGet(ImportHost.ErrorQueue, true)) != null,
      "the answers on the done and error queues");

    Assert.Contains("rabbit-note", AddNoteTaskHandler.Notes);
    Assert.DoesNotContain("rabbit-bad", AddNoteTaskHandler.Notes);
    Assert.Equal(valid, Encoding.UTF8.GetString(done.Body.ToArray()));
    var errorText = Encoding.UTF8.GetString(error.Body.ToArray());
    Assert.Contains("rabbit-bad", errorText);
    Assert.Contains("<error text=\"", errorText);
    Assert.Contains("'text'", errorText);
    Assert.Equal(0u, channel.MessageCount(ImportHost.InQueue));
  }

  [Fact]
  public void RabbitMQHostSettingMayNameThePort()
  {
    const string queue = "common-tests.port";
    var factory = new ConnectionFactory { HostName = "127.0.0.1", UserName = "guest", Password = "guest" };
    using var connection = factory.CreateConnection();
    using var channel = connection.CreateModel();
    channel.QueueDeclare(queue, false, false, true);
    channel.QueuePurge(queue);
    channel.ExchangeDeclare(queue, ExchangeType.Direct, false, true);
    channel.QueueBind(queue, queue, queue);

    // A host with its port passes the host settings' HostWithPort rule.
    var export = host.Settings.JobExport.RabbitMQ;
    host.Set((StringSetting)export.HostName, (s, x) => s.SetValue(x, "127.0.0.1:5672"));
    host.Set((StringSetting)export.ExchangeName, (s, x) => s.SetValue(x, queue));
    host.Set((StringSetting)export.RoutingKey, (s, x) => s.SetValue(x, queue));
    using var subscriber = new RabbitSubscriber(new RabbitSubscribeSettings {
      HostName = "127.0.0.1:5672", QueueName = queue, UserName = "guest", Password = "guest"
    });
    var received = subscriber.DataSource.FirstAsync().Timeout(TimeSpan.FromSeconds(20)).ToTask();
    new RabbitSender().Send(export, "job");

    var message = received.GetAwaiter().GetResult();
    Assert.Equal("job", Encoding.UTF8.GetString(message.Body));
  }

  private static string MarkingStylesheet(string mark) =>
    $"""<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"><xsl:template match="/"><marked by="{mark}"/></xsl:template></xsl:stylesheet>""";

  [Fact]
  public void TransformStylesheetSavedBrokenKeepsTheLoadedOneAndTakesTheNextGoodOne()
  {
    host.Set((StringSetting)host.Settings.Import.FileSystemTaskFolder, (s, x) => s.SetValue(x, host.TaskFolder));
    var fileSystem = host.Services.GetRequiredService<IFileSystem>();
    var transformer = new XmlTaskTransformer(new FileSystemWatcher(fileSystem), fileSystem, host.Settings,
      host.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<XmlTaskTransformer>>());
    var stylesheet = Path.Combine(host.TaskFolder, "Config", "transformSchema.xslt");
    string Transform() => transformer.Transform("<task/>", Encoding.UTF8);
    try {
      System.IO.File.WriteAllText(stylesheet, MarkingStylesheet("first"));
      WaitFor(() => Transform().Contains("first"), "the first stylesheet");

      // A save that leaves the file broken (e.g. half-written) is not taken.
      System.IO.File.WriteAllText(stylesheet, "<xsl:stylesheet");
      Thread.Sleep(1000);
      Assert.Contains("first", Transform());

      System.IO.File.WriteAllText(stylesheet, MarkingStylesheet("second"));
      WaitFor(() => Transform().Contains("second"), "the second stylesheet");
    }
    finally {
      System.IO.File.Delete(stylesheet);
    }
  }
}

public class ExportPartsTests(ImportHost host) : IClassFixture<ImportHost>
{
  [Fact]
  public void JobRemoveExportSwitchIsOffUntilSwitchedOn()
  {
    var remove = host.Settings.JobExport.Remove;
    Assert.False(remove.Value);
    host.Set((BooleanSetting)remove, (s, x) => s.SetValue(x, true));
    Assert.True(remove.Value);
  }

  [Fact]
  public void ResultCollectionIsWrittenWithItsFailureAndIdEntries()
  {
    var results = new XmlTaskResultCollection(new XmlTaskResultBase[] { new XmlTaskResultFail("bad row", null), new XmlTaskResultId { Id = 42 } });
    var text = new StringBuilder();
    using (var writer = System.Xml.XmlWriter.Create(text, new System.Xml.XmlWriterSettings { ConformanceLevel = System.Xml.ConformanceLevel.Fragment }))
      Assert.True(host.Services.GetRequiredService<XmlTaskResultSerializer>().TrySerialize(writer, results, null));

    Assert.Contains("bad row", text.ToString());
    Assert.Contains("id=\"42\"", text.ToString());
  }
}
