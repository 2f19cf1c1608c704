using System;
using System.IO;
using System.Linq;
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
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// The host's XML import from the file-system task folder: DORSANEX.Core.ImportExport's task service and file-system task
/// source, Lanlafen.Aldelin.Host.DORSANEX's task schema and task types, Lanlafen.Aldelin.Host.DORSANEX's TaskHandlerResolver with a reference-book handler
/// (positions) and its factory on the ORM stand-in, with the host's extra fields service and task result
/// maps (TaskProfileProvider).
/// </summary>
public sealed class TaskFolderImportTests : IDisposable
{
    private sealed class TempServiceFolder(string folder) : IServiceFolderProvider
    {
        public string LanlafenFolder => folder;
        public string Folder => folder;
    }

    private readonly string taskFolder = Path.Combine(Path.GetTempPath(), "host-task-folder-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsService settingsService = new();
    private readonly Domain domain;
    private readonly ServiceProvider services;
    private UserInfo user;

    public TaskFolderImportTests()
    {
        var configuration = new DomainConfiguration("memory", "");
        configuration.Types.Register(typeof(SettingsService).Assembly);
        configuration.Types.Register(typeof(SecurityInitializer).Assembly);
        // The host's own upgrade handler runs the host's upgrade inside the scope DomainBuilder opens; the
        // bare domain here is built without it.
        foreach (var type in typeof(Equipment).Assembly.GetTypes().Where(t => t != typeof(Lanlafen.Aldelin.Host.DORSANEX.UpgradeHandler)))
            configuration.Types.Register(type);
        domain = Domain.Build(configuration);

        services = new ServiceCollection()
            .AddLogging()
            .AddDorsanexLocalization()
            .AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>))
            .AddSingleton<ILocalizationService>(c => c.GetRequiredService<ILocalizationService<LocalizationResources>>())
            .AddSingleton<IServiceFolderProvider>(new TempServiceFolder(taskFolder))
            .AddSingleton<ISettingsService>(settingsService)
            .AddSingleton<SettingValidationRuleFactory>()
            .AddSingleton<IntegrationSettings>()
            .AddSingleton<IFileSystem, FileSystem>()
            .AddTransient<IFileSystemWatcher, FileSystemWatcher>()
            .AddTransient<IXmlTaskProfileProvider, TaskProfileProvider>()
            .AddSingleton<IXmlTaskMapper, XmlTaskMapper>()
            .AddSingleton<XmlTaskResultSerializer>()
            .AddSingleton<ITaskValidator, DORSANEXTaskValidator>()
            .AddSingleton<IXmlTransformer, XmlTaskTransformer>()
            .AddSingleton<IXmlTaskPrepareService, XmlTaskPrepareService>()
            .AddSingleton(c => {
                var factory = new XmlTaskFactory(c);
                factory.Register<RemovePositionTaskXml>();
                factory.Register<CreatePositionTaskXml>();
                return factory;
            })
            .AddSingleton<IExtraFieldsService, ExtraFieldsService>()
            .AddScoped<IReferenceBookXmlFactory<PositionXml, XmlTaskResultPosition>, PositionFactory>()
            .AddScoped<XmlTaskHandlerBase, PositionTasksHandler>()
            .AddScoped<Func<System.Collections.Generic.IEnumerable<XmlTaskHandlerBase>>>(c => () => c.GetServices<XmlTaskHandlerBase>())
            .AddScoped<ITaskHandlerResolver, TaskHandlerResolver>()
            .AddScoped<IRequestContext>(_ => new SessionPerScope(domain, user))
            .AddSingleton(typeof(IInScopeExecutor<>), typeof(InScopeExecutor<>))
            .AddSingleton<TaskService>()
            .AddSingleton<ITaskPostProcessor, TaskServicePostProcessor>()
            .AddSingleton<IRabbitSender, RabbitSender>()
            .AddSingleton<FileSystemTaskSource>()
            .BuildServiceProvider();
    }

    private void InTransaction(Action action)
    {
        using var session = domain.OpenSession();
        using var impersonated = user == null ? null : session.Impersonate(user);
        using var active = session.Activate();
        using var transaction = session.OpenTransaction();
        action();
        transaction.Complete();
    }

    private static void WaitFor(Func<bool> condition, string what)
    {
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (!condition()) {
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException("Timed out waiting for " + what);
            Thread.Sleep(100);
        }
    }

    private static string ReadShared(string path)
    {
        try {
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return new StreamReader(stream).ReadToEnd();
        }
        catch (IOException) {
            return "";
        }
    }

    /// <summary>Stores the user and the positions, points the task folder setting here and starts the source.</summary>
    private void StartTaskFolder(params string[] positions)
    {
        InTransaction(() => user = new UserInfo(new DorsanexUser(new UserModel { Name = "Ivan", Surname = "Petrov" }, "S-1-5-21-9", "0042")));
        InTransaction(() => {
            foreach (var position in positions)
                _ = new ReferenceBookOfPositions { Name = position };
            var settings = services.GetRequiredService<IntegrationSettings>();
            settingsService.SetValue((StringSetting)settings.Import.FileSystemTaskFolder, taskFolder);
            settingsService.SetValue((BooleanSetting)settings.Import.TrackTasks, true);
            settingsService.SetValue((BooleanSetting)settings.Import.BuildAnswersForExternalRequests, true);
        });
        Directory.CreateDirectory(Path.Combine(taskFolder, "Config"));
        System.IO.File.Copy(Path.Combine(AppContext.BaseDirectory, "Config", "transformSchema.xslt"),
            Path.Combine(taskFolder, "Config", "transformSchema.xslt"));
        services.GetRequiredService<ITaskPostProcessor>();
        services.GetRequiredService<FileSystemTaskSource>().Start();
        services.GetRequiredService<TaskService>().Start();
        WaitFor(() => Directory.Exists(Path.Combine(taskFolder, "Done")), "the task folders");
        Thread.Sleep(500);
    }

    private void Drop(string name, string content)
    {
        var staged = Path.Combine(taskFolder, name);
        System.IO.File.WriteAllText(staged, content, new UTF8Encoding(false));
        System.IO.File.Move(staged, Path.Combine(taskFolder, "In", name));
    }

    [Fact]
    public void Task_file_dropped_into_In_is_run_by_its_reference_book_handler_and_filed_in_Done_and_an_invalid_one_in_Error()
    {
        StartTaskFolder("Turner", "Welder");
        Drop("remove.xml", """<removePosition xmlns="http://x-tensive.com/dorsanex/task" identifier="p-1" name="Turner" />""");
        Drop("unknown.xml", """<removeNothing xmlns="http://x-tensive.com/dorsanex/task" identifier="p-2" name="Welder" />""");

        var done = Path.Combine(taskFolder, "Done", "remove.xml");
        var error = Path.Combine(taskFolder, "Error", "unknown.xml");
        // The invalid task gets its reason appended in Error.
        WaitFor(() => System.IO.File.Exists(done) && System.IO.File.Exists(error) && ReadShared(error).Contains("<error text="), "the task files to be filed");

        string[] names = null;
        WaitFor(() => {
            InTransaction(() => names = Query.All<ReferenceBookOfPositions>().Select(p => p.Name).ToArray());
            return !names.Contains("Turner");
        }, "the position to be removed");
        Assert.Equal(["Welder"], names);
        Assert.Empty(Directory.GetFiles(Path.Combine(taskFolder, "In")));
    }

    [Fact]
    public void Create_task_stores_the_position_and_reports_it_through_the_task_result_maps()
    {
        StartTaskFolder("Turner");
        Drop("create.xml", """<createPosition xmlns="http://x-tensive.com/dorsanex/task" identifier="p-3"><position name="Fitter" /></createPosition>""");

        var report = Path.Combine(taskFolder, "Out", "create.xml");
        WaitFor(() => System.IO.File.Exists(report), "the task report");
        Thread.Sleep(200);
        Assert.True(System.IO.File.Exists(Path.Combine(taskFolder, "Done", "create.xml")), ReadShared(report));
        // The result is the stored position as the task result maps give it.
        Assert.Matches("<taskResultPosition id=\"\\d+\" name=\"Fitter\"", ReadShared(report));
        Assert.Contains("<status>OK</status>", ReadShared(report));
        string[] names = null;
        InTransaction(() => names = Query.All<ReferenceBookOfPositions>().Select(p => p.Name).OrderBy(n => n).ToArray());
        Assert.Equal(["Fitter", "Turner"], names);
    }

    public void Dispose()
    {
        services.GetRequiredService<FileSystemTaskSource>().Stop();
        services.GetRequiredService<TaskService>().Stop();
        services.Dispose();
        domain.Dispose();
        if (Directory.Exists(taskFolder))
            Directory.Delete(taskFolder, true);
    }
}
