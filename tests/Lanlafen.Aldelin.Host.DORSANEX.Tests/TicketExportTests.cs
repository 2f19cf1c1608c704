using System;
using System.IO;
using System.Linq;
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
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// The scope's database work as the host's request context does it: one session and transaction
/// per scope, run as a user, committed by Complete.
/// </summary>
public sealed class SessionPerScope : IRequestContext, IDisposable
{
    private readonly Session session;
    private readonly IDisposable impersonation;
    private readonly IDisposable activation;
    private readonly TransactionScope transaction;

    public SessionPerScope(Domain domain, UserInfo user)
    {
        session = domain.OpenSession();
        impersonation = session.Impersonate(user);
        activation = session.Activate();
        transaction = session.OpenTransaction();
    }

    public void Complete() => transaction.Complete();

    public void Dispose()
    {
        transaction.Dispose();
        activation.Dispose();
        impersonation.Dispose();
        session.Dispose();
    }
}

/// <summary>
/// The host's ticket export: a ticket change becomes a request, which Lanlafen.Aldelin.Host.DORSANEX's export service builds
/// from the equipment, ticket type and users on the ORM stand-in, checks against the embedded
/// ticket-export schema and writes into the export folder set in the integration settings.
/// </summary>
public sealed class TicketExportTests : IDisposable
{
    private sealed class TempServiceFolder(string folder) : IServiceFolderProvider
    {
        public string LanlafenFolder => folder;
        public string Folder => folder;
    }

    private readonly string exportFolder = Path.Combine(Path.GetTempPath(), "host-ticket-export-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsService settingsService = new();
    private readonly Domain domain;
    private readonly ServiceProvider services;
    private UserInfo user;

    public TicketExportTests()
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
            .AddSingleton<IServiceFolderProvider>(new TempServiceFolder(Path.GetTempPath()))
            .AddSingleton<ISettingsService>(settingsService)
            .AddSingleton<Lanlafen.DORSANEX.Common.PerformanceCounters.PerformanceCountersRegistryFactory>()
            .AddSingleton<IPerformanceCounterService, PerformanceCounterService>()
            .AddSingleton<SettingValidationRuleFactory>()
            .AddSingleton<IntegrationSettings>()
            .AddSingleton<IFileSystem, FileSystem>()
            .AddSingleton<IFileSystemSender, FileSystemSender>()
            .AddSingleton<IRabbitSender, RabbitSender>()
            .AddSingleton<ITicketExportSender, TicketExportSender>()
            .AddSingleton<IXmlSerializer<XmlExportTicketRoot>, XmlSerializer<XmlExportTicketRoot>>()
            .AddSingleton<IUserStore>(new UserStore(null, null))
            .AddScoped<IXmlExportTicketDataProvider, XmlExportTicketDataProvider>()
            .AddScoped<IExportBuilder<TicketExportRequestBase, XmlExportTicketRoot>, XmlExportTicketBuilder>()
            .AddScoped<IRequestContext>(_ => new SessionPerScope(domain, user))
            .AddSingleton(typeof(IInScopeExecutor<>), typeof(InScopeExecutor<>))
            .AddSingleton<ITicketExportService, TicketExportService>()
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

    [Fact]
    public void Cancelled_ticket_is_written_to_the_export_folder_as_a_valid_ticket_export()
    {
        long equipmentId = 0, userId = 0;
        InTransaction(() => {
            var canceller = new DorsanexUser(new UserModel { Name = "Ivan", Surname = "Petrov" }, "S-1-5-21-9", "0042");
            userId = canceller.Id;
            user = new UserInfo(canceller);
        });
        InTransaction(() => {
            var site = new Site(new Enterprise("Works"), "North");
            equipmentId = new Equipment(new DORSANEXDepartment(site, null, "Shop 1"), "Lathe 7") { InventoryNumber = "INV-7" }.Id;
            var settings = services.GetRequiredService<IntegrationSettings>();
            settingsService.SetValue((StringSetting)settings.TicketExport.Folder, exportFolder);
        });

        services.GetRequiredService<ITicketExportService>().AddRequest(new TicketCancelledExportRequest(
            new TicketCancelChange(17, equipmentId, "no longer needed", userId, DateTimeOffset.UtcNow, 1),
            userId, "no longer needed"));

        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (!(Directory.Exists(exportFolder) && Directory.GetFiles(exportFolder, "*.xml").Any()) && DateTime.UtcNow < deadline)
            Thread.Sleep(100);

        var xml = System.IO.File.ReadAllText(Assert.Single(Directory.GetFiles(exportFolder, "*.xml")));
        Assert.True(new XmlExportTicketValidator(new NullLocalizationService()).Validate(xml).Result);
        Assert.Contains("http://vendor.example/dorsanex/ticket-export", xml);
        Assert.Contains(@"<equipment name=""Lathe 7"" inventoryNumber=""INV-7"" path=""Works\North\Shop 1"" />", xml);
        Assert.Contains(@"<cancelled-by personnelNumber=""0042"" name=""Ivan"" surname=""Petrov"" />", xml);
        Assert.Contains("no longer needed", xml);
    }

    public void Dispose()
    {
        services.Dispose();
        domain.Dispose();
        if (Directory.Exists(exportFolder))
            Directory.Delete(exportFolder, true);
    }
}
