using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The enterprise structure through api/EnterpriseStructManagement: sites, departments, work centres.</summary>
[Collection(nameof(WebHost))]
public class StructureTests(WebHost host)
{
    private const string Api = "api/EnterpriseStructManagement/";

    private static async Task<JObject> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return JObject.Parse(body);
    }

    [Fact]
    public async Task A_site_department_and_work_centre_are_created_read_updated_and_removed()
    {
        var client = await host.LoggedInClientAsync();
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>()
            .ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);

        var created = await client.PostAsJsonAsync(Api + "createSite", Site(enterprise, 0, "North site"));
        Assert.Equal(HttpStatusCode.Created, created.StatusCode);
        var site = (await ReadAsync(created)).Value<long>("Id");
        await ReadAsync(await client.PostAsJsonAsync(Api + "saveSite", Site(enterprise, site, "North site 2")));
        var siteRead = await ReadAsync(await client.GetAsync(Api + $"getSite/{site}"));
        Assert.Equal(("North site 2", enterprise), (siteRead.Value<string>("Name"), siteRead.Value<long>("EnterpriseId")));

        var department = (await ReadAsync(await client.PostAsJsonAsync(Api + "createDepartment", new { Name = "Assembly", Description = "", SiteId = site }))).Value<long>("Id");
        await ReadAsync(await client.PostAsJsonAsync(Api + "department/info/update", new { Id = department, Name = "Final assembly", Description = "" }));
        var departmentRead = await ReadAsync(await client.GetAsync(Api + $"getDepartment/{department}"));
        Assert.Equal(("Final assembly", site), (departmentRead.Value<string>("Name"), departmentRead.Value<long>("SiteId")));

        var equipmentCreated = await client.PostAsJsonAsync(Api + "createEquipment", new { DepartmentId = department, Name = "Lathe 7", Model = "L-7" });
        Assert.Equal(HttpStatusCode.Created, equipmentCreated.StatusCode);
        var equipment = (await ReadAsync(equipmentCreated)).Value<long>("Id");
        var equipmentRead = await ReadAsync(await client.GetAsync(Api + $"getEquipment/{equipment}"));
        Assert.Equal(("Lathe 7", "L-7", department), (equipmentRead.Value<string>("Name"), equipmentRead.Value<string>("Model"), equipmentRead.Value<long>("DepartmentId")));
        var tree = await ReadAsync(await client.PostAsync("api/EnterpriseStruct/structure", null));
        Assert.Contains(tree["WorkCenters"]!, x => x.Value<long>("Id") == equipment && x.Value<long>("DepartmentId") == department);
        Assert.Contains(tree["Sites"]!, x => x.Value<long>("Id") == site && x.Value<long>("EnterpriseId") == enterprise);

        await ReadAsync(await client.PostAsync(Api + $"removeEquipment/{equipment}", null));
        await ReadAsync(await client.PostAsync(Api + $"removeSite/{site}", null));
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            Assert.Null(Query.SingleOrDefault<Equipment>(equipment));
            Assert.Null(Query.SingleOrDefault<DORSANEXDepartment>(department));
            Assert.Null(Query.SingleOrDefault<Site>(site));
            return 0;
        });
    }

    [Fact]
    public async Task A_site_without_a_name_or_an_unknown_site_is_refused()
    {
        var client = await host.LoggedInClientAsync();
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>()
            .ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);

        var unnamed = await client.PostAsJsonAsync(Api + "createSite", Site(enterprise, 0, null));
        Assert.Equal(HttpStatusCode.BadRequest, unnamed.StatusCode);

        var unknown = await client.GetAsync(Api + "getSite/987654321");
        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Equal(nameof(SiteNotFoundException), JObject.Parse(await unknown.Content.ReadAsStringAsync()).Value<string>("ExceptionType"));
    }

    [Fact]
    public async Task The_structure_leaves_out_departments_with_no_work_centre_below_them()
    {
        var client = await host.LoggedInClientAsync();
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>()
            .ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        var site = (await ReadAsync(await client.PostAsJsonAsync(Api + "createSite", Site(enterprise, 0, "Tree site")))).Value<long>("Id");
        async Task<long> Department(string name, long? owner) =>
            (await ReadAsync(await client.PostAsJsonAsync(Api + "createDepartment", new { Name = name, Description = "", SiteId = site, OwnerDepartmentId = owner }))).Value<long>("Id");
        var shop = await Department("Tree shop", null);
        var hall = await Department("Empty hall", null);
        var bay = await Department("Empty bay", hall);
        await ReadAsync(await client.PostAsJsonAsync(Api + "createEquipment", new { DepartmentId = shop, Name = "Tree lathe", Model = "L-1" }));

        var departments = (await ReadAsync(await client.PostAsync("api/EnterpriseStruct/structure", null)))["Departments"]!.Select(x => x.Value<long>("Id")).ToArray();

        Assert.Contains(shop, departments);
        Assert.DoesNotContain(hall, departments);
        Assert.DoesNotContain(bay, departments);
    }

    /// <summary>The site model as the client sends it: with its (here empty) group settings.</summary>
    private static object Site(long enterprise, long id, string name) => new
    {
        Id = id, EnterpriseId = enterprise, Name = name, Description = "",
        GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
    };
}
