/*
 * Exposes feature flags over HTTP under api/Features: a GET without an id lists every flag name
 * the feature manager knows, and a GET with an id returns whether that flag is enabled. Reports
 * holds the name of the reports flag.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.FeatureManagement;

namespace DORSANEX.Kpi.Reports;

public static class FeatureFlags
{
    public static string Reports => nameof(Reports);
}

[Route("api/[controller]")]
public class FeaturesController : Controller
{
    private readonly IFeatureManager fm;

    public FeaturesController(IFeatureManager fm)
    {
        this.fm = fm;
    }

    [HttpGet]
    public async Task<IEnumerable<string>> Get()
    {
        var result = new List<string>();
        await foreach (var name in fm.GetFeatureNamesAsync())
        {
            result.Add(name);
        }
        return result;
    }

    [HttpGet("{id}")]
    public Task<bool> Get(string id)
    {
        return fm.IsEnabledAsync(id);
    }
}
