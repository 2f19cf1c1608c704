// Stands in for an InfluxDB 2 server (its HTTP API v2), on a loopback address: sign-in, organizations,
// buckets, line-protocol writes, Flux queries answered in annotated CSV, and deletes by predicate. Data is
// kept in memory. Settings: Influx:Organization, Influx:Token, Influx:User, Influx:Password.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using InfluxDB.StandIn;
using InfluxDB.StandIn.Flux;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.Logging.AddConsole();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var settings = builder.Configuration.GetSection("Influx");
var store = new Store(settings["Organization"] ?? "kpi");
var token = settings["Token"] ?? "";
var user = settings["User"] ?? "user";
var password = settings["Password"] ?? "password";
var sessions = new ConcurrentDictionary<string, bool>();
const string SessionCookie = "influxdb-oss-session";

var app = builder.Build();

app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? "";
    if (path == "/health" || path == "/ping" || path == "/api/v2/signin")
    {
        await next();
        return;
    }
    var authorization = context.Request.Headers.Authorization.ToString();
    var cookie = context.Request.Cookies[SessionCookie];
    var authorized = (token.Length > 0 && authorization == "Token " + token) || (cookie != null && sessions.ContainsKey(cookie));
    if (!authorized)
    {
        await Error(context, 401, "unauthorized", "unauthorized access");
        return;
    }
    await next();
});

app.MapGet("/health", () => Results.Json(new { name = "influxdb", status = "pass" }));
app.MapGet("/ping", () => Results.NoContent());

app.MapPost("/api/v2/signin", (HttpContext context) =>
{
    var header = context.Request.Headers.Authorization.ToString();
    var credentials = header.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(header[6..])) : null;
    if (credentials != user + ":" + password)
        return Error(context, 401, "unauthorized", "Unauthorized");
    var session = Guid.NewGuid().ToString("N");
    sessions[session] = true;
    context.Response.Headers.SetCookie = $"{SessionCookie}={session}; Path=/api/; HttpOnly";
    context.Response.StatusCode = 204;
    return Task.CompletedTask;
});

app.MapPost("/api/v2/signout", (HttpContext context) =>
{
    var cookie = context.Request.Cookies[SessionCookie];
    if (cookie != null)
        sessions.TryRemove(cookie, out _);
    return Results.NoContent();
});

app.MapGet("/api/v2/orgs", (string org, string orgID) =>
    Results.Json(new { orgs = store.Organizations.Where(o => (org == null || o.Name == org) && (orgID == null || o.Id == orgID)).Select(OrgJson) }));

app.MapGet("/api/v2/buckets", (HttpContext context, string org, string orgID, string name, string id) =>
{
    var organization = store.FindOrganization(org, orgID);
    if ((org != null || orgID != null) && organization == null)
        return Error(context, 404, "not found", $"organization name \"{org ?? orgID}\" not found");
    var buckets = store.Buckets.Where(b => (organization == null || b.OrgId == organization.Id) && (name == null || b.Name == name) && (id == null || b.Id == id));
    return context.Response.WriteAsJsonAsync(new { buckets = buckets.Select(BucketJson) });
});

app.MapPost("/api/v2/buckets", async (HttpContext context) =>
{
    var body = JsonNode.Parse(await ReadBody(context.Request));
    var name = (string)body?["name"];
    var organization = store.FindOrganization(null, (string)body?["orgID"]);
    if (string.IsNullOrEmpty(name) || organization == null)
    {
        await Error(context, 400, "invalid", "bucket name and an existing orgID are required");
        return;
    }
    if (store.Buckets.Any(b => b.OrgId == organization.Id && b.Name == name))
    {
        await Error(context, 422, "conflict", $"bucket with name {name} already exists");
        return;
    }
    var bucket = store.CreateBucket(organization, name);
    context.Response.StatusCode = 201;
    await context.Response.WriteAsJsonAsync(BucketJson(bucket));
});

app.MapPost("/api/v2/write", async (HttpContext context, string org, string orgID, string bucket, string precision) =>
{
    var target = FindBucket(org, orgID, bucket);
    if (target == null)
    {
        await Error(context, 404, "not found", $"bucket \"{bucket}\" not found");
        return;
    }
    try
    {
        LineProtocol.Write(target, await ReadBody(context.Request), precision ?? "ns");
        context.Response.StatusCode = 204;
    }
    catch (FormatException e)
    {
        await Error(context, 400, "invalid", e.Message);
    }
});

app.MapPost("/api/v2/query", async (HttpContext context, string org, string orgID) =>
{
    var organization = store.FindOrganization(org, orgID);
    if (organization == null)
    {
        await Error(context, 404, "not found", $"organization name \"{org ?? orgID}\" not found");
        return;
    }
    var text = await ReadBody(context.Request);
    var query = context.Request.ContentType?.StartsWith("application/vnd.flux") == true ? text : (string)JsonNode.Parse(text)?["query"];
    List<(string Name, List<Table> Tables)> results;
    try
    {
        results = new Interpreter(bucketName => store.Buckets.FirstOrDefault(b => b.OrgId == organization.Id && b.Name == bucketName)
            ?? throw new FluxException($"could not find bucket \"{bucketName}\"")).Run(query ?? "");
    }
    catch (FluxException e)
    {
        await Error(context, 400, "invalid", e.Message);
        return;
    }
    context.Response.ContentType = "text/csv; charset=utf-8";
    await context.Response.WriteAsync(AnnotatedCsv.Write(results));
});

app.MapPost("/api/v2/delete", async (HttpContext context, string org, string orgID, string bucket) =>
{
    var target = FindBucket(org, orgID, bucket);
    if (target == null)
    {
        await Error(context, 404, "not found", $"bucket \"{bucket}\" not found");
        return;
    }
    var body = JsonNode.Parse(await ReadBody(context.Request));
    try
    {
        var predicate = DeletePredicate.Parse((string)body?["predicate"] ?? "");
        target.Delete(Times.Parse((string)body?["start"]), Times.Parse((string)body?["stop"]), predicate);
        context.Response.StatusCode = 204;
    }
    catch (FormatException e)
    {
        await Error(context, 400, "invalid", e.Message);
    }
});

app.Run();

Bucket FindBucket(string org, string orgID, string bucket)
{
    var organization = store.FindOrganization(org, orgID);
    return organization == null ? null : store.Buckets.FirstOrDefault(b => b.OrgId == organization.Id && (b.Name == bucket || b.Id == bucket));
}

static async Task<string> ReadBody(HttpRequest request)
{
    Stream body = request.Body;
    if (request.Headers.ContentEncoding.ToString().Contains("gzip"))
        body = new GZipStream(body, CompressionMode.Decompress);
    using var reader = new StreamReader(body, Encoding.UTF8);
    return await reader.ReadToEndAsync();
}

static Task Error(HttpContext context, int status, string code, string message)
{
    context.Response.StatusCode = status;
    return context.Response.WriteAsJsonAsync(new { code, message });
}

static object OrgJson(Organization o) => new { id = o.Id, name = o.Name, status = "active", createdAt = o.Created, updatedAt = o.Created };

static object BucketJson(Bucket b) => new
{
    id = b.Id, orgID = b.OrgId, name = b.Name, type = "user", retentionRules = Array.Empty<object>(),
    createdAt = b.Created, updatedAt = b.Created
};
