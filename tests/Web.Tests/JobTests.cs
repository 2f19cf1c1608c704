using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The host's production jobs through api/Jobs.</summary>
[Collection(nameof(WebHost))]
public class JobTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task A_production_job_is_created_on_a_work_centre_updated_started_and_completed()
    {
        var client = await host.LoggedInClientAsync();
        var (workCenter, version) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Job site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Job department"), "Job lathe") { AvailableToAll = true, Inherit = false };
            // The operator who starts the job must be on the work centre's staff.
            new EquipmentStaff(equipment, Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login), EquipmentStaffRole.Operator);
            return (equipment.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Gear", Code = "GR-1" }).Id);
        });
        var start = DateTimeOffset.Now.AddHours(1);
        object Request(string comment, decimal quantity) => new
        {
            Name = "JOB-1", ProductionType = ProductionType.Production, Comment = comment,
            EquipmentId = workCenter, StartDate = start, EndDate = start.AddHours(2),
            ProductionJobData = new { Lot = "L1", ProductVersionId = version, Quantity = quantity }
        };
        async Task<JObject> Job(long id) => JObject.Parse(await ReadAsync(await client.GetAsync($"api/Jobs/getJobEditData/{id}")));

        var id = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", Request("first", 12m))));
        var row = JObject.Parse(await ReadAsync(await client.GetAsync($"api/Jobs/getJobData/{id}")));
        Assert.Equal(("JOB-1", "Gear", 12m, workCenter), (row.Value<string>("Order"), row.Value<string>("ProductName"), row.Value<decimal>("PlannedCount"), row.Value<long>("EquipmentId")));
        Assert.Equal(JobStatus.Scheduled, (JobStatus)(await Job(id)).Value<int>("Status"));

        await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/update/{id}", Request("second", 20m)));
        var job = await Job(id);
        Assert.Equal(("second", 20m), (job.Value<string>("Comment"), job["Production"]!.Value<decimal>("Count")));

        await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/start/{id}", new { Credentials = new { } }));
        Assert.Equal(JobStatus.Started, (JobStatus)(await Job(id)).Value<int>("Status"));
        await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/complete/{id}", new { OperatorLoginModel = new { } }));
        Assert.Equal(JobStatus.Completed, (JobStatus)(await Job(id)).Value<int>("Status"));
    }

    [Fact]
    public async Task A_job_update_drops_the_document_links_it_leaves_out_and_keeps_its_tags_by_name()
    {
        var client = await host.LoggedInClientAsync();
        var product = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Product/create", new { Name = "Linked bolt", Code = "LB-1" }))).Value<long>("Id");
        var version = JObject.Parse(await ReadAsync(await client.PostAsync($"api/Product/{product}/addVersion", null))).Value<long>("Id");
        object Request(params object[] links) => new
        {
            Name = "JOB-L", ProductionType = ProductionType.Production, ProductionJobData = new { ProductVersionId = version, Quantity = 1m },
            DocumentLinks = links, Tags = new[] { new { Id = 0, Name = "Urgent", Icon = "fa fa-bolt", Color = "red", Text = "Rush" } }
        };
        var id = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create",
            Request(new { DocumentType = DocumentLinkType.Other, Link = "a" }, new { DocumentType = DocumentLinkType.Other, Link = "b" }))));
        async Task<JObject> Job() => JObject.Parse(await ReadAsync(await client.GetAsync($"api/Jobs/getJobEditData/{id}")));
        var kept = (await Job())["DocumentLinks"]!.Single(x => x.Value<string>("Link") == "a").Value<long>("Id");

        await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/update/{id}", Request(new { Id = kept, DocumentType = DocumentLinkType.Other, Link = "a" })));
        var job = await Job();
        Assert.Equal(["a"], job["DocumentLinks"]!.Select(x => x.Value<string>("Link")));
        var tag = job["Tags"]!.Single();
        Assert.Equal(("Urgent", "Rush"), (tag.Value<string>("Name"), tag.Value<string>("Text")));
    }

    [Fact]
    public async Task Cloning_a_product_version_gives_the_new_version()
    {
        var client = await host.LoggedInClientAsync();
        var product = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Product/create", new { Name = "Washer", Code = "WS-1" }))).Value<long>("Id");
        var version = JObject.Parse(await ReadAsync(await client.PostAsync($"api/Product/{product}/addVersion", null)));
        var clone = JObject.Parse(await ReadAsync(await client.PostAsync($"api/ProductVersion/{version.Value<long>("Id")}/clone", null)));
        Assert.NotEqual(version.Value<long>("Id"), clone.Value<long>("Id"));
        Assert.Equal(version.Value<int>("VersionNumber") + 1, clone.Value<int>("VersionNumber"));
    }

    /// <summary>An operation outside the cycle started while the job's cycle is open runs on the job, not in the cycle.</summary>
    [Fact]
    public void An_operation_outside_the_cycle_starts_while_a_cycle_is_open()
    {
        var inCycle = Write(() =>
        {
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            var stage = new TechnologyStage(new TechnologyVersion(new Technology("Cycle technology", new ProductVersion(new ReferenceBookOfProducts { Name = "Cycle pin", Code = "CP-1" }), user), user));
            _ = new TextTechnologyOperation("Load", stage) { Type = TechnologyOperationType.LeafCycle };
            var check = new TextTechnologyOperation("Check", stage);
            var job = new MaintenanceJob { Name = "JOB-C", Equipment = new Equipment(new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Open cycle site"), null, "Open cycle department"), "Open cycle lathe") };
            _ = new JobCycleRun(job, DateTimeOffset.Now, user);
            var run = host.Services.GetRequiredService<IJobOperationRunService>()
                .Create(job, check, DateTimeOffset.Now, user.SID, JobRunPeriod.CreateRunning(job, DateTimeOffset.Now, user));
            return run.CycleRun != null;
        });
        Assert.False(inCycle);
    }

    /// <summary>A work centre that allows several jobs at once gives one of its started jobs as its active production job.</summary>
    [Fact]
    public async Task A_work_centre_running_two_jobs_at_once_gives_one_as_its_active_production_job()
    {
        var client = await host.LoggedInClientAsync();
        var (workCenter, version) = Write(() =>
        {
            var equipment = new Equipment(new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Twin job site"), null, "Twin job department"), "Twin job lathe")
                { AvailableToAll = true, Inherit = false, AllowMultipleTasksSimultaneously = true };
            new EquipmentStaff(equipment, Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login), EquipmentStaffRole.Operator);
            return (equipment.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Twin gear", Code = "TG-1" }).Id);
        });
        var start = DateTimeOffset.Now.AddHours(1);
        foreach (var name in new[] { "JOB-T1", "JOB-T2" })
        {
            var id = await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
            {
                Name = name, ProductionType = ProductionType.Production, EquipmentId = workCenter, StartDate = start, EndDate = start.AddHours(2),
                ProductionJobData = new { ProductVersionId = version, Quantity = 1m }
            }));
            await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/start/{id}", new { Credentials = new { } }));
        }
        // As a request does: the scope's own session, under a user.
        using var scope = host.Services.CreateScope();
        var session = scope.ServiceProvider.GetRequiredService<DORSANEX.Core.DO.Context.IDatabaseContext>().Session;
        session.Impersonate(host.Services.GetRequiredService<IUserStore>().GetUserInfoBySid(User.SystemUser));
        using var activation = session.Activate();
        var active = scope.ServiceProvider.GetRequiredService<IJobService>().GetActiveProduction(workCenter)?.Name;
        Assert.Contains(active, new[] { "JOB-T1", "JOB-T2" });
    }

    [Fact]
    public async Task A_job_without_its_production_type_is_refused()
    {
        var client = await host.LoggedInClientAsync();
        var response = await client.PostAsJsonAsync("api/Jobs/create", new { Name = "JOB-X", ProductionJobData = new { Quantity = 1m } });
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Equal("ProductionType not specified", JObject.Parse(await response.Content.ReadAsStringAsync()).Value<string>("ExceptionMessage"));
        // Nothing was made.
        Assert.False(Write(() => Query.All<Job>().Any(x => x.Name == "JOB-X")));
    }

    [Fact]
    public async Task Media_files_are_uploaded_to_a_job_renamed_reordered_and_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var version = Write(() => new ProductVersion(new ReferenceBookOfProducts { Name = "Pin", Code = "PN-1" }).Id);
        var job = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "JOB-M", ProductionType = ProductionType.Production, ProductionJobData = new { ProductVersionId = version, Quantity = 1m }
        })));

        var upload = new MultipartFormDataContent
        {
            { new ByteArrayContent("first drawing"u8.ToArray()), "file", "a.txt" },
            { new ByteArrayContent("second drawing"u8.ToArray()), "file", "b.txt" }
        };
        await ReadAsync(await client.PostAsync($"api/MediaFile/upload/owner/{job}", upload));
        async Task<JToken[]> Grid() => JObject.Parse(await ReadAsync(await client.PostAsJsonAsync($"api/MediaFile/grid/owner/{job}", new { })))["Data"]!.ToArray();
        var (a, b) = ((await Grid())[0].Value<long>("Id"), (await Grid())[1].Value<long>("Id"));

        (await client.PostAsync($"api/MediaFile/{b}/moveUp", null)).EnsureSuccessStatusCode();
        await ReadAsync(await client.PostAsJsonAsync("api/MediaFile/update", new { Id = a, FileName = "drawing.txt", Description = "Front view", IsRequiredToView = true }));
        Assert.Equal([(b, "b.txt"), (a, "drawing.txt")], (await Grid()).Select(x => (x.Value<long>("Id"), x.Value<string>("FileName"))));
        var read = JObject.Parse(await ReadAsync(await client.GetAsync($"api/MediaFile/{a}/get")));
        Assert.Equal(("Front view", true), (read.Value<string>("Description"), read.Value<bool>("IsRequiredToView")));
        Assert.Equal("first drawing", await client.GetStringAsync($"api/MediaFile/{a}/download"));
        // The media viewer demands the operator workplace permission, which the administrators hold.
        Assert.Equal("first drawing", await client.GetStringAsync($"api/Mediafiles/getMediaContent/{a}/MediaFile/0"));

        // A second file of the same name on the same owner is refused.
        Assert.False((await client.PostAsJsonAsync("api/MediaFile/update", new { Id = b, FileName = "drawing.txt", Description = "" })).IsSuccessStatusCode);
        Assert.Equal("b.txt", JObject.Parse(await ReadAsync(await client.GetAsync($"api/MediaFile/{b}/get"))).Value<string>("FileName"));

        // Deleting a file takes it off its job and keeps the job.
        Assert.Equal(job, long.Parse(await ReadAsync(await client.PostAsync($"api/MediaFile/{a}/delete", null))));
        Assert.Equal([b], (await Grid()).Select(x => x.Value<long>("Id")));
        Assert.True(Write(() => Query.SingleOrDefault<Job>(job) != null));
    }
}
