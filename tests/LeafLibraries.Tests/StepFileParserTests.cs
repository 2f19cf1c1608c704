using System.Linq;
using DORSANEX.StepFile.Parser;
using Xunit;

namespace LeafLibraries.Tests;

public class StepFileParserTests
{
    // A tool file as a GTC package carries it: the item, its version and definition, one PLIB
    // property with a numerical value and unit, one vendor property with a string value.
    private const string ToolFile = """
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
        /* a vendor property */
        #16=EXTERNAL_LIBRARY_REFERENCE($,'GRADE','vendor');
        #17=PROPERTY((),$,'GRADE',#16,'','1');
        #18=STRING_WITH_LANGUAGE('GC1220',#1);
        #19=MULTI_LANGUAGE_STRING((),#18);
        #20=STRING_VALUE('grade',#19);
        #21=PROPERTY_VALUE_REPRESENTATION(#17,$,$,#20,'');
        #22=PROPERTY_VALUE_ASSOCIATION(.T.,#8,#21,$,$);
        ENDSEC;
        END-ISO-10303-21;
        """;

    [Fact]
    public void ParseTool_reads_the_item_and_its_linked_property_values()
    {
        var tool = ToolParser.ParseTool(ToolFile.Replace("\r\n", "\n"));

        Assert.Equal(new[] { typeof(HeaderSection), typeof(DataSection) }, tool.Sections.Select(s => s.GetType()));
        Assert.Equal("drl8.p21", tool.Sections[0].Entities.OfType<FILE_NAME>().Single().Filename);

        var data = tool.Sections.OfType<DataSection>().Single().Entities;
        var item = data.OfType<ITEM>().Single(x => x.Identifier == "DRL-8");
        Assert.Equal("Solid drill 8 mm", item.Name.PrimaryLanguageString.Contents);
        Assert.Equal("en", item.Description.PrimaryLanguageString.LanguageSpecification.LanguageCode);

        var definition = data.OfType<ITEM_DEFINITION>().Single();
        Assert.Same(item, definition.ItemVersion.AssociatedItem);

        var values = data.OfType<PROPERTY_VALUE_ASSOCIATION>()
                         .Where(x => x.DescribedElement == definition)
                         .Select(x => x.DescribingPropertyValue)
                         .ToArray();
        Assert.Equal(2, values.Length);

        var plib = Assert.IsType<PLIB_PROPERTY_REFERENCE>(values[0].Property.PropertySource);
        Assert.Equal("71CF29862B277", plib.Code);
        Assert.Equal("TI_DRL", plib.NameScopePlibClass.Code);
        var numeric = Assert.IsType<NUMERICAL_VALUE>(values[0].PropertyValue);
        Assert.Equal("8.0", numeric.ValueComponent);
        Assert.Equal("mm", numeric.UnitComponent.UnitName);
        Assert.Equal("mm", Assert.Single(values[0].Property.Units).UnitName);

        Assert.Equal("GRADE", Assert.IsType<EXTERNAL_LIBRARY_REFERENCE>(values[1].Property.PropertySource).ExternalIdentifier);
        Assert.Equal("GC1220", Assert.IsType<STRING_VALUE>(values[1].PropertyValue).ValueSpecificationString.PrimaryLanguageString.Contents);
    }

    [Fact]
    public void ParseTool_rejects_an_unknown_entity_and_a_wrong_parameter_count()
    {
        Assert.Throws<UnknownEntityNameException>(() => ToolParser.ParseTool(ToolFile.Replace("UNIT('mm')", "WIDGET('mm')")));
        Assert.Throws<IncorrectEntityParameters>(() => ToolParser.ParseTool(ToolFile.Replace("UNIT('mm')", "UNIT('mm','cm')")));
    }
}
