/*
 * Builds a chart color style: a chartStyle ColorStyle element using the cycle method with id 10,
 * holding the six theme accent colors followed by nine luminance variations. The method first
 * creates every color and variation, then appends them all to the root in the order the schema
 * requires, and finally sets the finished tree as the part's root. It reads nothing from the part
 * and uses no class state, so every call produces the same result.
 */
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2013.Drawing.ChartStyle;
using DocumentFormat.OpenXml;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
    {
        // Generates content of chartColorStylePart1.
        private void GenerateChartColorStylePart1Content(DocumentFormat.OpenXml.Packaging.ChartColorStylePart chartColorStylePart1)
        {
            // Under the cycle method, Excel gives chart series the six accent colors in turn and
            // moves to the next variation after each full pass, so series 7 gets Accent1 at 60%
            // luminance.
            ColorStyle colorStyle1 = new ColorStyle() { Method = "cycle", Id = (UInt32Value)10U };
            // The cs prefix is the chart style namespace of the ColorStyle element itself, and the
            // a prefix is the DrawingML namespace of the scheme colors and luminance children.
            colorStyle1.AddNamespaceDeclaration("cs", "http://schemas.microsoft.com/office/drawing/2012/chartStyle");
            colorStyle1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            SchemeColor schemeColor1 = new SchemeColor() { Val = SchemeColorValues.Accent1 };
            SchemeColor schemeColor2 = new SchemeColor() { Val = SchemeColorValues.Accent2 };
            SchemeColor schemeColor3 = new SchemeColor() { Val = SchemeColorValues.Accent3 };
            SchemeColor schemeColor4 = new SchemeColor() { Val = SchemeColorValues.Accent4 };
            SchemeColor schemeColor5 = new SchemeColor() { Val = SchemeColorValues.Accent5 };
            SchemeColor schemeColor6 = new SchemeColor() { Val = SchemeColorValues.Accent6 };

            // This variation has no children, so the first pass of six series uses the accent
            // colors unchanged.
            ColorStyleVariation colorStyleVariation1 = new ColorStyleVariation();

            ColorStyleVariation colorStyleVariation2 = new ColorStyleVariation();
            // DrawingML percentages are in thousandths of a percent, so 60000 means 60%.
            LuminanceModulation luminanceModulation1 = new LuminanceModulation() { Val = 60000 };

            colorStyleVariation2.Append(luminanceModulation1);

            ColorStyleVariation colorStyleVariation3 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation2 = new LuminanceModulation() { Val = 80000 };
            // Luminance is multiplied first and the offset is then added, so a color at 50%
            // luminance becomes 50 × 0.8 + 20 = 60%.
            LuminanceOffset luminanceOffset1 = new LuminanceOffset() { Val = 20000 };

            colorStyleVariation3.Append(luminanceModulation2);
            colorStyleVariation3.Append(luminanceOffset1);

            ColorStyleVariation colorStyleVariation4 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation3 = new LuminanceModulation() { Val = 80000 };

            colorStyleVariation4.Append(luminanceModulation3);

            ColorStyleVariation colorStyleVariation5 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation4 = new LuminanceModulation() { Val = 60000 };
            LuminanceOffset luminanceOffset2 = new LuminanceOffset() { Val = 40000 };

            colorStyleVariation5.Append(luminanceModulation4);
            colorStyleVariation5.Append(luminanceOffset2);

            ColorStyleVariation colorStyleVariation6 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation5 = new LuminanceModulation() { Val = 50000 };

            colorStyleVariation6.Append(luminanceModulation5);

            ColorStyleVariation colorStyleVariation7 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation6 = new LuminanceModulation() { Val = 70000 };
            LuminanceOffset luminanceOffset3 = new LuminanceOffset() { Val = 30000 };

            colorStyleVariation7.Append(luminanceModulation6);
            colorStyleVariation7.Append(luminanceOffset3);

            ColorStyleVariation colorStyleVariation8 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation7 = new LuminanceModulation() { Val = 70000 };

            colorStyleVariation8.Append(luminanceModulation7);

            ColorStyleVariation colorStyleVariation9 = new ColorStyleVariation();
            LuminanceModulation luminanceModulation8 = new LuminanceModulation() { Val = 50000 };
            LuminanceOffset luminanceOffset4 = new LuminanceOffset() { Val = 50000 };

            colorStyleVariation9.Append(luminanceModulation8);
            colorStyleVariation9.Append(luminanceOffset4);

            // All scheme colors must be appended before any variation, because the schema places
            // the colors ahead of the variation elements.
            colorStyle1.Append(schemeColor1);
            colorStyle1.Append(schemeColor2);
            colorStyle1.Append(schemeColor3);
            colorStyle1.Append(schemeColor4);
            colorStyle1.Append(schemeColor5);
            colorStyle1.Append(schemeColor6);
            // The variations are used in the order they are appended here, so reordering these
            // lines changes which series get which shade.
            colorStyle1.Append(colorStyleVariation1);
            colorStyle1.Append(colorStyleVariation2);
            colorStyle1.Append(colorStyleVariation3);
            colorStyle1.Append(colorStyleVariation4);
            colorStyle1.Append(colorStyleVariation5);
            colorStyle1.Append(colorStyleVariation6);
            colorStyle1.Append(colorStyleVariation7);
            colorStyle1.Append(colorStyleVariation8);
            colorStyle1.Append(colorStyleVariation9);

            // Setting this property makes the built tree the part's root element.
            chartColorStylePart1.ColorStyle = colorStyle1;
        }
    }
}
