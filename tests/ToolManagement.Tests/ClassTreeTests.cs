using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class ClassTreeTests
{
    [Fact]
    public async Task Iso_and_Gtc_class_trees_and_their_class_properties_are_served()
    {
        await using var service = new ToolManagementService();

        var iso = await service.GetAsync("api/ClassTree/Iso");
        Assert.Equal(new[] { "Asembly Items", "Adaptive Items", "Tool Items", "Cutting Items" }, iso.Select(x => (string)x["name"]));
        var toolItems = Assert.Single(iso[2]["items"]);
        Assert.Equal("TI_TIT", (string)toolItems["code"]);
        // Names come in the service's locale (ru).
        Assert.Contains(toolItems["items"], x => (string)x["code"] == "TI_DRL" && (string)x["name"] == "сверло");

        var gtc = await service.GetAsync("api/ClassTree/Gtc");
        Assert.Equal(6, gtc.Count());
        var holemaking = Assert.Single(gtc, x => (string)x["code"] == "HOL");
        Assert.Equal(new[] { "HOL-SDR", "HOL-RMR" }, holemaking["items"].Select(x => (string)x["code"]));
        Assert.Equal(gtc.ToString(), (await service.GetAsync("api/ClassTree/GtcClassesElectroTechnology")).ToString());
        Assert.Null(await service.GetAsync("api/ClassTree/PhotoKit"));

        // A class's properties include its base class's; GTC properties reach ISO through their PLIB code.
        var drill = await service.GetAsync("api/ToolProperty/Iso/TI_DRL");
        Assert.Contains(drill, x => (string)x["symbol"] == "DMM");
        Assert.Contains(drill, x => (string)x["symbol"] == "OAL");
        var reamer = await service.GetAsync("api/ToolProperty/Gtc/HOL-RMR");
        Assert.Equal(new[] { "DMM", "NT", "LF", "WT", "OAL" }, reamer.Select(x => (string)x["symbol"]));
        var editable = await service.GetAsync("api/ToolTypeComponentProperty/GetForClass/Gtc/HOL-RMR");
        Assert.Equal("71CF29862B277", (string)editable[0]["property"]["bsu"]);
        Assert.Equal(drill.Count(), (await service.GetAsync("api/ToolTypeComponentProperty/GetForClass/Iso/TI_DRL")).Count());

        Assert.Empty(await service.GetAsync("api/ToolProperty/PhotoKit/TI_DRL"));
        Assert.Empty(await service.GetAsync("api/ToolProperty/Iso/NO_SUCH_CLASS"));
    }

    [Fact]
    public async Task Components_without_a_picture_get_the_default_one_stored_once()
    {
        await using var service = new ToolManagementService();

        var first = await service.GetAsync("api/ToolTypeComponentFile/Default");
        var second = await service.GetAsync("api/ToolTypeComponentFile/Default");

        Assert.Equal((long)first["fileStorageId"], (long)second["fileStorageId"]);
        Assert.Equal(0, (long)first["id"]);
        var response = await service.Client.GetAsync($"api/FileStorage/{first["fileStorageId"]}/Content");
        Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, (await response.Content.ReadAsByteArrayAsync()).Take(4));
    }
}
