using System.IO.Compression;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class GtcPackageImportTests
{
    // A drill as a vendor's GTC package describes it: the item, its definition, a PLIB property
    // (shank diameter) with a numerical value and a vendor property with a string value, and the
    // picture file the item refers to.
    private const string DrillFile = """
        ISO-10303-21;
        HEADER;
        FILE_DESCRIPTION(('GTC tool'),'2;1');
        FILE_NAME('drl8.p21','2024-01-01T00:00:00',('test'),('test'),'','','');
        FILE_SCHEMA(('ISO13399'));
        ENDSEC;
        DATA;
        #1=LANGUAGE('US','en');
        #2=STRING_WITH_LANGUAGE('Solid drill 8 mm',#1);
        #3=MULTI_LANGUAGE_STRING((),#2);
        #4=STRING_WITH_LANGUAGE('Drill for steel',#1);
        #5=MULTI_LANGUAGE_STRING((),#4);
        #6=ITEM(#5,'DRL-8',#3);
        #7=ITEM_VERSION(#6,$,'1');
        #8=ITEM_DEFINITION(#7,(),'DRL-8-def','drill');
        #9=PLIB_CLASS_REFERENCE('TI_DRL','ISO13399','1');
        #10=PLIB_PROPERTY_REFERENCE('71CF29862B277',#9,'1');
        #11=UNIT('mm');
        #12=PROPERTY((#11),$,'DMM',#10,'','1');
        #13=NUMERICAL_VALUE('shank diameter',$,#11,'8.0');
        #14=PROPERTY_VALUE_REPRESENTATION(#12,$,$,#13,'');
        #15=PROPERTY_VALUE_ASSOCIATION(.T.,#8,#14,$,$);
        #16=EXTERNAL_LIBRARY_REFERENCE($,'GRADE','vendor');
        #17=PROPERTY((),$,'GRADE',#16,'','1');
        #18=STRING_WITH_LANGUAGE('GC1220',#1);
        #19=MULTI_LANGUAGE_STRING((),#18);
        #20=STRING_VALUE('grade',#19);
        #21=PROPERTY_VALUE_REPRESENTATION(#17,$,$,#20,'');
        #22=PROPERTY_VALUE_ASSOCIATION(.T.,#8,#21,$,$);
        #23=DOCUMENT_LOCATION_PROPERTY('product_pictures');
        #24=EXTERNAL_FILE_ID_AND_LOCATION('drl8.png',#23);
        ENDSEC;
        END-ISO-10303-21;
        """;

    private static readonly byte[] Picture = [137, 80, 78, 71, 1, 2, 3];

    private static byte[] Package(bool withAssortment = true)
    {
        using var memory = new MemoryStream();
        using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
        {
            void Add(string name, byte[] data)
            {
                using var entry = zip.CreateEntry(name).Open();
                entry.Write(data);
            }
            if (withAssortment)
                Add("package_assortment.xml", Encoding.UTF8.GetBytes("""
                    <?xml version="1.0" encoding="utf-8"?>
                    <package_assortment>
                      <item>
                        <product_id>DRL-8</product_id>
                        <gtc_generic_class_id>HOL-SDR</gtc_generic_class_id>
                        <p21_file_name>drl8.p21</p21_file_name>
                        <p21_file_url>/product_data_files/drl8.p21</p21_file_url>
                      </item>
                    </package_assortment>
                    """));
            Add("package_meta_data.xml", Encoding.UTF8.GetBytes("""
                <?xml version="1.0" encoding="utf-8"?>
                <package_meta_data>
                  <vendor_name>Test tools</vendor_name>
                  <language>
                    <language_code>en</language_code>
                    <short_description>Solid drills</short_description>
                  </language>
                </package_meta_data>
                """));
            Add("package_subset_assortment.xml", Encoding.UTF8.GetBytes("""
                <?xml version="1.0" encoding="utf-8"?>
                <package_subset_assortment>
                  <subset>
                    <subset_id>ItemAssortment</subset_id>
                    <items><product_id>DRL-8</product_id></items>
                  </subset>
                </package_subset_assortment>
                """));
            Add("product_data_files/drl8.p21", Encoding.UTF8.GetBytes(DrillFile.Replace("\r\n", "\n")));
            Add("product_pictures/drl8.png", Picture);
        }
        return memory.ToArray();
    }

    private static MultipartFormDataContent Upload(byte[] package)
        => new() { { ToolManagementService.File(package, "application/zip"), "package", "drills.zip" } };

    [Fact]
    public async Task Import_makes_a_tool_type_of_the_package_with_its_component_properties_and_picture()
    {
        await using var service = new ToolManagementService();
        var package = Package();

        var imported = await service.PostFormAsync("api/ToolTypeFull/Import", Upload(package));

        // One tool in the package: the type takes its name.
        Assert.Equal("Solid drill 8 mm", (string)imported["name"]);
        Assert.Equal(4, (int)imported["kind"]);
        Assert.Equal(package, await service.Client.GetByteArrayAsync($"api/FileStorage/{imported["gtcPackageId"]}/Content"));

        var full = await service.GetAsync($"api/ToolTypeFull/{imported["id"]}");
        var component = Assert.Single(full["components"]);
        Assert.Equal("HOL-SDR", (string)component["code"]);
        Assert.Equal("Drill for steel", (string)component["description"]);
        var properties = component["properties"].Select(x => x["property"]).ToArray();
        var diameter = Assert.Single(properties, x => (string)x["bsu"] == "71CF29862B277");
        Assert.Equal("8.0", (string)diameter["value"]);
        Assert.Equal("mm", (string)diameter["measure"]);
        Assert.Equal("DMM", (string)diameter["symbol"]);
        Assert.Equal("GC1220", (string)Assert.Single(properties, x => (string)x["displayName"] == "grade")["value"]);

        var image = Assert.Single(component["images"]);
        Assert.Equal(Picture, await service.Client.GetByteArrayAsync($"api/FileStorage/{image["fileStorageId"]}/Content"));
        Assert.Equal(component["properties"].Count(), (await service.GetAsync($"api/ToolTypeComponentProperty/GetForComponent/{component["id"]}")).Count());
    }

    [Fact]
    public async Task A_package_that_cannot_be_read_is_refused_and_leaves_nothing()
    {
        await using var service = new ToolManagementService();

        var (status, body) = await ToolManagementService.FailureAsync(service.Client.PostAsync("api/ToolTypeFull/Import", Upload(Package(withAssortment: false))));
        Assert.Equal(400, status);
        Assert.Equal("Business", (string)body["exceptionGroup"]);
        await ToolManagementService.FailureAsync(service.Client.PostAsync("api/ToolTypeFull/Import", Upload([1, 2, 3])));

        // A request without a file imports nothing and answers no type.
        var empty = await service.Client.PostAsync("api/ToolTypeFull/Import", new MultipartFormDataContent { { new StringContent("x"), "note" } });
        Assert.True(empty.IsSuccessStatusCode);
        Assert.Equal("", await empty.Content.ReadAsStringAsync());

        Assert.Empty(await service.GetAsync("api/ToolType"));
    }
}
