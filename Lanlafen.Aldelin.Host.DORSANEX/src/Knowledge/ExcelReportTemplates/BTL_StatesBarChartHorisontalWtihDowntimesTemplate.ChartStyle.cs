/*
 * Builds a complete chart style tree, a cs:chartStyle root, and attaches it to the chart style
 * part it is given. The single method follows one pattern from top to bottom. For each chart
 * element it creates new line, fill, effect and font references into the theme. It then adds shape
 * properties, default text properties or text body properties where that element needs them, and
 * appends everything to the element's style entry. The entries are added to the root in a fixed
 * sequence, and the root is assigned to the part only as the last step. The method uses no fields
 * and keeps no state, so its result depends only on the part passed in.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle;
using DocumentFormat.OpenXml.Packaging;
using LineReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference;
using FillReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FillReference;
using EffectReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.EffectReference;
using FontReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference;
using ShapeProperties = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties;
using TextCharacterPropertiesType = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
{
    /// <summary>
    /// Creates every element as a new object instead of building one shared reference and reusing
    /// it. The Open XML SDK refuses to append an element that already has a parent, so one
    /// reference cannot sit in two entries. That is why the same few lines repeat for each entry.
    /// The whole tree is built in memory, and the part only sees it when the final assignment runs.
    /// </summary>
    private void GenerateChartStylePart1Content(ChartStylePart chartStylePart1)
    {
        // The Id is written as the id attribute of the root element. The value is given as a
        // literal and cast to UInt32Value because the SDK exposes the attribute as that wrapper
        // type.
        var chartStyle1 = new ChartStyle { Id = (UInt32Value)297U };
        // Declaring the cs and a prefixes on the root lets every child element and attribute
        // serialize under these two prefixes. Without them, the SDK would have to declare the
        // namespaces on the nested elements where they first appear.
        chartStyle1.AddNamespaceDeclaration("cs", "http://schemas.microsoft.com/office/drawing/2012/chartStyle");
        chartStyle1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

        // Each style entry takes its children in a fixed order: line reference, fill reference,
        // effect reference, font reference, then optional shape properties, default text
        // properties and body properties. Every Append below follows that order. Append always
        // adds to the end and never reorders, so a swapped call writes children out of schema
        // order.
        var axisTitle1 = new AxisTitle();
        // A reference index of 0 selects no theme style for the line. The entry's look therefore
        // comes only from any explicit shape properties added after the references.
        LineReference lineReference1 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference1 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference1 = new EffectReference() { Index = (UInt32Value)0U };
        // Minor selects the theme's minor font collection, so axis title text uses the theme's
        // body font. The scheme color appended below sets that font's color.
        FontReference fontReference1 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor1 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        // Luminance values are in thousandths of a percent, so 65000 means 65% and 35000 means
        // 35%. The color's luminance L becomes L × 0.65 + 0.35. If the theme's Text1 is black (L =
        // 0), the result is 0 × 0.65 + 0.35 = 0.35, a dark gray. If Text1 is white (L = 1), the
        // result stays at 1.0.
        LuminanceModulation luminanceModulation1 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset1 = new LuminanceOffset() { Val = 35000 };

        // The modulation is appended before the offset, so the scale is applied first and the
        // shift second. The worked luminance numbers in these comments assume that order.
        schemeColor1.Append(luminanceModulation1);
        schemeColor1.Append(luminanceOffset1);

        fontReference1.Append(schemeColor1);

        // FontSize is in hundredths of a point, so 1000 means 10 pt. Kerning is the smallest size,
        // also in hundredths of a point, at which kerning applies. With 1200 (12 pt), this 10 pt
        // axis title text is not kerned.
        var textCharacterPropertiesType1 = new TextCharacterPropertiesType()
        {
            FontSize = 1000,
            Kerning = 1200
        };

        // The appends follow the schema order exactly. Leaving one out, or appending it twice,
        // changes what the consumer reads for this entry.
        axisTitle1.Append(lineReference1);
        axisTitle1.Append(fillReference1);
        axisTitle1.Append(effectReference1);
        axisTitle1.Append(fontReference1);
        axisTitle1.Append(textCharacterPropertiesType1);

        // The category axis entry is the first one with a shape properties block. That block goes
        // after the four references and before the text properties, as the append sequence further
        // down shows.
        var categoryAxis1 = new CategoryAxis();
        LineReference lineReference2 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference2 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference2 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference2 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor2 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation2 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset2 = new LuminanceOffset() { Val = 35000 };

        schemeColor2.Append(luminanceModulation2);
        schemeColor2.Append(luminanceOffset2);

        fontReference2.Append(schemeColor2);

        var shapeProperties1 = new ShapeProperties();

        // Outline Width is in EMUs, at 12700 per point, so 9525 equals 0.75 pt. The same width,
        // flat cap, single compound line and centered pen alignment recur in most outlines in this
        // method.
        var outline1 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill1 = new SolidFill();

        SchemeColor schemeColor3 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        // This modulation and offset give L × 0.15 + 0.85. A black Text1 (L = 0) therefore becomes
        // 0.85, a light gray, which suits a thin axis line. The same pair is used for the chart
        // area border and the major gridlines.
        LuminanceModulation luminanceModulation3 = new LuminanceModulation() { Val = 15000 };
        LuminanceOffset luminanceOffset3 = new LuminanceOffset() { Val = 85000 };

        schemeColor3.Append(luminanceModulation3);
        schemeColor3.Append(luminanceOffset3);

        solidFill1.Append(schemeColor3);
        // Round sets a rounded join where line segments meet. It is appended after the fill
        // because, inside an outline, the fill comes before the join.
        Round round1 = new Round();

        outline1.Append(solidFill1);
        outline1.Append(round1);

        shapeProperties1.Append(outline1);

        var textCharacterPropertiesType2 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        categoryAxis1.Append(lineReference2);
        categoryAxis1.Append(fillReference2);
        categoryAxis1.Append(effectReference2);
        categoryAxis1.Append(fontReference2);
        // The shape properties go between the font reference and the text properties. Putting them
        // after the text properties would break the entry's element order.
        categoryAxis1.Append(shapeProperties1);
        categoryAxis1.Append(textCharacterPropertiesType2);

        // The modifiers attribute is a space-separated list. Setting InnerText on the ListValue
        // writes both tokens as one attribute value. The same list is set on the plot area and on
        // the 3-D plot area entries.
        var chartArea1 = new ChartArea()
        {
            Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" }
        };

        LineReference lineReference3 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference3 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference3 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference3 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor4 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference3.Append(schemeColor4);

        ShapeProperties shapeProperties2 = new ShapeProperties();

        SolidFill solidFill2 = new SolidFill();
        // Background1 fills the chart area with the theme's first background color, so the chart's
        // backdrop follows the workbook theme rather than a fixed color.
        SchemeColor schemeColor5 = new SchemeColor() { Val = SchemeColorValues.Background1 };

        solidFill2.Append(schemeColor5);

        Outline outline2 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill3 = new SolidFill();

        SchemeColor schemeColor6 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation4 = new LuminanceModulation() { Val = 15000 };
        LuminanceOffset luminanceOffset4 = new LuminanceOffset() { Val = 85000 };

        schemeColor6.Append(luminanceModulation4);
        schemeColor6.Append(luminanceOffset4);

        solidFill3.Append(schemeColor6);
        Round round2 = new Round();

        outline2.Append(solidFill3);
        outline2.Append(round2);

        // Inside shape properties the fill comes before the outline. These two appends keep that
        // order, as every other shape properties block with both children does.
        shapeProperties2.Append(solidFill2);
        shapeProperties2.Append(outline2);

        TextCharacterPropertiesType textCharacterPropertiesType3 = new TextCharacterPropertiesType()
        {
            FontSize = 1000,
            Kerning = 1200
        };

        chartArea1.Append(lineReference3);
        chartArea1.Append(fillReference3);
        chartArea1.Append(effectReference3);
        chartArea1.Append(fontReference3);
        chartArea1.Append(shapeProperties2);
        chartArea1.Append(textCharacterPropertiesType3);

        // The data label entry has no shape properties, so labels get no fill or border from this
        // entry. Their 9 pt text (900) uses Text1 at L × 0.75 + 0.25, which is 0.25 for black.
        var dataLabel1 = new DataLabel();

        LineReference lineReference4 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference4 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference4 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference4 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor7 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        // With 75000 and 25000 a black Text1 becomes 0.25 luminance, slightly darker than the 0.35
        // used for axis titles and axis labels.
        LuminanceModulation luminanceModulation5 = new LuminanceModulation() { Val = 75000 };
        LuminanceOffset luminanceOffset5 = new LuminanceOffset() { Val = 25000 };

        schemeColor7.Append(luminanceModulation5);
        schemeColor7.Append(luminanceOffset5);

        fontReference4.Append(schemeColor7);

        TextCharacterPropertiesType textCharacterPropertiesType4 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        dataLabel1.Append(lineReference4);
        dataLabel1.Append(fillReference4);
        dataLabel1.Append(effectReference4);
        dataLabel1.Append(fontReference4);
        dataLabel1.Append(textCharacterPropertiesType4);

        // The callout entry is the only one with all three optional blocks: shape properties, text
        // properties and body properties. Its font color uses Dark1 rather than Text1, with the
        // 65/35 adjustment.
        var dataLabelCallout1 = new DataLabelCallout();

        LineReference lineReference5 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference5 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference5 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference5 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor8 = new SchemeColor() { Val = SchemeColorValues.Dark1 };
        LuminanceModulation luminanceModulation6 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset6 = new LuminanceOffset() { Val = 35000 };

        schemeColor8.Append(luminanceModulation6);
        schemeColor8.Append(luminanceOffset6);

        fontReference5.Append(schemeColor8);

        ShapeProperties shapeProperties3 = new ShapeProperties();

        SolidFill solidFill4 = new SolidFill();

        // The callout box is filled with Light1. Its border uses Dark1 adjusted to L × 0.25 +
        // 0.75, which is 0.75 for a black Dark1. The result is a light box with a pale gray edge.
        SchemeColor schemeColor9 = new SchemeColor() { Val = SchemeColorValues.Light1 };

        solidFill4.Append(schemeColor9);

        // This outline sets only a fill and no width, cap, compound type or alignment attributes,
        // unlike the 0.75 pt outlines elsewhere.
        Outline outline3 = new Outline();

        SolidFill solidFill5 = new SolidFill();
        SchemeColor schemeColor10 = new SchemeColor() { Val = SchemeColorValues.Dark1 };
        LuminanceModulation luminanceModulation8 = new LuminanceModulation() { Val = 25000 };
        LuminanceOffset luminanceOffset8 = new LuminanceOffset() { Val = 75000 };

        schemeColor10.Append(luminanceModulation8);
        schemeColor10.Append(luminanceOffset8);

        solidFill5.Append(schemeColor10);

        outline3.Append(solidFill5);

        shapeProperties3.Append(solidFill4);
        shapeProperties3.Append(outline3);

        TextCharacterPropertiesType textCharacterPropertiesType5 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        // Rotation is in 60000ths of a degree, so 0 means unrotated text. Insets are in EMUs, at
        // 914400 per inch: 36576 is 0.04 inch left and right, and 18288 is 0.02 inch top and
        // bottom. Text is anchored at the center and clipped on both axes, and Square wrap keeps
        // it inside the box.
        TextBodyProperties textBodyProperties1 = new TextBodyProperties()
        {
            Rotation = 0,
            UseParagraphSpacing = true,
            VerticalOverflow = TextVerticalOverflowValues.Clip,
            HorizontalOverflow = TextHorizontalOverflowValues.Clip,
            Vertical = TextVerticalValues.Horizontal,
            Wrap = TextWrappingValues.Square,
            LeftInset = 36576,
            TopInset = 18288,
            RightInset = 36576,
            BottomInset = 18288,
            Anchor = TextAnchoringTypeValues.Center,
            AnchorCenter = true
        };

        // ShapeAutoFit is a child of the body properties. It lets the callout shape resize to fit
        // its text rather than keeping a fixed size.
        ShapeAutoFit shapeAutoFit1 = new ShapeAutoFit();

        textBodyProperties1.Append(shapeAutoFit1);

        dataLabelCallout1.Append(lineReference5);
        dataLabelCallout1.Append(fillReference5);
        dataLabelCallout1.Append(effectReference5);
        dataLabelCallout1.Append(fontReference5);
        dataLabelCallout1.Append(shapeProperties3);
        dataLabelCallout1.Append(textCharacterPropertiesType5);
        // The body properties go last in the entry, after the text properties, matching the
        // schema's order for style entries.
        dataLabelCallout1.Append(textBodyProperties1);

        // A data point entry takes its color from the chart rather than from the theme. The fill
        // reference uses index 1 with an automatic style color, and the line and effect stay at
        // index 0.
        var dataPoint1 = new DataPoint();

        LineReference lineReference6 = new LineReference() { Index = (UInt32Value)0U };
        // Index 1 selects the first fill style in the theme's list, unlike the 0 used by most
        // entries. The style color appended next is what lets each series get its own color.
        FillReference fillReference6 = new FillReference() { Index = (UInt32Value)1U };

        // The "auto" value lets the consumer choose the color per series or per point. A fixed
        // scheme color here would give every bar the same color.
        StyleColor styleColor1 = new StyleColor() { Val = "auto" };
        fillReference6.Append(styleColor1);

        EffectReference effectReference6 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference6 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor11 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference6.Append(schemeColor11);

        dataPoint1.Append(lineReference6);
        dataPoint1.Append(fillReference6);
        dataPoint1.Append(effectReference6);
        dataPoint1.Append(fontReference6);

        // The 3-D data point entry repeats the 2-D one exactly. It still needs its own new
        // objects, because the elements of the previous entry already have a parent.
        var dataPoint3D1 = new DataPoint3D();

        LineReference lineReference7 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference7 = new FillReference() { Index = (UInt32Value)1U };

        StyleColor styleColor2 = new StyleColor() { Val = "auto" };
        fillReference7.Append(styleColor2);

        EffectReference effectReference7 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference7 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor12 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference7.Append(schemeColor12);

        dataPoint3D1.Append(lineReference7);
        dataPoint3D1.Append(fillReference7);
        dataPoint3D1.Append(effectReference7);
        dataPoint3D1.Append(fontReference7);

        // For line series, the automatic color sits on the line reference instead of the fill
        // reference. The explicit outline below draws the series line itself.
        var dataPointLine1 = new DataPointLine();

        LineReference lineReference8 = new LineReference() { Index = (UInt32Value)0U };

        StyleColor styleColor3 = new StyleColor() { Val = "auto" };
        lineReference8.Append(styleColor3);

        FillReference fillReference8 = new FillReference() { Index = (UInt32Value)1U };
        EffectReference effectReference8 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference8 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor13 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference8.Append(schemeColor13);

        var shapeProperties4 = new ShapeProperties();

        // 28575 EMUs is 2.25 pt (28575 / 12700), three times the 0.75 pt used for gridlines and
        // axes. The round cap softens the line's ends.
        var outline4 = new Outline()
        {
            Width = 28575,
            CapType = LineCapValues.Round
        };

        SolidFill solidFill6 = new SolidFill();

        // PhColor is the DrawingML placeholder color. It resolves to the color carried by the
        // reference it is used with, here the automatic series color, so each line is drawn in its
        // series color.
        SchemeColor schemeColor14 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill6.Append(schemeColor14);
        Round round3 = new Round();

        outline4.Append(solidFill6);
        outline4.Append(round3);

        shapeProperties4.Append(outline4);

        dataPointLine1.Append(lineReference8);
        dataPointLine1.Append(fillReference8);
        dataPointLine1.Append(effectReference8);
        dataPointLine1.Append(fontReference8);
        dataPointLine1.Append(shapeProperties4);

        // The marker entry carries "auto" on both the line and the fill references, so a marker's
        // border and interior both follow its series color.
        var dataPointMarker1 = new DataPointMarker();

        LineReference lineReference9 = new LineReference() { Index = (UInt32Value)0U };

        StyleColor styleColor4 = new StyleColor() { Val = "auto" };
        lineReference9.Append(styleColor4);

        FillReference fillReference9 = new FillReference() { Index = (UInt32Value)1U };

        StyleColor styleColor5 = new StyleColor() { Val = "auto" };
        fillReference9.Append(styleColor5);

        EffectReference effectReference9 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference9 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor15 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference9.Append(schemeColor15);

        var shapeProperties5 = new ShapeProperties();

        // Only the width is set here, 0.75 pt, with no cap or join. The marker border is drawn in
        // the placeholder color.
        var outline5 = new Outline()
        {
            Width = 9525
        };

        SolidFill solidFill7 = new SolidFill();
        SchemeColor schemeColor16 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill7.Append(schemeColor16);

        outline5.Append(solidFill7);

        shapeProperties5.Append(outline5);

        dataPointMarker1.Append(lineReference9);
        dataPointMarker1.Append(fillReference9);
        dataPointMarker1.Append(effectReference9);
        dataPointMarker1.Append(fontReference9);
        dataPointMarker1.Append(shapeProperties5);

        // MarkerLayoutProperties is not a style entry and takes no references. It sets the default
        // marker shape, a circle, and its size. The size is a ByteValue, so the int literal is
        // cast to byte first. The value 5 lies within the schema's marker size range of 2 to 72.
        var markerLayoutProperties1 = new MarkerLayoutProperties()
        {
            Symbol = MarkerStyle.Circle,
            Size = (ByteValue)(byte)5
        };

        // The wireframe entry follows the data point line pattern, with an automatic color on the
        // line reference and a placeholder-colored outline. It uses 0.75 pt instead of 2.25 pt.
        var dataPointWireframe1 = new DataPointWireframe();

        LineReference lineReference10 = new LineReference() { Index = (UInt32Value)0U };

        StyleColor styleColor6 = new StyleColor() { Val = "auto" };
        lineReference10.Append(styleColor6);

        FillReference fillReference10 = new FillReference() { Index = (UInt32Value)1U };

        EffectReference effectReference10 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference10 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor17 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference10.Append(schemeColor17);

        ShapeProperties shapeProperties6 = new ShapeProperties();

        var outline6 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Round
        };

        SolidFill solidFill8 = new SolidFill();

        SchemeColor schemeColor18 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill8.Append(schemeColor18);
        Round round4 = new Round();

        outline6.Append(solidFill8);
        outline6.Append(round4);

        shapeProperties6.Append(outline6);

        dataPointWireframe1.Append(lineReference10);
        dataPointWireframe1.Append(fillReference10);
        dataPointWireframe1.Append(effectReference10);
        dataPointWireframe1.Append(fontReference10);
        dataPointWireframe1.Append(shapeProperties6);

        // The data table entry gets explicit NoFill and a 0.75 pt outline in the same light gray
        // (0.85 for black Text1) as the axis line.
        var dataTableStyle1 = new DataTableStyle();

        LineReference lineReference11 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference11 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference11 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference11 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor19 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation9 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset9 = new LuminanceOffset() { Val = 35000 };

        schemeColor19.Append(luminanceModulation9);
        schemeColor19.Append(luminanceOffset9);

        fontReference11.Append(schemeColor19);

        var shapeProperties7 = new ShapeProperties();

        // NoFill makes the absence of a background explicit rather than leaving it to the fill
        // reference. It is appended before the outline, in schema order.
        NoFill noFill5 = new NoFill();

        var outline7 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill9 = new SolidFill();

        SchemeColor schemeColor20 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation10 = new LuminanceModulation() { Val = 15000 };
        LuminanceOffset luminanceOffset10 = new LuminanceOffset() { Val = 85000 };

        schemeColor20.Append(luminanceModulation10);
        schemeColor20.Append(luminanceOffset10);

        solidFill9.Append(schemeColor20);
        Round round5 = new Round();

        outline7.Append(solidFill9);
        outline7.Append(round5);

        shapeProperties7.Append(noFill5);
        shapeProperties7.Append(outline7);

        var textCharacterPropertiesType6 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        dataTableStyle1.Append(lineReference11);
        dataTableStyle1.Append(fillReference11);
        dataTableStyle1.Append(effectReference11);
        dataTableStyle1.Append(fontReference11);
        dataTableStyle1.Append(shapeProperties7);
        dataTableStyle1.Append(textCharacterPropertiesType6);

        // Down bars are filled with Dark1 at L × 0.75 + 0.25, which is 0.25 for black. Up bars
        // further down use Light1, so the two directions can be told apart. Both get a border of
        // Text1 at 0.35.
        var downBar1 = new DownBar();

        LineReference lineReference12 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference12 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference12 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference12 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor21 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference12.Append(schemeColor21);

        var shapeProperties8 = new ShapeProperties();

        SolidFill solidFill10 = new SolidFill();
        // The numeric suffix of these variable names does not follow the order of the entries. The
        // names have no effect on the output; only the append calls decide where each element
        // goes.
        SchemeColor schemeColor22 = new SchemeColor() { Val = SchemeColorValues.Dark1 };
        LuminanceModulation luminanceModulation25 = new LuminanceModulation() { Val = 75000 };
        LuminanceOffset luminanceOffset25 = new LuminanceOffset() { Val = 25000 };

        schemeColor22.Append(luminanceModulation25);
        schemeColor22.Append(luminanceOffset25);

        solidFill10.Append(schemeColor22);

        Outline outline8 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill11 = new SolidFill();

        SchemeColor schemeColor23 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation11 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset11 = new LuminanceOffset() { Val = 35000 };

        schemeColor23.Append(luminanceModulation11);
        schemeColor23.Append(luminanceOffset11);

        solidFill11.Append(schemeColor23);
        Round round6 = new Round();

        outline8.Append(solidFill11);
        outline8.Append(round6);

        shapeProperties8.Append(solidFill10);
        shapeProperties8.Append(outline8);

        downBar1.Append(lineReference12);
        downBar1.Append(fillReference12);
        downBar1.Append(effectReference12);
        downBar1.Append(fontReference12);
        downBar1.Append(shapeProperties8);

        // Drop lines use Text1 at L × 0.35 + 0.65, which is 0.65 for black. That is darker than
        // the 0.85 gridlines and lighter than the 0.35 axis text. Leader lines and series lines
        // below use the same pair.
        var dropLine1 = new DropLine();

        LineReference lineReference13 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference13 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference13 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference13 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor24 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference13.Append(schemeColor24);

        var shapeProperties9 = new ShapeProperties();

        var outline9 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill12 = new SolidFill();

        SchemeColor schemeColor25 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation12 = new LuminanceModulation() { Val = 35000 };
        LuminanceOffset luminanceOffset12 = new LuminanceOffset() { Val = 65000 };

        schemeColor25.Append(luminanceModulation12);
        schemeColor25.Append(luminanceOffset12);

        solidFill12.Append(schemeColor25);
        Round round7 = new Round();

        outline9.Append(solidFill12);
        outline9.Append(round7);

        shapeProperties9.Append(outline9);

        dropLine1.Append(lineReference13);
        dropLine1.Append(fillReference13);
        dropLine1.Append(effectReference13);
        dropLine1.Append(fontReference13);
        dropLine1.Append(shapeProperties9);

        // Error bars are drawn at 0.75 pt in Text1 adjusted to 0.35 for black, the same shade as
        // axis text, so they stand out more than the gridlines.
        var errorBar1 = new ErrorBar();

        LineReference lineReference14 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference14 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference14 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference14 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor26 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference14.Append(schemeColor26);

        ShapeProperties shapeProperties10 = new ShapeProperties();

        var outline10 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill13 = new SolidFill();

        SchemeColor schemeColor27 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation13 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset13 = new LuminanceOffset() { Val = 35000 };

        schemeColor27.Append(luminanceModulation13);
        schemeColor27.Append(luminanceOffset13);

        solidFill13.Append(schemeColor27);
        Round round8 = new Round();

        outline10.Append(solidFill13);
        outline10.Append(round8);

        shapeProperties10.Append(outline10);

        errorBar1.Append(lineReference14);
        errorBar1.Append(fillReference14);
        errorBar1.Append(effectReference14);
        errorBar1.Append(fontReference14);
        errorBar1.Append(shapeProperties10);

        // The floor entry, like the wall entry at the end, sets NoFill both on the shape and
        // inside its outline. A 3-D chart using this style therefore shows neither a floor surface
        // nor a floor border.
        var floor1 = new Floor();

        LineReference lineReference15 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference15 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference15 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference15 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor28 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference15.Append(schemeColor28);

        var shapeProperties11 = new ShapeProperties();

        NoFill noFill1 = new NoFill();

        Outline outline11 = new Outline();
        NoFill noFill2 = new NoFill();

        outline11.Append(noFill2);

        shapeProperties11.Append(noFill1);
        shapeProperties11.Append(outline11);

        floor1.Append(lineReference15);
        floor1.Append(fillReference15);
        floor1.Append(effectReference15);
        floor1.Append(fontReference15);
        floor1.Append(shapeProperties11);

        // Major gridlines are 0.75 pt flat lines in Text1 adjusted to 0.85 for black. This matches
        // the category axis line, so axis and gridlines share one shade.
        var gridlineMajor1 = new GridlineMajor();

        LineReference lineReference16 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference16 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference16 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference16 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor29 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference16.Append(schemeColor29);

        ShapeProperties shapeProperties12 = new ShapeProperties();

        var outline12 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill14 = new SolidFill();

        SchemeColor schemeColor30 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation14 = new LuminanceModulation() { Val = 15000 };
        LuminanceOffset luminanceOffset14 = new LuminanceOffset() { Val = 85000 };

        schemeColor30.Append(luminanceModulation14);
        schemeColor30.Append(luminanceOffset14);

        solidFill14.Append(schemeColor30);
        Round round9 = new Round();

        outline12.Append(solidFill14);
        outline12.Append(round9);

        shapeProperties12.Append(outline12);

        gridlineMajor1.Append(lineReference16);
        gridlineMajor1.Append(fillReference16);
        gridlineMajor1.Append(effectReference16);
        gridlineMajor1.Append(fontReference16);
        gridlineMajor1.Append(shapeProperties12);

        // Minor gridlines use modulation 5000 and offset 95000. A black Text1 gives 0 × 0.05 +
        // 0.95 = 0.95, nearly white, which is much fainter than the major gridlines at 0.85.
        var gridlineMinor1 = new GridlineMinor();

        LineReference lineReference17 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference17 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference17 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference17 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor31 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference17.Append(schemeColor31);

        var shapeProperties13 = new ShapeProperties();

        var outline13 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill15 = new SolidFill();

        SchemeColor schemeColor32 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation15 = new LuminanceModulation() { Val = 5000 };
        LuminanceOffset luminanceOffset15 = new LuminanceOffset() { Val = 95000 };

        schemeColor32.Append(luminanceModulation15);
        schemeColor32.Append(luminanceOffset15);

        solidFill15.Append(schemeColor32);
        Round round10 = new Round();

        outline13.Append(solidFill15);
        outline13.Append(round10);

        shapeProperties13.Append(outline13);

        gridlineMinor1.Append(lineReference17);
        gridlineMinor1.Append(fillReference17);
        gridlineMinor1.Append(effectReference17);
        gridlineMinor1.Append(fontReference17);
        gridlineMinor1.Append(shapeProperties13);

        // High-low lines use 50000 and 50000. A black Text1 gives 0.5, a mid gray between the drop
        // lines (0.65) and the axis text (0.35).
        var hiLoLine1 = new HiLoLine();

        LineReference lineReference18 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference18 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference18 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference18 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor33 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference18.Append(schemeColor33);

        ShapeProperties shapeProperties14 = new ShapeProperties();

        var outline14 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill16 = new SolidFill();

        SchemeColor schemeColor34 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation16 = new LuminanceModulation() { Val = 50000 };
        LuminanceOffset luminanceOffset16 = new LuminanceOffset() { Val = 50000 };

        schemeColor34.Append(luminanceModulation16);
        schemeColor34.Append(luminanceOffset16);

        solidFill16.Append(schemeColor34);
        Round round11 = new Round();

        outline14.Append(solidFill16);
        outline14.Append(round11);

        shapeProperties14.Append(outline14);

        hiLoLine1.Append(lineReference18);
        hiLoLine1.Append(fillReference18);
        hiLoLine1.Append(effectReference18);
        hiLoLine1.Append(fontReference18);
        hiLoLine1.Append(shapeProperties14);

        // Leader lines, which connect data labels to their points, use the same 0.75 pt outline
        // and 0.65 gray as drop lines and series lines.
        var leaderLine1 = new LeaderLine();

        LineReference lineReference19 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference19 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference19 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference19 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor35 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference19.Append(schemeColor35);

        ShapeProperties shapeProperties15 = new ShapeProperties();

        var outline15 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill17 = new SolidFill();

        SchemeColor schemeColor36 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation17 = new LuminanceModulation() { Val = 35000 };
        LuminanceOffset luminanceOffset17 = new LuminanceOffset() { Val = 65000 };

        schemeColor36.Append(luminanceModulation17);
        schemeColor36.Append(luminanceOffset17);

        solidFill17.Append(schemeColor36);
        Round round12 = new Round();

        outline15.Append(solidFill17);
        outline15.Append(round12);

        shapeProperties15.Append(outline15);

        leaderLine1.Append(lineReference19);
        leaderLine1.Append(fillReference19);
        leaderLine1.Append(effectReference19);
        leaderLine1.Append(fontReference19);
        leaderLine1.Append(shapeProperties15);

        // The legend entry sets only the font color (Text1 at 0.35 for black) and 9 pt unkerned
        // text. It has no shape properties, so the legend gets no border or fill from this entry.
        var legendStyle1 = new LegendStyle();

        LineReference lineReference20 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference20 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference20 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference20 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor37 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation18 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset18 = new LuminanceOffset() { Val = 35000 };

        schemeColor37.Append(luminanceModulation18);
        schemeColor37.Append(luminanceOffset18);

        fontReference20.Append(schemeColor37);

        TextCharacterPropertiesType textCharacterPropertiesType7 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        legendStyle1.Append(lineReference20);
        legendStyle1.Append(fillReference20);
        legendStyle1.Append(effectReference20);
        legendStyle1.Append(fontReference20);
        legendStyle1.Append(textCharacterPropertiesType7);

        // The plot area carries only the four references and no shape properties. Its look
        // therefore comes from index 0, which means no theme style. The modifiers list matches the
        // chart area's.
        var plotArea1 = new PlotArea
        {
            Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" }
        };

        LineReference lineReference21 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference21 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference21 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference21 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor38 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference21.Append(schemeColor38);

        plotArea1.Append(lineReference21);
        plotArea1.Append(fillReference21);
        plotArea1.Append(effectReference21);
        plotArea1.Append(fontReference21);

        // The 3-D plot area repeats the 2-D plot area entry, with new objects and the same
        // modifiers.
        var plotArea3D1 = new PlotArea3D
        {
            Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" }
        };

        LineReference lineReference22 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference22 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference22 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference22 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor39 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference22.Append(schemeColor39);

        plotArea3D1.Append(lineReference22);
        plotArea3D1.Append(fillReference22);
        plotArea3D1.Append(effectReference22);
        plotArea3D1.Append(fontReference22);

        // The series axis, the depth axis of 3-D charts, gets the same 9 pt text and 0.35 gray
        // font as the value axis. It has no outline.
        var seriesAxis1 = new SeriesAxis();

        LineReference lineReference23 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference23 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference23 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference23 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor40 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation19 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset19 = new LuminanceOffset() { Val = 35000 };

        schemeColor40.Append(luminanceModulation19);
        schemeColor40.Append(luminanceOffset19);

        fontReference23.Append(schemeColor40);

        var textCharacterPropertiesType8 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        seriesAxis1.Append(lineReference23);
        seriesAxis1.Append(fillReference23);
        seriesAxis1.Append(effectReference23);
        seriesAxis1.Append(fontReference23);
        seriesAxis1.Append(textCharacterPropertiesType8);

        // Series lines use a 0.75 pt outline at 0.65 gray for black Text1, the same shade as drop
        // lines and leader lines.
        var seriesLine1 = new SeriesLine();

        LineReference lineReference24 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference24 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference24 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference24 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor41 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference24.Append(schemeColor41);

        var shapeProperties16 = new ShapeProperties();

        var outline16 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill18 = new SolidFill();

        SchemeColor schemeColor42 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation20 = new LuminanceModulation() { Val = 35000 };
        LuminanceOffset luminanceOffset20 = new LuminanceOffset() { Val = 65000 };

        schemeColor42.Append(luminanceModulation20);
        schemeColor42.Append(luminanceOffset20);

        solidFill18.Append(schemeColor42);
        Round round13 = new Round();

        outline16.Append(solidFill18);
        outline16.Append(round13);

        shapeProperties16.Append(outline16);

        seriesLine1.Append(lineReference24);
        seriesLine1.Append(fillReference24);
        seriesLine1.Append(effectReference24);
        seriesLine1.Append(fontReference24);
        seriesLine1.Append(shapeProperties16);

        // The title uses the same 65/35 font color as axis titles but a larger size, set below.
        var titleStyle1 = new TitleStyle();

        LineReference lineReference25 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference25 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference25 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference25 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor43 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation21 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset21 = new LuminanceOffset() { Val = 35000 };

        schemeColor43.Append(luminanceModulation21);
        schemeColor43.Append(luminanceOffset21);

        fontReference25.Append(schemeColor43);

        // 1400 is 14 pt, which is at or above the 1200 kerning threshold, so title text is kerned
        // while the 9 pt and 10 pt text elsewhere is not. Bold false, Spacing 0 and Baseline 0
        // write plain, unspaced, non-shifted text explicitly.
        TextCharacterPropertiesType textCharacterPropertiesType9 = new TextCharacterPropertiesType()
        {
            FontSize = 1400,
            Bold = false,
            Kerning = 1200,
            Spacing = 0,
            Baseline = 0
        };

        titleStyle1.Append(lineReference25);
        titleStyle1.Append(fillReference25);
        titleStyle1.Append(effectReference25);
        titleStyle1.Append(fontReference25);
        titleStyle1.Append(textCharacterPropertiesType9);

        // The trendline takes an automatic color on its line reference, like the data point line.
        // The outline below is 19050 EMUs, which is 1.5 pt (19050 / 12700), with round caps.
        var trendlineStyle1 = new TrendlineStyle();

        LineReference lineReference26 = new LineReference() { Index = (UInt32Value)0U };

        StyleColor styleColor8 = new StyleColor() { Val = "auto" };
        lineReference26.Append(styleColor8);

        FillReference fillReference26 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference26 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference26 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor44 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference26.Append(schemeColor44);

        var shapeProperties17 = new ShapeProperties();

        var outline17 = new Outline()
        {
            Width = 19050,
            CapType = LineCapValues.Round
        };

        SolidFill solidFill19 = new SolidFill();

        SchemeColor schemeColor45 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill19.Append(schemeColor45);
        // SystemDot is a preset dash pattern. The PresetDash goes after the fill in the outline,
        // where Round goes in the other outlines, and there is no join element here.
        PresetDash presetDash1 = new PresetDash() { Val = PresetLineDashValues.SystemDot };

        outline17.Append(solidFill19);
        outline17.Append(presetDash1);

        shapeProperties17.Append(outline17);

        trendlineStyle1.Append(lineReference26);
        trendlineStyle1.Append(fillReference26);
        trendlineStyle1.Append(effectReference26);
        trendlineStyle1.Append(fontReference26);
        trendlineStyle1.Append(shapeProperties17);

        // The trendline label entry matches the legend and axis text: 9 pt unkerned text in Text1
        // adjusted to 0.35 for black, with no shape properties.
        var trendlineLabel1 = new TrendlineLabel();

        LineReference lineReference27 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference27 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference27 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference27 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor46 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation22 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset22 = new LuminanceOffset() { Val = 35000 };

        schemeColor46.Append(luminanceModulation22);
        schemeColor46.Append(luminanceOffset22);

        fontReference27.Append(schemeColor46);

        var textCharacterPropertiesType10 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        trendlineLabel1.Append(lineReference27);
        trendlineLabel1.Append(fillReference27);
        trendlineLabel1.Append(effectReference27);
        trendlineLabel1.Append(fontReference27);
        trendlineLabel1.Append(textCharacterPropertiesType10);

        // Up bars are filled with Light1, in contrast to the dark down bars. They use the same
        // 0.75 pt Text1 border at 0.35.
        var upBar1 = new UpBar();

        LineReference lineReference28 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference28 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference28 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference28 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor47 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference28.Append(schemeColor47);

        var shapeProperties18 = new ShapeProperties();

        SolidFill solidFill20 = new SolidFill();
        SchemeColor schemeColor48 = new SchemeColor() { Val = SchemeColorValues.Light1 };

        solidFill20.Append(schemeColor48);

        var outline18 = new Outline()
        {
            Width = 9525,
            CapType = LineCapValues.Flat,
            CompoundLineType = CompoundLineValues.Single,
            Alignment = PenAlignmentValues.Center
        };

        SolidFill solidFill21 = new SolidFill();

        SchemeColor schemeColor49 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation23 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset23 = new LuminanceOffset() { Val = 35000 };

        schemeColor49.Append(luminanceModulation23);
        schemeColor49.Append(luminanceOffset23);

        solidFill21.Append(schemeColor49);
        Round round14 = new Round();

        outline18.Append(solidFill21);
        outline18.Append(round14);

        shapeProperties18.Append(solidFill20);
        shapeProperties18.Append(outline18);

        upBar1.Append(lineReference28);
        upBar1.Append(fillReference28);
        upBar1.Append(effectReference28);
        upBar1.Append(fontReference28);
        upBar1.Append(shapeProperties18);

        // The value axis has font and text settings but no outline. Unlike the category axis, it
        // draws no axis line of its own from this style.
        var valueAxis1 = new ValueAxis();

        LineReference lineReference29 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference29 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference29 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference29 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor50 = new SchemeColor() { Val = SchemeColorValues.Text1 };
        LuminanceModulation luminanceModulation24 = new LuminanceModulation() { Val = 65000 };
        LuminanceOffset luminanceOffset24 = new LuminanceOffset() { Val = 35000 };

        schemeColor50.Append(luminanceModulation24);
        schemeColor50.Append(luminanceOffset24);

        fontReference29.Append(schemeColor50);

        var textCharacterPropertiesType11 = new TextCharacterPropertiesType()
        {
            FontSize = 900,
            Kerning = 1200
        };

        valueAxis1.Append(lineReference29);
        valueAxis1.Append(fillReference29);
        valueAxis1.Append(effectReference29);
        valueAxis1.Append(fontReference29);
        valueAxis1.Append(textCharacterPropertiesType11);

        // The wall entry, like the floor, sets no fill and an outline with no fill, so 3-D walls
        // are invisible under this style.
        var wall1 = new Wall();

        LineReference lineReference30 = new LineReference() { Index = (UInt32Value)0U };
        FillReference fillReference30 = new FillReference() { Index = (UInt32Value)0U };
        EffectReference effectReference30 = new EffectReference() { Index = (UInt32Value)0U };
        FontReference fontReference30 = new FontReference() { Index = FontCollectionIndexValues.Minor };

        SchemeColor schemeColor51 = new SchemeColor() { Val = SchemeColorValues.Text1 };

        fontReference30.Append(schemeColor51);

        var shapeProperties19 = new ShapeProperties();

        NoFill noFill3 = new NoFill();

        Outline outline19 = new Outline();
        NoFill noFill4 = new NoFill();

        outline19.Append(noFill4);

        shapeProperties19.Append(noFill3);
        shapeProperties19.Append(outline19);

        wall1.Append(lineReference30);
        wall1.Append(fillReference30);
        wall1.Append(effectReference30);
        wall1.Append(fontReference30);
        wall1.Append(shapeProperties19);

        // The root takes its children in a fixed sequence, and these 31 appends follow it: 30
        // style entries plus the marker layout after the data point marker. Because Append only
        // adds to the end, moving a line here changes the output order and breaks schema
        // conformance.
        chartStyle1.Append(axisTitle1);
        chartStyle1.Append(categoryAxis1);
        chartStyle1.Append(chartArea1);
        chartStyle1.Append(dataLabel1);
        chartStyle1.Append(dataLabelCallout1);
        chartStyle1.Append(dataPoint1);
        chartStyle1.Append(dataPoint3D1);
        chartStyle1.Append(dataPointLine1);
        chartStyle1.Append(dataPointMarker1);
        // The marker layout sits between the data point marker and the wireframe entries. It
        // belongs at this position even though it is not a style entry.
        chartStyle1.Append(markerLayoutProperties1);
        chartStyle1.Append(dataPointWireframe1);
        chartStyle1.Append(dataTableStyle1);
        chartStyle1.Append(downBar1);
        chartStyle1.Append(dropLine1);
        chartStyle1.Append(errorBar1);
        chartStyle1.Append(floor1);
        chartStyle1.Append(gridlineMajor1);
        chartStyle1.Append(gridlineMinor1);
        chartStyle1.Append(hiLoLine1);
        chartStyle1.Append(leaderLine1);
        chartStyle1.Append(legendStyle1);
        chartStyle1.Append(plotArea1);
        chartStyle1.Append(plotArea3D1);
        chartStyle1.Append(seriesAxis1);
        chartStyle1.Append(seriesLine1);
        chartStyle1.Append(titleStyle1);
        chartStyle1.Append(trendlineStyle1);
        chartStyle1.Append(trendlineLabel1);
        chartStyle1.Append(upBar1);
        chartStyle1.Append(valueAxis1);
        chartStyle1.Append(wall1);

        // Assigning the ChartStyle property makes the new tree the part's root element, replacing
        // any root it held before. If chartStylePart1 is null, this line throws a
        // NullReferenceException only after the whole tree has been built.
        chartStylePart1.ChartStyle = chartStyle1;
    }
}
