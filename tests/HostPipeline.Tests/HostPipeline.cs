using DORSANEX.Adapter.Core;
using DORSANEX.All.ServiceDefaults;
using DORSANEX.Core;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Web;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;
using ServerEvent = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace HostPipeline.Tests;

/// <summary>
/// The host's server-event pipeline as the web host (Lanlafen.DORSANEX.Web) builds it: the host's own builder setup
/// (SetupBuilder: Lanlafen.Aldelin.Host.DORSANEX's service registration, RegisterPipeline with the "HostPipeline" settings, the
/// event manager) on the in-memory ORM domain that DomainBuilder builds, the system user and seed data
/// as SystemInitializer makes them, and the pipeline's runtime services started. Events enter where the
/// gRPC event service hands them in: Lanlafen.DORSANEX.EventManager's IServerEventHandler.
/// The host's own start still stops at DI validation (classes other Lanlafen.Aldelin.Host.DORSANEX areas bring in), so this
/// container is built without ValidateOnBuild and only what the pipeline needs is resolved.
/// </summary>
public sealed class HostPipeline : IDisposable
{
    /// <summary>One host per test run: its builder sets process-wide state (the formula enums, the domain resolver).</summary>
    [CollectionDefinition(nameof(HostPipeline))]
    public sealed class Collection : ICollectionFixture<HostPipeline>;

    private static readonly Type[] PipelineSeeds =
        [typeof(EnterpriseInitializer), typeof(DowntimeReasonTypesInitializer), typeof(DowntimeReasonsInitializer)];

    private readonly WebApplication app;
    private readonly IRuntimeService[] runtimes;
    private readonly System.Collections.Concurrent.ConcurrentDictionary<(Guid, string), Guid> stateIds = new();

    public IServiceProvider Services => app.Services;

    public HostPipeline()
    {
        string[] args =
        [
            "--DatabaseConnection:Provider=memory",
            "--DatabaseConnection:ConnectionString=host-pipeline-tests",
            "--GrpcOptions:Host=127.0.0.1",
            "--GrpcOptions:Port=0",
            // Short batches, so a test sees its records within a fraction of a second.
            "--HostPipeline:MaxDelayBetweenTransactions=00:00:00.100",
            "--HostPipeline:MaxDelayBetweenProgramDownloadTransactions=00:00:00.100",
            "--HostPipeline:DelayBeforeProgramIsDeterminedAsStopped=00:00:00.300",
            "--HostPipeline:ExpiredStateDataPeriod=01:00:00",
        ];
        var builder = WebApplication.CreateBuilder(args);
        builder.AddServiceDefaults();
        builder.SetupBuilder(args);
        builder.Host.UseDefaultServiceProvider(options => options.ValidateOnBuild = false);
        app = builder.Build();

        var domain = Services.GetRequiredService<DomainBuilder>().BuildDomain();
        SessionManager.DomainResolver = () => domain;
        var update = Services.GetRequiredService<IUpdateSessionExecutor>();
        update.ExecuteTransactionally(() => Services.GetRequiredService<ISecurityService>().EnsureSystemUserExist());
        // The seed data the pipeline rests on (the enterprise, the downtime reason types and reasons), through
        // the host's own initializers and InitialDataService.
        var seeds = builder.Services.Where(x => x.ServiceType == typeof(IDataInitializer) && PipelineSeeds.Contains(x.ImplementationType))
            .Select(x => (IDataInitializer)ActivatorUtilities.CreateInstance(Services, x.ImplementationType)).ToArray();
        Assert.Equal(PipelineSeeds.Length, seeds.Length);
        update.ExecuteTransactionally(() => ActivatorUtilities.CreateInstance<InitialDataService>(Services, [seeds.AsEnumerable()]).Initialize());

        // The runtime services SystemInitializer starts next, outside a session as it does: the pipeline's, as
        // RegisterPipeline registers it, resolved from the host's container.
        var pipelineServices = new ServiceCollection();
        pipelineServices.RegisterPipeline(builder.Configuration);
        var pipelineRuntime = pipelineServices.Single(x => x.ServiceType == typeof(IRuntimeService));
        runtimes = [(IRuntimeService)ActivatorUtilities.CreateInstance(Services, pipelineRuntime.ImplementationType)];
        Assert.IsType<PipelineLifecycleManager>(runtimes[0]);
        runtimes[0].Start();

        // Then the host builds its initializer inside its start transaction (DorsanexHostInitializer takes the
        // gRPC event service, the server manager and the rest), before the gRPC event service lets events in;
        // the singletons under the pipeline's handlers (settings read from the database among them) are made
        // there. The same here: each service RegisterPipeline registers is resolved once inside a session, and
        // each must be registered.
        var unresolved = new List<string>();
        update.ExecuteTransactionally(() =>
        {
            using var scope = Services.CreateScope();
            foreach (var type in pipelineServices.Select(x => x.ServiceType).Where(x => !x.ContainsGenericParameters).Distinct())
            {
                try { scope.ServiceProvider.GetService(type); }
                // A missing registration fails here; a constructor that throws (an entity factory of a mapping the
                // pipeline only reads through) shows only where a message uses it.
                catch (InvalidOperationException e) when (e.Message.StartsWith("Unable to resolve service")) { unresolved.Add(e.Message); }
                catch (InvalidOperationException) { }
            }
        });
        Assert.True(unresolved.Count == 0, string.Join(Environment.NewLine, unresolved));

        // The runtime service of the downtime services the pipeline hands downtimes to (it closes them). The host
        // starts it with the others outside a session, where its settings (IntegrationSettings reads them in its
        // constructor) can't be read yet: the host's start stops there today. Here it comes after the start
        // transaction made those singletons.
        var downtimeServices = new ServiceCollection();
        downtimeServices.AddDowntimeServices();
        runtimes = [.. runtimes, .. downtimeServices.Where(x => x.ServiceType == typeof(IRuntimeService))
            .Select(x => (IRuntimeService)x.ImplementationFactory!(Services))];
        foreach (var runtime in runtimes.Skip(1))
            runtime.Start();
    }

    /// <summary>An event from a data-collection server, as the gRPC event service passes it on.</summary>
    public void Send(Guid driver, string stateName, DateTimeOffset at, params (string Name, object Value)[] values) =>
        Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
        {
            DriverIdentifier = driver,
            DriverStateIdentifier = StateId(driver, stateName),
            StateName = stateName,
            Class = Lanlafen.DORSANEX.Contracts.DriverDeviceClass.CNC,
            Number = 1,
            TimeStamp = at,
            Names = values.Select(x => x.Name).ToArray(),
            Values = values.Select(x => x.Value).ToArray()
        });

    /// <summary>One state identifier per driver and state, as a driver keeps them.</summary>
    private Guid StateId(Guid driver, string stateName) => stateIds.GetOrAdd((driver, stateName), _ => Guid.NewGuid());

    public T Read<T>(Func<T> query) =>
        Services.GetRequiredService<ISystemSessionExecutor>().Execute(query);

    /// <summary>Reads until the pipeline has stored what the test waits for (at most 30 s).</summary>
    public T WaitFor<T>(Func<T> query, Func<T, bool> done)
    {
        var result = Read(query);
        for (var i = 0; i < 300 && !done(result); i++)
        {
            Thread.Sleep(100);
            result = Read(query);
        }
        Assert.True(done(result), $"the pipeline did not store it in time: {result}");
        return result;
    }

    /// <summary>Equipment in a new department, read by a data-collection server's driver.</summary>
    public long AddEquipment(Guid driver, string name) =>
        Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var enterprise = Query.All<Enterprise>().First();
            var site = new Site(enterprise, name + " site");
            var department = new DORSANEXDepartment(site, null, name + " department");
            return new Equipment(department, name) { DriverIdentifier = driver }.Id;
        });

    public void Dispose()
    {
        foreach (var runtime in runtimes)
            runtime.Stop();
        ((IDisposable)app).Dispose();
    }
}
