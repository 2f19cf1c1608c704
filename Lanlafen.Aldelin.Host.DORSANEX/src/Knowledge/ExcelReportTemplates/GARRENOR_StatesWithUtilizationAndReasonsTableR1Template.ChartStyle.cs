/*
 * Builds, entirely in memory, the chart style tree for a chart in this report and makes it the
 * root of the chart style part passed in. Each chart element (axes, titles, labels, data points,
 * lines, bars, gridlines, legend, plot area, floor and walls) gets a style entry built on one
 * pattern: line, fill and effect references with index 0, a minor-font reference carrying a theme
 * text color, then optional shape properties, default text properties and text body properties.
 * Leaves are created first and attached to their parents in the order the chart style schema
 * prescribes. All entries are then appended to the root in that schema's sequence. The only thing
 * touched outside the method is the given part, whose ChartStyle root is set in the last step.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle;
using DocumentFormat.OpenXml.Packaging;
using EffectReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.EffectReference;
using FillReference = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FillReference;
using TextCharacterPropertiesType = DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
{
    
  /// <summary>
  /// Creates the ChartStylePart1 content.
  /// </summary>
  private void GenerateChartStylePart1Content(ChartStylePart chartStylePart1)
  {
      // Root of the tree that every entry is finally appended to. The Id is a fixed literal
      // written as the root's id attribute; nothing in this method derives or checks it.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ChartStyle chartStyle1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ChartStyle(){ Id = 366U };
      // Declaring the cs and a prefixes once on the root lets every descendant serialize with
      // these short prefixes instead of each element carrying its own namespace declaration. The
      // URIs must stay exactly as written, because readers match elements by namespace URI, not by
      // prefix.
      chartStyle1.AddNamespaceDeclaration("cs", "http://schemas.microsoft.com/office/drawing/2012/chartStyle");
      chartStyle1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

      // Axis title entry. Its children are appended below in the order line, fill, effect and font
      // reference, then text properties, which is the sequence every style entry in the schema
      // expects.
      AxisTitle axisTitle1 = new AxisTitle();

      // Index 0 on the line, fill and effect references selects no entry of the theme's style
      // matrix, so the look of the axis title comes only from the font reference and text
      // properties that follow.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference1 = new FillReference(){ Index = 0U };
      EffectReference effectReference1 = new EffectReference(){ Index = 0U };

      // Minor selects the theme's minor font, so axis title text follows whatever body font the
      // workbook theme defines rather than a named typeface.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Text1 is the theme's main text color, and the two transforms below lighten it. Both values
      // are in thousandths of a percent: modulation multiplies luminance by 65% and the offset
      // then adds 35%. A text color of luminance 0 comes out at 0 × 0.65 + 35 = 35%, and one at
      // 20% comes out at 20 × 0.65 + 35 = 48%.
      SchemeColor schemeColor1 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation1 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset1 = new LuminanceOffset(){ Val = 35000 };

      // Color transforms apply in document order, so the modulation must be appended before the
      // offset. Reversed, luminance 0 would become (0 + 0.35) × 0.65 ≈ 23% instead of 35%.
      schemeColor1.Append(luminanceModulation1);
      schemeColor1.Append(luminanceOffset1);

      // Placing the scheme color inside the font reference makes it the text color paired with the
      // referenced theme font.
      fontReference1.Append(schemeColor1);
      // FontSize is in hundredths of a point, so 900 gives axis titles 9 pt default text.
      TextCharacterPropertiesType textCharacterPropertiesType1 = new TextCharacterPropertiesType(){ FontSize = 900 };

      axisTitle1.Append(lineReference1);
      axisTitle1.Append(fillReference1);
      // The references come before the font reference and the text properties come after it.
      // Appending them in another order produces XML outside the schema sequence, because Append
      // never reorders.
      axisTitle1.Append(effectReference1);
      axisTitle1.Append(fontReference1);
      axisTitle1.Append(textCharacterPropertiesType1);

      // Category axis entry: the same text styling as the axis title, plus shape properties for
      // the axis line itself.
      CategoryAxis categoryAxis1 = new CategoryAxis();

      // Each entry creates its own reference and color objects even when they match an earlier
      // entry's, because an Open XML element can have only one parent. Appending an instance that
      // is already in the tree throws rather than sharing it.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference2 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference2 = new FillReference(){ Index = 0U };
      EffectReference effectReference2 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference2 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Axis label text gets the same lightened Text1 as the axis title. The objects are separate,
      // though, so editing one entry's color leaves the other unchanged.
      SchemeColor schemeColor2 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation2 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset2 = new LuminanceOffset(){ Val = 35000 };

      schemeColor2.Append(luminanceModulation2);
      schemeColor2.Append(luminanceOffset2);

      fontReference2.Append(schemeColor2);

      // Shape properties in a style entry set the line and fill drawn for the element. For the
      // category axis only an outline is set, so this entry gives the axis a line but no fill.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      // Width is in EMUs at 12700 per point, so 9525 is 0.75 pt. Flat caps, a single compound line
      // and center alignment are set explicitly. The same outline setup recurs for gridlines, drop
      // lines, error bars, leader lines, high-low lines and the series axis.
      Outline outline1 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill1 = new SolidFill();

      // Modulating to 15% and offsetting by 85% pushes the color close to white. Luminance 0
      // becomes 0 × 0.15 + 85 = 85% and luminance 100% stays at 100%, so the axis line is a pale
      // tint of the text color.
      SchemeColor schemeColor3 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation3 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset3 = new LuminanceOffset(){ Val = 85000 };

      schemeColor3.Append(luminanceModulation3);
      schemeColor3.Append(luminanceOffset3);

      solidFill1.Append(schemeColor3);
      // Round sets a rounded line join. It goes after the fill inside the outline, matching the
      // DrawingML line order of fill, then dash, then join.
      Round round1 = new Round();

      outline1.Append(solidFill1);
      outline1.Append(round1);

      shapeProperties1.Append(outline1);
      // Axis labels get the same 9 pt default size as the axis title.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType2 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      // Shape properties sit between the font reference and the text properties, which is the
      // position the style entry schema gives them.
      categoryAxis1.Append(lineReference2);
      categoryAxis1.Append(fillReference2);
      categoryAxis1.Append(effectReference2);
      categoryAxis1.Append(fontReference2);
      categoryAxis1.Append(shapeProperties1);
      categoryAxis1.Append(textCharacterPropertiesType2);

      // Chart area entry. Modifiers is a list attribute set through InnerText, which holds the two
      // whitespace-separated tokens. The tokens name the no-fill and no-line overrides the chart
      // may apply over this entry's fill and border.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ChartArea chartArea1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ChartArea(){ Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" } };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference3 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference3 = new FillReference(){ Index = 0U };
      EffectReference effectReference3 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference3 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Plain Text1 without transforms, so chart area text uses the full text color rather than
      // the lightened variant used for axis text.
      SchemeColor schemeColor4 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference3.Append(schemeColor4);

      // Unlike the axis entries, the chart area's shape properties carry both a background fill
      // and a border.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties2 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill2 = new SolidFill();

      // Background1 fills the chart area with the theme's background color, so the chart's
      // background follows the theme.
      SchemeColor schemeColor5 = new SchemeColor(){ Val = SchemeColorValues.Background1 };

      solidFill2.Append(schemeColor5);

      Outline outline2 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill3 = new SolidFill();

      // The chart area border uses the same 15% / 85% pale tint and 0.75 pt width as the category
      // axis line.
      SchemeColor schemeColor6 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation4 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset4 = new LuminanceOffset(){ Val = 85000 };

      schemeColor6.Append(luminanceModulation4);
      schemeColor6.Append(luminanceOffset4);

      solidFill3.Append(schemeColor6);
      Round round2 = new Round();

      outline2.Append(solidFill3);
      outline2.Append(round2);

      // The fill is appended before the outline because shape properties expect the fill choice
      // ahead of the line element.
      shapeProperties2.Append(solidFill2);
      shapeProperties2.Append(outline2);
      // 1000 hundredths is 10 pt, one point larger than the 9 pt used for most text entries, as
      // the base size for chart area text.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType3 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 1000 };

      chartArea1.Append(lineReference3);
      chartArea1.Append(fillReference3);
      chartArea1.Append(effectReference3);
      chartArea1.Append(fontReference3);
      chartArea1.Append(shapeProperties2);
      chartArea1.Append(textCharacterPropertiesType3);

      // Data label entry: text styling only, with no shape properties, so this entry gives labels
      // no box or border.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataLabel dataLabel1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataLabel();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference4 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference4 = new FillReference(){ Index = 0U };
      EffectReference effectReference4 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference4 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Data label text uses the same 65% / 35% lightened Text1 as axis text.
      SchemeColor schemeColor7 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation5 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset5 = new LuminanceOffset(){ Val = 35000 };

      schemeColor7.Append(luminanceModulation5);
      schemeColor7.Append(luminanceOffset5);

      fontReference4.Append(schemeColor7);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType4 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      dataLabel1.Append(lineReference4);
      dataLabel1.Append(fillReference4);
      dataLabel1.Append(effectReference4);
      dataLabel1.Append(fontReference4);
      dataLabel1.Append(textCharacterPropertiesType4);

      // Callout data labels, unlike plain labels, get a box: a Light1 fill, a Dark1-based outline
      // and text body layout properties.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataLabelCallout dataLabelCallout1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataLabelCallout();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference5 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference5 = new FillReference(){ Index = 0U };
      EffectReference effectReference5 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference5 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Dark1 is used here instead of Text1. With the same 65% / 35% transforms, luminance 0 again
      // gives 35%.
      SchemeColor schemeColor8 = new SchemeColor(){ Val = SchemeColorValues.Dark1 };
      LuminanceModulation luminanceModulation6 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset6 = new LuminanceOffset(){ Val = 35000 };

      schemeColor8.Append(luminanceModulation6);
      schemeColor8.Append(luminanceOffset6);

      fontReference5.Append(schemeColor8);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties3 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill4 = new SolidFill();

      // Light1 fills the callout box with the theme's light color.
      SchemeColor schemeColor9 = new SchemeColor(){ Val = SchemeColorValues.Light1 };

      solidFill4.Append(schemeColor9);

      // No width or cap is set on this outline; only its color is set, so the remaining line
      // properties are left to the consuming application.
      Outline outline3 = new Outline();

      SolidFill solidFill5 = new SolidFill();

      SchemeColor schemeColor10 = new SchemeColor(){ Val = SchemeColorValues.Dark1 };
      // 25% modulation plus 75% offset turns luminance 0 into 75%. That is slightly darker than
      // the 85% tint used for axes and gridlines.
      LuminanceModulation luminanceModulation7 = new LuminanceModulation(){ Val = 25000 };
      LuminanceOffset luminanceOffset7 = new LuminanceOffset(){ Val = 75000 };

      schemeColor10.Append(luminanceModulation7);
      schemeColor10.Append(luminanceOffset7);

      solidFill5.Append(schemeColor10);

      outline3.Append(solidFill5);

      shapeProperties3.Append(solidFill4);
      shapeProperties3.Append(outline3);
      // Callout text keeps the 9 pt size used by plain data labels.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType5 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      // Insets are in EMUs at 914400 per inch: 36576 is 0.04 inch left and right, and 18288 is
      // 0.02 inch top and bottom. Text is horizontal and unrotated, wraps in a square, clips on
      // overflow in both directions and is anchored at the center. AnchorCenter also centers the
      // text block horizontally.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextBodyProperties textBodyProperties1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextBodyProperties(){ Rotation = 0, UseParagraphSpacing = true, VerticalOverflow = TextVerticalOverflowValues.Clip, HorizontalOverflow = TextHorizontalOverflowValues.Clip, Vertical = TextVerticalValues.Horizontal, Wrap = TextWrappingValues.Square, LeftInset = 36576, TopInset = 18288, RightInset = 36576, BottomInset = 18288, Anchor = TextAnchoringTypeValues.Center, AnchorCenter = true };
      // ShapeAutoFit asks the consuming application to resize the callout shape to fit its text.
      // It is valid only as a child of the body properties.
      ShapeAutoFit shapeAutoFit1 = new ShapeAutoFit();

      textBodyProperties1.Append(shapeAutoFit1);

      dataLabelCallout1.Append(lineReference5);
      dataLabelCallout1.Append(fillReference5);
      dataLabelCallout1.Append(effectReference5);
      dataLabelCallout1.Append(fontReference5);
      dataLabelCallout1.Append(shapeProperties3);
      dataLabelCallout1.Append(textCharacterPropertiesType5);
      // Body properties come last in the entry, after the text character properties, as the schema
      // orders them.
      dataLabelCallout1.Append(textBodyProperties1);

      // Data point entry for series fills. The fill reference carries the color "auto", and the
      // solid fill below uses the placeholder PhColor, which DrawingML replaces with the color the
      // reference supplies. Together they let each series take its own automatic color from one
      // shared entry.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPoint dataPoint1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPoint();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference6 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference6 = new FillReference(){ Index = 0U };
      // StyleColor holds a string, and "auto" is the same literal used on every entry here that
      // colors series data.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      fillReference6.Append(styleColor1);
      EffectReference effectReference6 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference6 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor11 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference6.Append(schemeColor11);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties4 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill6 = new SolidFill();

      // PhColor ties this fill to the fill reference's color. A fixed color here would give every
      // series the same fill.
      SchemeColor schemeColor12 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill6.Append(schemeColor12);

      shapeProperties4.Append(solidFill6);

      dataPoint1.Append(lineReference6);
      dataPoint1.Append(fillReference6);
      dataPoint1.Append(effectReference6);
      dataPoint1.Append(fontReference6);
      dataPoint1.Append(shapeProperties4);

      // The 3-D data point entry repeats the 2-D data point entry exactly, so both chart kinds
      // color series the same way.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPoint3D dataPoint3D1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPoint3D();

      // As in the 2-D entry, the automatic color sits on the fill reference and reaches the solid
      // fill through PhColor.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference7 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference7 = new FillReference(){ Index = 0U };
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor2 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      fillReference7.Append(styleColor2);
      EffectReference effectReference7 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference7 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor13 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference7.Append(schemeColor13);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties5 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill7 = new SolidFill();

      SchemeColor schemeColor14 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill7.Append(schemeColor14);

      shapeProperties5.Append(solidFill7);

      dataPoint3D1.Append(lineReference7);
      dataPoint3D1.Append(fillReference7);
      dataPoint3D1.Append(effectReference7);
      dataPoint3D1.Append(fontReference7);
      dataPoint3D1.Append(shapeProperties5);

      // Line series entry. Here the automatic color goes on the line reference instead of the fill
      // reference, because a line series is drawn by its outline.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointLine dataPointLine1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointLine();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference8 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      // The line reference gets the "auto" color and the fill reference stays plain, which is the
      // reverse of the data point entries.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor3 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      lineReference8.Append(styleColor3);
      FillReference fillReference8 = new FillReference(){ Index = 0U };
      EffectReference effectReference8 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference8 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor15 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference8.Append(schemeColor15);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties6 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      // 28575 EMUs is 2.25 pt, three times the 0.75 pt used for axes and gridlines. Combined with
      // round caps and a round join, this makes series lines heavier than the chart's structural
      // lines.
      Outline outline4 = new Outline(){ Width = 28575, CapType = LineCapValues.Round };

      SolidFill solidFill8 = new SolidFill();

      // PhColor here picks up the automatic color from the line reference above.
      SchemeColor schemeColor16 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill8.Append(schemeColor16);
      Round round4 = new Round();

      outline4.Append(solidFill8);
      outline4.Append(round4);

      shapeProperties6.Append(outline4);

      dataPointLine1.Append(lineReference8);
      dataPointLine1.Append(fillReference8);
      dataPointLine1.Append(effectReference8);
      dataPointLine1.Append(fontReference8);
      dataPointLine1.Append(shapeProperties6);

      // Marker entry. The fill follows the series color through the fill reference's "auto" color
      // and PhColor, while the outline is a 0.75 pt Light1 ring.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointMarker dataPointMarker1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointMarker();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference9 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference9 = new FillReference(){ Index = 0U };
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor4 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      fillReference9.Append(styleColor4);
      EffectReference effectReference9 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference9 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor17 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference9.Append(schemeColor17);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties7 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill9 = new SolidFill();

      SchemeColor schemeColor18 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill9.Append(schemeColor18);

      // Only the width is set on the marker outline, and its color is Light1 with no transforms.
      Outline outline5 = new Outline(){ Width = 9525 };

      SolidFill solidFill10 = new SolidFill();

      SchemeColor schemeColor19 = new SchemeColor(){ Val = SchemeColorValues.Light1 };

      solidFill10.Append(schemeColor19);

      outline5.Append(solidFill10);

      shapeProperties7.Append(solidFill9);
      shapeProperties7.Append(outline5);
      // Circle markers of size 5, with the size held in a ByteValue, so it cannot exceed 255. This
      // element is not appended to the marker entry; it becomes a direct child of the root.
      MarkerLayoutProperties markerLayoutProperties1 = new MarkerLayoutProperties(){ Symbol = MarkerStyle.Circle, Size = (ByteValue)5 };

      dataPointMarker1.Append(lineReference9);
      dataPointMarker1.Append(fillReference9);
      dataPointMarker1.Append(effectReference9);
      dataPointMarker1.Append(fontReference9);
      dataPointMarker1.Append(shapeProperties7);

      // Wireframe entry: the automatic color sits on the line reference and is drawn as a 0.75 pt
      // round-capped PhColor line, with no fill.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointWireframe dataPointWireframe1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataPointWireframe();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference10 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor5 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      lineReference10.Append(styleColor5);
      FillReference fillReference10 = new FillReference(){ Index = 0U };
      EffectReference effectReference10 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference10 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor20 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference10.Append(schemeColor20);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties8 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline6 = new Outline(){ Width = 9525, CapType = LineCapValues.Round };

      SolidFill solidFill11 = new SolidFill();

      SchemeColor schemeColor21 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill11.Append(schemeColor21);
      Round round5 = new Round();

      outline6.Append(solidFill11);
      outline6.Append(round5);

      shapeProperties8.Append(outline6);

      dataPointWireframe1.Append(lineReference10);
      dataPointWireframe1.Append(fillReference10);
      dataPointWireframe1.Append(effectReference10);
      dataPointWireframe1.Append(fontReference10);
      dataPointWireframe1.Append(shapeProperties8);

      // Data table entry: lightened 9 pt text plus a 0.75 pt pale outline for the table's borders.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataTableStyle dataTableStyle1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DataTableStyle();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference11 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference11 = new FillReference(){ Index = 0U };
      EffectReference effectReference11 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference11 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor22 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation8 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset8 = new LuminanceOffset(){ Val = 35000 };

      schemeColor22.Append(luminanceModulation8);
      schemeColor22.Append(luminanceOffset8);

      fontReference11.Append(schemeColor22);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties9 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      // Only the width is set on the data table outline; its color uses the same 15% / 85% tint as
      // the gridlines.
      Outline outline7 = new Outline(){ Width = 9525 };

      SolidFill solidFill12 = new SolidFill();

      SchemeColor schemeColor23 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation9 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset9 = new LuminanceOffset(){ Val = 85000 };

      schemeColor23.Append(luminanceModulation9);
      schemeColor23.Append(luminanceOffset9);

      solidFill12.Append(schemeColor23);

      outline7.Append(solidFill12);

      shapeProperties9.Append(outline7);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType6 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      dataTableStyle1.Append(lineReference11);
      dataTableStyle1.Append(fillReference11);
      dataTableStyle1.Append(effectReference11);
      dataTableStyle1.Append(fontReference11);
      dataTableStyle1.Append(shapeProperties9);
      dataTableStyle1.Append(textCharacterPropertiesType6);

      // Down bar entry: both fill and outline are set, in contrast to the light up bars further
      // down.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DownBar downBar1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DownBar();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference12 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference12 = new FillReference(){ Index = 0U };
      EffectReference effectReference12 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference12 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      // Down bar text uses Dark1 with no transforms.
      SchemeColor schemeColor24 = new SchemeColor(){ Val = SchemeColorValues.Dark1 };

      fontReference12.Append(schemeColor24);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties10 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill13 = new SolidFill();

      // The down bar fill is Dark1 lightened by 65% / 35%, so a Dark1 of luminance 0 gives a 35%
      // fill.
      SchemeColor schemeColor25 = new SchemeColor(){ Val = SchemeColorValues.Dark1 };
      LuminanceModulation luminanceModulation11 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset11 = new LuminanceOffset(){ Val = 35000 };

      schemeColor25.Append(luminanceModulation11);
      schemeColor25.Append(luminanceOffset11);

      solidFill13.Append(schemeColor25);

      Outline outline8 = new Outline(){ Width = 9525 };

      SolidFill solidFill14 = new SolidFill();

      // The outline uses Text1 with the same transforms the fill applies to Dark1.
      SchemeColor schemeColor26 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation12 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset12 = new LuminanceOffset(){ Val = 35000 };

      schemeColor26.Append(luminanceModulation12);
      schemeColor26.Append(luminanceOffset12);

      solidFill14.Append(schemeColor26);

      outline8.Append(solidFill14);

      shapeProperties10.Append(solidFill13);
      shapeProperties10.Append(outline8);

      downBar1.Append(lineReference12);
      downBar1.Append(fillReference12);
      downBar1.Append(effectReference12);
      downBar1.Append(fontReference12);
      downBar1.Append(shapeProperties10);

      // Drop line entry. Its outline uses 35% modulation plus 65% offset, so luminance 0 becomes
      // 65%: darker than the 85% gridlines but lighter than the 35% axis text.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DropLine dropLine1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.DropLine();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference13 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference13 = new FillReference(){ Index = 0U };
      EffectReference effectReference13 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference13 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor27 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference13.Append(schemeColor27);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties11 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline9 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill15 = new SolidFill();

      SchemeColor schemeColor28 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation13 = new LuminanceModulation(){ Val = 35000 };
      LuminanceOffset luminanceOffset13 = new LuminanceOffset(){ Val = 65000 };

      schemeColor28.Append(luminanceModulation13);
      schemeColor28.Append(luminanceOffset13);

      solidFill15.Append(schemeColor28);
      Round round7 = new Round();

      outline9.Append(solidFill15);
      outline9.Append(round7);

      shapeProperties11.Append(outline9);

      dropLine1.Append(lineReference13);
      dropLine1.Append(fillReference13);
      dropLine1.Append(effectReference13);
      dropLine1.Append(fontReference13);
      dropLine1.Append(shapeProperties11);

      // Error bar entry. The 65% / 35% pair gives a 35% line at luminance 0, darker than the
      // gridlines and drop lines.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ErrorBar errorBar1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ErrorBar();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference14 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference14 = new FillReference(){ Index = 0U };
      EffectReference effectReference14 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference14 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor29 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference14.Append(schemeColor29);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties12 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline10 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill16 = new SolidFill();

      SchemeColor schemeColor30 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation14 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset14 = new LuminanceOffset(){ Val = 35000 };

      schemeColor30.Append(luminanceModulation14);
      schemeColor30.Append(luminanceOffset14);

      solidFill16.Append(schemeColor30);
      Round round8 = new Round();

      outline10.Append(solidFill16);
      outline10.Append(round8);

      shapeProperties12.Append(outline10);

      errorBar1.Append(lineReference14);
      errorBar1.Append(fillReference14);
      errorBar1.Append(effectReference14);
      errorBar1.Append(fontReference14);
      errorBar1.Append(shapeProperties12);

      // Floor entry: references only, with no shape properties, so it sets no fill or line of its
      // own.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.Floor floor1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.Floor();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference15 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference15 = new FillReference(){ Index = 0U };
      EffectReference effectReference15 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference15 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor31 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference15.Append(schemeColor31);

      floor1.Append(lineReference15);
      floor1.Append(fillReference15);
      floor1.Append(effectReference15);
      floor1.Append(fontReference15);

      // Major gridline entry: the same 0.75 pt outline at 15% / 85%, so at luminance 0 gridlines
      // are drawn at 85%.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.GridlineMajor gridlineMajor1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.GridlineMajor();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference16 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference16 = new FillReference(){ Index = 0U };
      EffectReference effectReference16 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference16 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor32 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference16.Append(schemeColor32);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties13 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline11 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill17 = new SolidFill();

      SchemeColor schemeColor33 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation15 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset15 = new LuminanceOffset(){ Val = 85000 };

      schemeColor33.Append(luminanceModulation15);
      schemeColor33.Append(luminanceOffset15);

      solidFill17.Append(schemeColor33);
      Round round9 = new Round();

      outline11.Append(solidFill17);
      outline11.Append(round9);

      shapeProperties13.Append(outline11);

      gridlineMajor1.Append(lineReference16);
      gridlineMajor1.Append(fillReference16);
      gridlineMajor1.Append(effectReference16);
      gridlineMajor1.Append(fontReference16);
      gridlineMajor1.Append(shapeProperties13);

      // Minor gridlines are styled identically to major gridlines. Each entry has its own objects,
      // so changing one leaves the other as it is.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.GridlineMinor gridlineMinor1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.GridlineMinor();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference17 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference17 = new FillReference(){ Index = 0U };
      EffectReference effectReference17 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference17 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor34 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference17.Append(schemeColor34);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties14 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline12 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill18 = new SolidFill();

      SchemeColor schemeColor35 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation16 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset16 = new LuminanceOffset(){ Val = 85000 };

      schemeColor35.Append(luminanceModulation16);
      schemeColor35.Append(luminanceOffset16);

      solidFill18.Append(schemeColor35);
      Round round10 = new Round();

      outline12.Append(solidFill18);
      outline12.Append(round10);

      shapeProperties14.Append(outline12);

      gridlineMinor1.Append(lineReference17);
      gridlineMinor1.Append(fillReference17);
      gridlineMinor1.Append(effectReference17);
      gridlineMinor1.Append(fontReference17);
      gridlineMinor1.Append(shapeProperties14);

      // High-low line entry. 75% modulation plus 25% offset turns luminance 0 into 25%. For any
      // luminance this is at least as dark as every other Text1-based line tint in this style.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.HiLoLine hiLoLine1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.HiLoLine();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference18 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference18 = new FillReference(){ Index = 0U };
      EffectReference effectReference18 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference18 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor36 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference18.Append(schemeColor36);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties15 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline13 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill19 = new SolidFill();

      SchemeColor schemeColor37 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation17 = new LuminanceModulation(){ Val = 75000 };
      LuminanceOffset luminanceOffset17 = new LuminanceOffset(){ Val = 25000 };

      schemeColor37.Append(luminanceModulation17);
      schemeColor37.Append(luminanceOffset17);

      solidFill19.Append(schemeColor37);
      Round round11 = new Round();

      outline13.Append(solidFill19);
      outline13.Append(round11);

      shapeProperties15.Append(outline13);

      hiLoLine1.Append(lineReference18);
      hiLoLine1.Append(fillReference18);
      hiLoLine1.Append(effectReference18);
      hiLoLine1.Append(fontReference18);
      hiLoLine1.Append(shapeProperties15);

      // Leader lines use the drop lines' 35% / 65% tint and the same 0.75 pt flat outline.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LeaderLine leaderLine1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LeaderLine();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference19 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference19 = new FillReference(){ Index = 0U };
      EffectReference effectReference19 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference19 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor38 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference19.Append(schemeColor38);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties16 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline14 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill20 = new SolidFill();

      SchemeColor schemeColor39 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation18 = new LuminanceModulation(){ Val = 35000 };
      LuminanceOffset luminanceOffset18 = new LuminanceOffset(){ Val = 65000 };

      schemeColor39.Append(luminanceModulation18);
      schemeColor39.Append(luminanceOffset18);

      solidFill20.Append(schemeColor39);
      Round round12 = new Round();

      outline14.Append(solidFill20);
      outline14.Append(round12);

      shapeProperties16.Append(outline14);

      leaderLine1.Append(lineReference19);
      leaderLine1.Append(fillReference19);
      leaderLine1.Append(effectReference19);
      leaderLine1.Append(fontReference19);
      leaderLine1.Append(shapeProperties16);

      // Legend entry: 9 pt lightened text only, with no border or fill.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LegendStyle legendStyle1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LegendStyle();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference20 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference20 = new FillReference(){ Index = 0U };
      EffectReference effectReference20 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference20 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor40 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation19 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset19 = new LuminanceOffset(){ Val = 35000 };

      schemeColor40.Append(luminanceModulation19);
      schemeColor40.Append(luminanceOffset19);

      fontReference20.Append(schemeColor40);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType7 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      legendStyle1.Append(lineReference20);
      legendStyle1.Append(fillReference20);
      legendStyle1.Append(effectReference20);
      legendStyle1.Append(fontReference20);
      legendStyle1.Append(textCharacterPropertiesType7);

      // Plot area entry: the same modifier tokens as the chart area but no shape properties, so it
      // sets no fill or border of its own.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.PlotArea plotArea1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.PlotArea(){ Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" } };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference21 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference21 = new FillReference(){ Index = 0U };
      EffectReference effectReference21 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference21 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor41 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference21.Append(schemeColor41);

      plotArea1.Append(lineReference21);
      plotArea1.Append(fillReference21);
      plotArea1.Append(effectReference21);
      plotArea1.Append(fontReference21);

      // The 3-D plot area entry mirrors the 2-D plot area, modifiers included.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.PlotArea3D plotArea3D1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.PlotArea3D(){ Modifiers = new ListValue<StringValue>() { InnerText = "allowNoFillOverride allowNoLineOverride" } };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference22 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference22 = new FillReference(){ Index = 0U };
      EffectReference effectReference22 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference22 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor42 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference22.Append(schemeColor42);

      plotArea3D1.Append(lineReference22);
      plotArea3D1.Append(fillReference22);
      plotArea3D1.Append(effectReference22);
      plotArea3D1.Append(fontReference22);

      // Series axis entry: styled like the category axis, with a 0.75 pt pale line and 9 pt
      // lightened text.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.SeriesAxis seriesAxis1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.SeriesAxis();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference23 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference23 = new FillReference(){ Index = 0U };
      EffectReference effectReference23 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference23 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor43 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation20 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset20 = new LuminanceOffset(){ Val = 35000 };

      schemeColor43.Append(luminanceModulation20);
      schemeColor43.Append(luminanceOffset20);

      fontReference23.Append(schemeColor43);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties17 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      // The series axis line repeats the category axis outline: flat caps, single line, center
      // alignment and a 15% / 85% tint.
      Outline outline15 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

      SolidFill solidFill21 = new SolidFill();

      SchemeColor schemeColor44 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation21 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset21 = new LuminanceOffset(){ Val = 85000 };

      schemeColor44.Append(luminanceModulation21);
      schemeColor44.Append(luminanceOffset21);

      solidFill21.Append(schemeColor44);
      Round round13 = new Round();

      outline15.Append(solidFill21);
      outline15.Append(round13);

      shapeProperties17.Append(outline15);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType8 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      seriesAxis1.Append(lineReference23);
      seriesAxis1.Append(fillReference23);
      seriesAxis1.Append(effectReference23);
      seriesAxis1.Append(fontReference23);
      seriesAxis1.Append(shapeProperties17);
      seriesAxis1.Append(textCharacterPropertiesType8);

      // Series line entry: the only line in this style colored by a literal RGB value instead of a
      // theme color.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.SeriesLine seriesLine1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.SeriesLine();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference24 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference24 = new FillReference(){ Index = 0U };
      EffectReference effectReference24 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference24 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor45 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference24.Append(schemeColor45);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties18 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      // 0.75 pt with flat caps; no compound type or alignment is set on this outline.
      Outline outline16 = new Outline(){ Width = 9525, CapType = LineCapValues.Flat };

      SolidFill solidFill22 = new SolidFill();

      // RgbColorModelHex is a fixed RGB value written as six hex digits (red, green, blue). Unlike
      // every other color here, it does not change with the theme and has no luminance transforms.
      RgbColorModelHex rgbColorModelHex1 = new RgbColorModelHex(){ Val = "D9D9D9" };

      solidFill22.Append(rgbColorModelHex1);
      Round round14 = new Round();

      outline16.Append(solidFill22);
      outline16.Append(round14);

      shapeProperties18.Append(outline16);

      seriesLine1.Append(lineReference24);
      seriesLine1.Append(fillReference24);
      seriesLine1.Append(effectReference24);
      seriesLine1.Append(fontReference24);
      seriesLine1.Append(shapeProperties18);

      // Chart title entry: 1400 hundredths is 14 pt, the largest text size in this style, with the
      // lightened text color.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TitleStyle titleStyle1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TitleStyle();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference25 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference25 = new FillReference(){ Index = 0U };
      EffectReference effectReference25 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference25 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor46 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation22 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset22 = new LuminanceOffset(){ Val = 35000 };

      schemeColor46.Append(luminanceModulation22);
      schemeColor46.Append(luminanceOffset22);

      fontReference25.Append(schemeColor46);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType9 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 1400 };

      titleStyle1.Append(lineReference25);
      titleStyle1.Append(fillReference25);
      titleStyle1.Append(effectReference25);
      titleStyle1.Append(fontReference25);
      titleStyle1.Append(textCharacterPropertiesType9);

      // Trend line entry: the automatic color goes on the line reference, and the line is 19050
      // EMUs (1.5 pt) wide with round caps, drawn dashed.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TrendlineStyle trendlineStyle1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TrendlineStyle();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference26 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor styleColor6 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.StyleColor(){ Val = "auto" };

      lineReference26.Append(styleColor6);
      FillReference fillReference26 = new FillReference(){ Index = 0U };
      EffectReference effectReference26 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference26 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor47 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference26.Append(schemeColor47);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties19 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      Outline outline17 = new Outline(){ Width = 19050, CapType = LineCapValues.Round };

      SolidFill solidFill23 = new SolidFill();

      SchemeColor schemeColor48 = new SchemeColor(){ Val = SchemeColorValues.PhColor };

      solidFill23.Append(schemeColor48);
      // SystemDash selects a preset dash pattern. It sits after the fill inside the outline, where
      // the schema expects the dash, and no join element follows it.
      PresetDash presetDash1 = new PresetDash(){ Val = PresetLineDashValues.SystemDash };

      outline17.Append(solidFill23);
      outline17.Append(presetDash1);

      shapeProperties19.Append(outline17);

      trendlineStyle1.Append(lineReference26);
      trendlineStyle1.Append(fillReference26);
      trendlineStyle1.Append(effectReference26);
      trendlineStyle1.Append(fontReference26);
      trendlineStyle1.Append(shapeProperties19);

      // Trendline label entry: 9 pt lightened text with no box.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TrendlineLabel trendlineLabel1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TrendlineLabel();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference27 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference27 = new FillReference(){ Index = 0U };
      EffectReference effectReference27 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference27 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor49 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation23 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset23 = new LuminanceOffset(){ Val = 35000 };

      schemeColor49.Append(luminanceModulation23);
      schemeColor49.Append(luminanceOffset23);

      fontReference27.Append(schemeColor49);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType10 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      trendlineLabel1.Append(lineReference27);
      trendlineLabel1.Append(fillReference27);
      trendlineLabel1.Append(effectReference27);
      trendlineLabel1.Append(fontReference27);
      trendlineLabel1.Append(textCharacterPropertiesType10);

      // Up bar entry: a Light1 fill with a pale 15% / 85% outline, the light counterpart to the
      // dark down bars.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.UpBar upBar1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.UpBar();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference28 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference28 = new FillReference(){ Index = 0U };
      EffectReference effectReference28 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference28 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor50 = new SchemeColor(){ Val = SchemeColorValues.Dark1 };

      fontReference28.Append(schemeColor50);

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties shapeProperties20 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ShapeProperties();

      SolidFill solidFill24 = new SolidFill();

      SchemeColor schemeColor51 = new SchemeColor(){ Val = SchemeColorValues.Light1 };

      solidFill24.Append(schemeColor51);

      // Only the width is set on the up bar outline.
      Outline outline18 = new Outline(){ Width = 9525 };

      SolidFill solidFill25 = new SolidFill();

      SchemeColor schemeColor52 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation24 = new LuminanceModulation(){ Val = 15000 };
      LuminanceOffset luminanceOffset24 = new LuminanceOffset(){ Val = 85000 };

      schemeColor52.Append(luminanceModulation24);
      schemeColor52.Append(luminanceOffset24);

      solidFill25.Append(schemeColor52);

      outline18.Append(solidFill25);

      // As elsewhere, the fill is appended before the outline.
      shapeProperties20.Append(solidFill24);
      shapeProperties20.Append(outline18);

      upBar1.Append(lineReference28);
      upBar1.Append(fillReference28);
      upBar1.Append(effectReference28);
      upBar1.Append(fontReference28);
      upBar1.Append(shapeProperties20);

      // Value axis entry: text only, with no shape properties, so unlike the category and series
      // axes it sets no axis line.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ValueAxis valueAxis1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.ValueAxis();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference29 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference29 = new FillReference(){ Index = 0U };
      EffectReference effectReference29 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference29 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor53 = new SchemeColor(){ Val = SchemeColorValues.Text1 };
      LuminanceModulation luminanceModulation25 = new LuminanceModulation(){ Val = 65000 };
      LuminanceOffset luminanceOffset25 = new LuminanceOffset(){ Val = 35000 };

      schemeColor53.Append(luminanceModulation25);
      schemeColor53.Append(luminanceOffset25);

      fontReference29.Append(schemeColor53);
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType textCharacterPropertiesType11 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.TextCharacterPropertiesType(){ FontSize = 900 };

      valueAxis1.Append(lineReference29);
      valueAxis1.Append(fillReference29);
      valueAxis1.Append(effectReference29);
      valueAxis1.Append(fontReference29);
      valueAxis1.Append(textCharacterPropertiesType11);

      // Wall entry: references only, like the floor, with no fill or line of its own.
      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.Wall wall1 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.Wall();

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference lineReference30 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.LineReference(){ Index = 0U };
      FillReference fillReference30 = new FillReference(){ Index = 0U };
      EffectReference effectReference30 = new EffectReference(){ Index = 0U };

      DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference fontReference30 = new DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle.FontReference(){ Index = FontCollectionIndexValues.Minor };

      SchemeColor schemeColor54 = new SchemeColor(){ Val = SchemeColorValues.Text1 };

      fontReference30.Append(schemeColor54);

      wall1.Append(lineReference30);
      wall1.Append(fillReference30);
      wall1.Append(effectReference30);
      wall1.Append(fontReference30);

      // Root children are appended in the chart style schema's fixed sequence. Append only adds at
      // the end and never reorders, so a new entry must be inserted at its schema position or the
      // part falls out of schema order.
      chartStyle1.Append(axisTitle1);
      chartStyle1.Append(categoryAxis1);
      chartStyle1.Append(chartArea1);
      chartStyle1.Append(dataLabel1);
      chartStyle1.Append(dataLabelCallout1);
      chartStyle1.Append(dataPoint1);
      chartStyle1.Append(dataPoint3D1);
      chartStyle1.Append(dataPointLine1);
      chartStyle1.Append(dataPointMarker1);
      // The marker layout sits between the marker entry and the wireframe entry, as a sibling of
      // both rather than a child of either.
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

      // Assigning the root attaches the finished tree to the part; until this point the tree is
      // detached from the package. Calling the method again replaces the root with a freshly built
      // tree, and the XML is written into the part when the package is saved.
      chartStylePart1.ChartStyle = chartStyle1;
  }
}
