using DORSANEX.Core;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Service;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Xunit;

namespace DORSANEX.Core.DO.Tests;

/// <summary>
/// DORSANEX.Core.DO's repositories and grid, DORSANEX.Core.Settings's settings storage and DORSANEX.Core.Cleaning's cleaning, each over a domain of its own
/// in the in-memory ORM, with one DI scope (one database context) per unit of work as a request has.
/// </summary>
public class DataObjectsTests
{
    private static ServiceProvider BuildServices(Action<IServiceCollection> configure = null)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        // The host gives the event publisher a plain logger.
        services.AddSingleton<ILogger>(NullLogger.Instance);
        services.AddDorsanexDataObjects(_ =>
        {
            var configuration = new DomainConfiguration("memory", "");
            configuration.Types.Register(typeof(Machine).Assembly);
            configuration.Types.Register(typeof(ClearSetting).Assembly);
            configuration.Types.Register(typeof(ISettingsService).Assembly);
            return configuration;
        });
        services.AddEntityWithGrid<Machine, MachineDto, MachineDto, MachineFactory, MachineMapper>();
        configure?.Invoke(services);
        return services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
    }

    /// <summary>Runs one unit of work in its own scope and commits it.</summary>
    private static T InScope<T>(IServiceProvider provider, Func<IServiceProvider, T> work)
    {
        using var scope = provider.CreateScope();
        var result = work(scope.ServiceProvider);
        scope.ServiceProvider.GetRequiredService<IRequestContext>().Complete();
        return result;
    }

    private static void InScope(IServiceProvider provider, Action<IServiceProvider> work)
        => InScope(provider, s => { work(s); return 0; });

    private static long AddMachine(IServiceProvider provider, string code, string name, int parts = 0)
        => InScope(provider, s =>
        {
            var id = s.GetRequiredService<IRepositoryBase<MachineDto, MachineDto>>().Add(new MachineDto { Code = code, Name = name }).Id;
            var session = s.GetRequiredService<IDatabaseContext>().Session;
            var machine = session.Query.Single<Machine>(id);
            for (var i = 0; i < parts; i++)
                machine.Parts.Add(new Part(session) { Name = $"{code}-{i}" });
            return id;
        });

    [Fact]
    public void Repository_stores_pages_updates_and_removes_with_association_rules()
    {
        using var provider = BuildServices();
        var lathe = AddMachine(provider, "L1", "Lathe one", parts: 2);
        AddMachine(provider, "L2", "Lathe two", parts: 1);
        AddMachine(provider, "M1", "Mill");

        var page = InScope(provider, s => s.GetRequiredService<IGridDtoRepository<MachineDto, MachineDto>>().GetGrid(
            JsonConvert.DeserializeObject<GridRequestOptions>(
                """{"skip":1,"take":1,"requireTotalCount":true,"sort":[{"selector":"Code","desc":true}],"filter":["Name","contains","Lathe"]}""")));
        Assert.Equal(2, page.TotalCount);
        var second = Assert.Single(page.Data);
        Assert.Equal(("L1", 2), (second.Code, second.PartCount));

        InScope(provider, s => s.GetRequiredService<IRepositoryBase<MachineDto, MachineDto>>().Update(new MachineDto { Id = lathe, Code = "L1", Name = "Big lathe" }));
        InScope(provider, s => s.GetRequiredService<IRepositoryBase<MachineDto, MachineDto>>().Delete(lathe));

        InScope(provider, s =>
        {
            var session = s.GetRequiredService<IDatabaseContext>().Session;
            Assert.Null(session.Query.SingleOrDefault<Machine>(lathe));
            // The parts of the removed machine went with it (OnOwnerRemove = Cascade); the other machine keeps its own.
            Assert.Equal(new[] { "L2-0" }, session.Query.All<Part>().Select(p => p.Name).ToArray());
            Assert.Equal(new[] { "L2", "M1" }, s.GetRequiredService<IRepository<Machine>>().Get().OrderBy(m => m.Code).Select(m => m.Code).ToArray());
        });
    }

    [Fact]
    public void Grid_search_finds_a_word_in_any_of_its_fields()
    {
        using var provider = BuildServices();
        AddMachine(provider, "L1", "Lathe one");
        AddMachine(provider, "M1", "Mill");

        // The word is in the name only: each word must be found in one of the search fields, not in all.
        var found = InScope(provider, s => s.GetRequiredService<IGridDtoRepository<MachineDto, MachineDto>>().GetGrid(
            JsonConvert.DeserializeObject<GridRequestOptions>(
                """{"searchOperation":"contains","searchValue":"lathe","searchExpr":["Code","Name"]}""")));
        Assert.Equal(new[] { "L1" }, found.Data.Select(m => m.Code).ToArray());
    }

    [Fact]
    public void Commit_refuses_broken_rules_and_rolls_the_work_back()
    {
        using var provider = BuildServices();
        var mill = AddMachine(provider, "M1", "Mill");

        // A second machine with the same code breaks the unique index: nothing of that unit of work stays,
        // and its session is closed all the same.
        Session refused = null;
        Assert.Throws<UniqueConstraintViolationException>(() => InScope(provider, s =>
        {
            refused = s.GetRequiredService<IDatabaseContext>().Session;
            var repository = s.GetRequiredService<IRepositoryBase<MachineDto, MachineDto>>();
            repository.Update(new MachineDto { Id = mill, Code = "M1", Name = "Renamed mill" });
            repository.Add(new MachineDto { Code = "M1", Name = "Other mill" });
        }));
        Assert.True(refused.IsDisposed);
        // An empty name breaks its NotNullOrEmpty constraint.
        Assert.Throws<OrmValidationException>(() => AddMachine(provider, "M2", ""));
        // A machine an operator holds can't be removed (OnTargetRemove = Deny).
        InScope(provider, s => new Operator(s.GetRequiredService<IDatabaseContext>().Session) { Machine = s.GetRequiredService<IRepository<Machine>>().Get(mill) });
        Assert.Throws<ReferentialIntegrityException>(() => InScope(provider, s => s.GetRequiredService<IRepository<Machine>>().Delete(mill)));

        InScope(provider, s =>
        {
            var machines = s.GetRequiredService<IRepository<Machine>>().Get().ToArray();
            var machine = Assert.Single(machines);
            Assert.Equal("Mill", machine.Name);
        });
    }

    [Fact]
    public void A_scope_left_without_completing_leaves_nothing_behind()
    {
        using var provider = BuildServices();
        var mill = AddMachine(provider, "M1", "Mill", parts: 1);
        using (var scope = provider.CreateScope())
        {
            var repository = scope.ServiceProvider.GetRequiredService<IRepositoryBase<MachineDto, MachineDto>>();
            repository.Add(new MachineDto { Code = "M2", Name = "Mill two" });
            repository.Update(new MachineDto { Id = mill, Code = "M1", Name = "Renamed" });
            repository.Delete(mill);
        }

        InScope(provider, s =>
        {
            var session = s.GetRequiredService<IDatabaseContext>().Session;
            var machine = session.Query.All<Machine>().Single();
            Assert.Equal(("Mill", 1), (machine.Name, machine.Parts.Count));
        });
    }

    /// <summary>Settings work on the current session, which the scope's database context opens on first use.</summary>
    private static T WithSettings<T>(IServiceProvider provider, Func<SettingsService, T> work)
        => InScope(provider, s => s.GetRequiredService<IDatabaseContext>().Session is null ? default : work(new SettingsService()));

    [Fact]
    public void Settings_are_stored_read_back_and_deleted()
    {
        using var provider = BuildServices();
        var sid = Guid.NewGuid();
        var other = Guid.NewGuid();
        WithSettings(provider, service =>
        {
            service.SetValue(service.GetOrCreateSetting(sid, () => "Shift length", TimeSpan.FromHours(8)) as Settings.Model.TimeSpanSetting, TimeSpan.FromHours(12));
            return service.GetOrCreateSetting(other, () => "Mode", DayOfWeek.Monday);
        });

        WithSettings(provider, service =>
        {
            var stored = service.GetSimpleSettingsFromDatabase(new[] { sid, other }).ToDictionary(x => x.SID, x => x.Value);
            Assert.Equal(TimeSpan.FromHours(12), stored[sid]);
            Assert.Equal(DayOfWeek.Monday, stored[other]);
            // A setting that exists keeps its stored value over the default it is asked for with.
            Assert.Equal(TimeSpan.FromHours(12), service.GetOrCreateSetting(sid, () => "Shift length", TimeSpan.FromHours(1)).Value);
            service.DeleteSettings(new[] { sid });
            return 0;
        });

        Assert.Equal(new[] { other }, WithSettings(provider, service => service.GetSimpleSettingsFromDatabase(new[] { sid, other }).Select(x => x.SID).ToArray()));
    }

    [Fact]
    public void Stored_zero_duration_reaches_observers_over_its_default()
    {
        using var provider = BuildServices();
        var sid = Guid.NewGuid();
        WithSettings(provider, service =>
        {
            service.SetValue(service.GetOrCreateSetting(sid, () => "Pause", TimeSpan.FromMinutes(5)) as Settings.Model.TimeSpanSetting, TimeSpan.Zero);
            return 0;
        });

        var seen = WithSettings(provider, service =>
        {
            var setting = (Settings.Model.TimeSpanSetting)service.GetOrCreateSetting(sid, () => "Pause", TimeSpan.FromMinutes(5));
            var last = TimeSpan.MaxValue;
            using (setting.AsObservable().Subscribe(x => last = x))
                return (setting.Value, last);
        });
        Assert.Equal((TimeSpan.Zero, TimeSpan.Zero), seen);
    }

    private sealed class JournalCleaner(ICoreCleaner cleaner) : IServiceCleaner
    {
        public int Clear(string entityName, DateTimeOffset toDate, int? maxRecordsCount)
            => cleaner.ClearEntityGrouped<JournalRecord, string, DateTimeOffset>(session => session.Query.All<JournalRecord>(),
                x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.MachineCode,
                (query, code) => query.Where(x => x.MachineCode == code).OrderBy(x => x.TimeStamp), maxRecordsCount);

        public DefaultClearSetting[] GetDefaultSettings() => new[] { new DefaultClearSetting(nameof(JournalRecord), 10, 2) };

        public string GetLocalizedName(string entityName) => entityName;
    }

    private sealed class FixedClock(DateTimeOffset now) : IDateTimeOffsetProvider
    {
        public DateTimeOffset Now => now;
        public DateTimeOffset UtcNow => now.ToUniversalTime();
    }

    [Fact]
    public async Task Cleaning_run_removes_old_records_and_keeps_the_newest_per_group()
    {
        var now = new DateTimeOffset(2024, 5, 20, 12, 0, 0, TimeSpan.Zero);
        using var provider = BuildServices(services => services
            .AddSingleton<IDateTimeOffsetProvider>(new FixedClock(now))
            .AddCleaning<JournalCleaner>());
        // The initializer retries a failed start every minute; the token turns a failure into a test failure.
        using var startTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        foreach (var hostedService in provider.GetServices<IHostedService>())
            await hostedService.StartAsync(startTimeout.Token);
        InScope(provider, s =>
        {
            var session = s.GetRequiredService<IDatabaseContext>().Session;
            foreach (var (code, daysAgo) in new[] { ("A", 30), ("A", 5), ("A", 4), ("A", 3), ("B", 40), ("B", 1) })
                new JournalRecord(session) { MachineCode = code, TimeStamp = now.AddDays(-daysAgo) };
        });

        var results = provider.GetRequiredService<IClearService>().ClearAll();

        var result = Assert.Single(results);
        Assert.True(result.IsSuccess, result.Message);
        Assert.Equal(3, result.RemovedItemsCount);
        InScope(provider, s => Assert.Equal(
            new[] { ("A", 4), ("A", 3), ("B", 1) },
            s.GetRequiredService<IDatabaseContext>().Session.Query.All<JournalRecord>().OrderBy(x => x.MachineCode).ThenBy(x => x.TimeStamp)
                .AsEnumerable().Select(x => (x.MachineCode, (int)(now - x.TimeStamp).TotalDays)).ToArray()));
    }
}
