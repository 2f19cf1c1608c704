/*
 * Builds the content of a workbook theme part as an in-memory DrawingML tree and attaches it to
 * the part passed in. The single method creates a color scheme, a font scheme and a format scheme,
 * nests all three under the theme elements, then adds the theme elements and two empty elements to
 * the theme root. Nothing comes from report data or from fields of the class, and every value is a
 * literal, so each call yields the same theme. Children are appended in the order the DrawingML
 * schema sequences them, and the part itself is touched only by the final assignment.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

public partial class GARRENOR_TR_EquipmentStateByOperatorTableTemplate : BaseExcelReportGenerator
{
    /// <summary>
    /// Takes an existing theme part and gives it a fresh theme root. If the argument is null, the
    /// whole tree is still built and the NullReferenceException comes only at the final assignment.
    /// Calling it again on the same part replaces the previous root rather than merging into it.
    /// </summary>
    private void GenerateThemePart1Content(ThemePart themePart1)
    {
        // Root of the part. The name is stored as a literal and has no effect on which colors or
        // fonts the elements below resolve to.
        var theme1 = new DocumentFormat.OpenXml.Drawing.Theme() { Name = "Тема Office" };
        // Declares the a prefix on the root for the DrawingML main namespace, which every element
        // created in this method belongs to.
        theme1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

        // Container whose children must be the color, font and format schemes in exactly that
        // order. They are appended near the end of the method.
        var themeElements1 = new ThemeElements();

        // Holds twelve slots in fixed schema order: two dark/light pairs, six accents, then the
        // two hyperlink colors. Styles elsewhere in the workbook refer to these slots by role, not
        // by value.
        var colorScheme1 = new ColorScheme() { Name = "Стандартная" };
        var dark1Color1 = new Dark1Color();
        // The first dark slot follows a system color instead of a fixed RGB value. LastColor is
        // the six-digit hex value recorded for readers that do not resolve system colors
        // themselves.
        var systemColor5 = new SystemColor() { Val = SystemColorValues.WindowText, LastColor = "000000" };
        dark1Color1.Append(systemColor5);

        var light1Color1 = new Light1Color();
        // The first light slot is tied to a system color in the same way, with its own recorded
        // hex fallback.
        var systemColor6 = new SystemColor() { Val = SystemColorValues.Window, LastColor = "FFFFFF" };
        light1Color1.Append(systemColor6);

        var dark2Color1 = new Dark2Color();
        // From the second dark slot onward, each slot holds a fixed six-digit hex RGB value and
        // does not follow the system.
        var rgbColorModelHex21 = new RgbColorModelHex() { Val = "1F497D" };
        dark2Color1.Append(rgbColorModelHex21);

        var light2Color1 = new Light2Color();
        var rgbColorModelHex22 = new RgbColorModelHex() { Val = "EEECE1" };
        light2Color1.Append(rgbColorModelHex22);

        // Accent slots 1 to 6 are the colors that chart series and table styles usually cycle
        // through. Changing one hex value here recolors everything bound to that accent.
        var accent1Color1 = new Accent1Color();
        var rgbColorModelHex23 = new RgbColorModelHex() { Val = "4F81BD" };
        accent1Color1.Append(rgbColorModelHex23);

        var accent2Color1 = new Accent2Color();
        var rgbColorModelHex24 = new RgbColorModelHex() { Val = "C0504D" };
        accent2Color1.Append(rgbColorModelHex24);

        var accent3Color1 = new Accent3Color();
        var rgbColorModelHex25 = new RgbColorModelHex() { Val = "9BBB59" };
        accent3Color1.Append(rgbColorModelHex25);

        var accent4Color1 = new Accent4Color();
        var rgbColorModelHex26 = new RgbColorModelHex() { Val = "8064A2" };
        accent4Color1.Append(rgbColorModelHex26);

        var accent5Color1 = new Accent5Color();
        var rgbColorModelHex27 = new RgbColorModelHex() { Val = "4BACC6" };
        accent5Color1.Append(rgbColorModelHex27);

        var accent6Color1 = new Accent6Color();
        var rgbColorModelHex28 = new RgbColorModelHex() { Val = "F79646" };
        accent6Color1.Append(rgbColorModelHex28);

        // The two hyperlink slots cover links before and after they have been followed. They are
        // the last children of the color scheme.
        var hyperlink1 = new Hyperlink();
        var rgbColorModelHex29 = new RgbColorModelHex() { Val = "0000FF" };
        hyperlink1.Append(rgbColorModelHex29);

        var followedHyperlinkColor1 = new FollowedHyperlinkColor();
        var rgbColorModelHex30 = new RgbColorModelHex() { Val = "800080" };
        followedHyperlinkColor1.Append(rgbColorModelHex30);

        // The order of these appends is the order the schema requires: dk1, lt1, dk2, lt2, accent1
        // to accent6, hlink, folHlink. Reordering them yields a color scheme that does not match
        // the schema sequence.
        colorScheme1.Append(dark1Color1);
        colorScheme1.Append(light1Color1);
        colorScheme1.Append(dark2Color1);
        colorScheme1.Append(light2Color1);
        colorScheme1.Append(accent1Color1);
        colorScheme1.Append(accent2Color1);
        colorScheme1.Append(accent3Color1);
        colorScheme1.Append(accent4Color1);
        colorScheme1.Append(accent5Color1);
        colorScheme1.Append(accent6Color1);
        colorScheme1.Append(hyperlink1);
        colorScheme1.Append(followedHyperlinkColor1);

        // Holds exactly two collections: major, for headings, followed by minor, for body text.
        var fontScheme1 = new FontScheme() { Name = "Стандартная" };

        // Each font collection begins with one Latin, one East Asian and one complex-script entry,
        // in that order. Per-script supplemental entries follow.
        var majorFont1 = new MajorFont();
        var latinFont3 = new LatinFont() { Typeface = "Cambria" };
        // The East Asian and complex-script entries are required by the schema even though their
        // typeface is left as an empty literal. Per-script typefaces come from the supplemental
        // entries below.
        var eastAsianFont3 = new EastAsianFont() { Typeface = "" };
        var complexScriptFont3 = new ComplexScriptFont() { Typeface = "" };
        // Script takes a four-letter ISO 15924 script code. The thirty entries map one script each
        // to a typeface, and no script appears twice in the list.
        var supplementalFont61 = new SupplementalFont() { Script = "Jpan", Typeface = "ＭＳ Ｐゴシック" };
        var supplementalFont62 = new SupplementalFont() { Script = "Hang", Typeface = "맑은 고딕" };
        var supplementalFont63 = new SupplementalFont() { Script = "Hans", Typeface = "宋体" };
        var supplementalFont64 = new SupplementalFont() { Script = "Hant", Typeface = "新細明體" };
        var supplementalFont65 = new SupplementalFont() { Script = "Arab", Typeface = "Times New Roman" };
        var supplementalFont66 = new SupplementalFont() { Script = "Hebr", Typeface = "Times New Roman" };
        var supplementalFont67 = new SupplementalFont() { Script = "Thai", Typeface = "Tahoma" };
        var supplementalFont68 = new SupplementalFont() { Script = "Ethi", Typeface = "Nyala" };
        var supplementalFont69 = new SupplementalFont() { Script = "Beng", Typeface = "Vrinda" };
        var supplementalFont70 = new SupplementalFont() { Script = "Gujr", Typeface = "Shruti" };
        var supplementalFont71 = new SupplementalFont() { Script = "Khmr", Typeface = "MoolBoran" };
        var supplementalFont72 = new SupplementalFont() { Script = "Knda", Typeface = "Tunga" };
        var supplementalFont73 = new SupplementalFont() { Script = "Guru", Typeface = "Raavi" };
        var supplementalFont74 = new SupplementalFont() { Script = "Cans", Typeface = "Euphemia" };
        var supplementalFont75 = new SupplementalFont() { Script = "Cher", Typeface = "Plantagenet Cherokee" };
        var supplementalFont76 = new SupplementalFont() { Script = "Yiii", Typeface = "Microsoft Yi Baiti" };
        var supplementalFont77 = new SupplementalFont() { Script = "Tibt", Typeface = "Microsoft Himalaya" };
        var supplementalFont78 = new SupplementalFont() { Script = "Thaa", Typeface = "MV Boli" };
        var supplementalFont79 = new SupplementalFont() { Script = "Deva", Typeface = "Mangal" };
        var supplementalFont80 = new SupplementalFont() { Script = "Telu", Typeface = "Gautami" };
        var supplementalFont81 = new SupplementalFont() { Script = "Taml", Typeface = "Latha" };
        var supplementalFont82 = new SupplementalFont() { Script = "Syrc", Typeface = "Estrangelo Edessa" };
        var supplementalFont83 = new SupplementalFont() { Script = "Orya", Typeface = "Kalinga" };
        var supplementalFont84 = new SupplementalFont() { Script = "Mlym", Typeface = "Kartika" };
        var supplementalFont85 = new SupplementalFont() { Script = "Laoo", Typeface = "DokChampa" };
        var supplementalFont86 = new SupplementalFont() { Script = "Sinh", Typeface = "Iskoola Pota" };
        var supplementalFont87 = new SupplementalFont() { Script = "Mong", Typeface = "Mongolian Baiti" };
        var supplementalFont88 = new SupplementalFont() { Script = "Viet", Typeface = "Times New Roman" };
        var supplementalFont89 = new SupplementalFont() { Script = "Uigh", Typeface = "Microsoft Uighur" };
        var supplementalFont90 = new SupplementalFont() { Script = "Geor", Typeface = "Sylfaen" };

        // The three base entries go in before the supplemental ones, as the schema requires. The
        // supplemental entries are added in the same order they were declared.
        majorFont1.Append(latinFont3);
        majorFont1.Append(eastAsianFont3);
        majorFont1.Append(complexScriptFont3);
        majorFont1.Append(supplementalFont61);
        majorFont1.Append(supplementalFont62);
        majorFont1.Append(supplementalFont63);
        majorFont1.Append(supplementalFont64);
        majorFont1.Append(supplementalFont65);
        majorFont1.Append(supplementalFont66);
        majorFont1.Append(supplementalFont67);
        majorFont1.Append(supplementalFont68);
        majorFont1.Append(supplementalFont69);
        majorFont1.Append(supplementalFont70);
        majorFont1.Append(supplementalFont71);
        majorFont1.Append(supplementalFont72);
        majorFont1.Append(supplementalFont73);
        majorFont1.Append(supplementalFont74);
        majorFont1.Append(supplementalFont75);
        majorFont1.Append(supplementalFont76);
        majorFont1.Append(supplementalFont77);
        majorFont1.Append(supplementalFont78);
        majorFont1.Append(supplementalFont79);
        majorFont1.Append(supplementalFont80);
        majorFont1.Append(supplementalFont81);
        majorFont1.Append(supplementalFont82);
        majorFont1.Append(supplementalFont83);
        majorFont1.Append(supplementalFont84);
        majorFont1.Append(supplementalFont85);
        majorFont1.Append(supplementalFont86);
        majorFont1.Append(supplementalFont87);
        majorFont1.Append(supplementalFont88);
        majorFont1.Append(supplementalFont89);
        majorFont1.Append(supplementalFont90);

        // The minor collection mirrors the major one entry for entry. It differs only in the Latin
        // typeface and in the typefaces for the Arab, Hebr, Khmr and Viet scripts.
        var minorFont1 = new MinorFont();
        var latinFont4 = new LatinFont() { Typeface = "Calibri" };
        var eastAsianFont4 = new EastAsianFont() { Typeface = "" };
        var complexScriptFont4 = new ComplexScriptFont() { Typeface = "" };
        var supplementalFont91 = new SupplementalFont() { Script = "Jpan", Typeface = "ＭＳ Ｐゴシック" };
        var supplementalFont92 = new SupplementalFont() { Script = "Hang", Typeface = "맑은 고딕" };
        var supplementalFont93 = new SupplementalFont() { Script = "Hans", Typeface = "宋体" };
        var supplementalFont94 = new SupplementalFont() { Script = "Hant", Typeface = "新細明體" };
        var supplementalFont95 = new SupplementalFont() { Script = "Arab", Typeface = "Arial" };
        var supplementalFont96 = new SupplementalFont() { Script = "Hebr", Typeface = "Arial" };
        var supplementalFont97 = new SupplementalFont() { Script = "Thai", Typeface = "Tahoma" };
        var supplementalFont98 = new SupplementalFont() { Script = "Ethi", Typeface = "Nyala" };
        var supplementalFont99 = new SupplementalFont() { Script = "Beng", Typeface = "Vrinda" };
        var supplementalFont100 = new SupplementalFont() { Script = "Gujr", Typeface = "Shruti" };
        var supplementalFont101 = new SupplementalFont() { Script = "Khmr", Typeface = "DaunPenh" };
        var supplementalFont102 = new SupplementalFont() { Script = "Knda", Typeface = "Tunga" };
        var supplementalFont103 = new SupplementalFont() { Script = "Guru", Typeface = "Raavi" };
        var supplementalFont104 = new SupplementalFont() { Script = "Cans", Typeface = "Euphemia" };
        var supplementalFont105 = new SupplementalFont() { Script = "Cher", Typeface = "Plantagenet Cherokee" };
        var supplementalFont106 = new SupplementalFont() { Script = "Yiii", Typeface = "Microsoft Yi Baiti" };
        var supplementalFont107 = new SupplementalFont() { Script = "Tibt", Typeface = "Microsoft Himalaya" };
        var supplementalFont108 = new SupplementalFont() { Script = "Thaa", Typeface = "MV Boli" };
        var supplementalFont109 = new SupplementalFont() { Script = "Deva", Typeface = "Mangal" };
        var supplementalFont110 = new SupplementalFont() { Script = "Telu", Typeface = "Gautami" };
        var supplementalFont111 = new SupplementalFont() { Script = "Taml", Typeface = "Latha" };
        var supplementalFont112 = new SupplementalFont() { Script = "Syrc", Typeface = "Estrangelo Edessa" };
        var supplementalFont113 = new SupplementalFont() { Script = "Orya", Typeface = "Kalinga" };
        var supplementalFont114 = new SupplementalFont() { Script = "Mlym", Typeface = "Kartika" };
        var supplementalFont115 = new SupplementalFont() { Script = "Laoo", Typeface = "DokChampa" };
        var supplementalFont116 = new SupplementalFont() { Script = "Sinh", Typeface = "Iskoola Pota" };
        var supplementalFont117 = new SupplementalFont() { Script = "Mong", Typeface = "Mongolian Baiti" };
        var supplementalFont118 = new SupplementalFont() { Script = "Viet", Typeface = "Arial" };
        var supplementalFont119 = new SupplementalFont() { Script = "Uigh", Typeface = "Microsoft Uighur" };
        var supplementalFont120 = new SupplementalFont() { Script = "Geor", Typeface = "Sylfaen" };

        // Same order rule as the major collection: Latin, East Asian and complex script first,
        // then all thirty supplemental entries.
        minorFont1.Append(latinFont4);
        minorFont1.Append(eastAsianFont4);
        minorFont1.Append(complexScriptFont4);
        minorFont1.Append(supplementalFont91);
        minorFont1.Append(supplementalFont92);
        minorFont1.Append(supplementalFont93);
        minorFont1.Append(supplementalFont94);
        minorFont1.Append(supplementalFont95);
        minorFont1.Append(supplementalFont96);
        minorFont1.Append(supplementalFont97);
        minorFont1.Append(supplementalFont98);
        minorFont1.Append(supplementalFont99);
        minorFont1.Append(supplementalFont100);
        minorFont1.Append(supplementalFont101);
        minorFont1.Append(supplementalFont102);
        minorFont1.Append(supplementalFont103);
        minorFont1.Append(supplementalFont104);
        minorFont1.Append(supplementalFont105);
        minorFont1.Append(supplementalFont106);
        minorFont1.Append(supplementalFont107);
        minorFont1.Append(supplementalFont108);
        minorFont1.Append(supplementalFont109);
        minorFont1.Append(supplementalFont110);
        minorFont1.Append(supplementalFont111);
        minorFont1.Append(supplementalFont112);
        minorFont1.Append(supplementalFont113);
        minorFont1.Append(supplementalFont114);
        minorFont1.Append(supplementalFont115);
        minorFont1.Append(supplementalFont116);
        minorFont1.Append(supplementalFont117);
        minorFont1.Append(supplementalFont118);
        minorFont1.Append(supplementalFont119);
        minorFont1.Append(supplementalFont120);

        // Major must precede minor inside the font scheme.
        fontScheme1.Append(majorFont1);
        fontScheme1.Append(minorFont1);

        // The format scheme's four lists must appear in this order: fill, line, effect, background
        // fill. Each list holds three entries, and styles pick an entry by its position in the
        // list.
        var formatScheme1 = new FormatScheme() { Name = "Стандартная" };

        // Fills run from plain to most elaborate: one solid fill, then two linear gradients.
        var fillStyleList1 = new FillStyleList();

        var solidFill1 = new SolidFill();
        // PhColor is a placeholder, not a color. It is replaced by whatever color the referring
        // style supplies, so one fill definition serves every accent.
        var schemeColor71 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill1.Append(schemeColor71);

        // RotateWithShape makes the gradient turn with a rotated shape instead of staying fixed to
        // the page.
        var gradientFill11 = new GradientFill() { RotateWithShape = true };

        var gradientStopList11 = new GradientStopList();

        // Stop positions are in thousandths of a percent, so 0, 35000 and 100000 mean 0%, 35% and
        // 100% along the gradient.
        var gradientStop21 = new GradientStop() { Position = 0 };
        var schemeColor72 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        // Tint lightens the placeholder color and is given in thousandths of a percent; 50000 is
        // 50%.
        var tint11 = new Tint() { Val = 50000 };
        // SaturationModulation multiplies saturation, with 100000 meaning unchanged, so 300000
        // triples it.
        var saturationModulation11 = new SaturationModulation() { Val = 300000 };

        schemeColor72.Append(tint11);
        schemeColor72.Append(saturationModulation11);

        gradientStop21.Append(schemeColor72);

        // The middle stop sits at 35% with a smaller tint, 37000, than the first stop. The fill
        // therefore darkens as it moves toward the far end.
        var gradientStop22 = new GradientStop() { Position = 35000 };
        var schemeColor73 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var tint12 = new Tint() { Val = 37000 };
        var saturationModulation12 = new SaturationModulation() { Val = 300000 };

        schemeColor73.Append(tint12);
        schemeColor73.Append(saturationModulation12);

        gradientStop22.Append(schemeColor73);

        // The last stop has the least tint, 15000, and the strongest saturation boost, 350000
        // (×3.5).
        var gradientStop23 = new GradientStop() { Position = 100000 };
        var schemeColor74 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var tint13 = new Tint() { Val = 15000 };
        var saturationModulation13 = new SaturationModulation() { Val = 350000 };

        schemeColor74.Append(tint13);
        schemeColor74.Append(saturationModulation13);

        gradientStop23.Append(schemeColor74);

        gradientStopList11.Append(gradientStop21);
        gradientStopList11.Append(gradientStop22);
        gradientStopList11.Append(gradientStop23);
        // Angle is in 60000ths of a degree, so 16200000 / 60000 = 270°. Scaled lets the angle
        // stretch with the shape's aspect ratio.
        var linearGradientFill11 = new LinearGradientFill() { Angle = 16200000, Scaled = true };

        gradientFill11.Append(gradientStopList11);
        gradientFill11.Append(linearGradientFill11);

        // The second gradient uses Shade, which darkens, instead of Tint, so it is a darker
        // variant of the same placeholder color.
        var gradientFill12 = new GradientFill() { RotateWithShape = true };

        var gradientStopList12 = new GradientStopList();

        var gradientStop24 = new GradientStop() { Position = 0 };
        var schemeColor75 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        // A shade of 51000 darkens the placeholder color to 51%. The later stops use 93000 and
        // 94000, so the darkest part is at the start of the gradient.
        var shade11 = new Shade() { Val = 51000 };
        var saturationModulation14 = new SaturationModulation() { Val = 130000 };

        schemeColor75.Append(shade11);
        schemeColor75.Append(saturationModulation14);

        gradientStop24.Append(schemeColor75);

        // The middle stop sits at 80%, so most of the darkening happens over the first 80% of the
        // fill.
        var gradientStop25 = new GradientStop() { Position = 80000 };
        var schemeColor76 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var shade12 = new Shade() { Val = 93000 };
        var saturationModulation15 = new SaturationModulation() { Val = 130000 };

        schemeColor76.Append(shade12);
        schemeColor76.Append(saturationModulation15);

        gradientStop25.Append(schemeColor76);

        var gradientStop26 = new GradientStop() { Position = 100000 };
        var schemeColor77 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var shade13 = new Shade() { Val = 94000 };
        var saturationModulation16 = new SaturationModulation() { Val = 135000 };

        schemeColor77.Append(shade13);
        schemeColor77.Append(saturationModulation16);

        gradientStop26.Append(schemeColor77);

        gradientStopList12.Append(gradientStop24);
        gradientStopList12.Append(gradientStop25);
        gradientStopList12.Append(gradientStop26);
        // Same 270° angle as the first gradient, but Scaled is false, so the angle stays fixed
        // regardless of the shape's proportions.
        var linearGradientFill12 = new LinearGradientFill() { Angle = 16200000, Scaled = false };

        gradientFill12.Append(gradientStopList12);
        gradientFill12.Append(linearGradientFill12);

        // Position in this list is what styles refer to, so the solid fill must stay first and the
        // two gradients must keep their order.
        fillStyleList1.Append(solidFill1);
        fillStyleList1.Append(gradientFill11);
        fillStyleList1.Append(gradientFill12);

        // Three outlines, ordered from thinnest to thickest. Widths are in EMU, at 12700 per
        // point.
        var lineStyleList1 = new LineStyleList();

        // 9525 EMU / 12700 = 0.75 pt. The line is flat-capped, single, and centered on the shape's
        // edge.
        var outline1 = new Outline() { Width = 9525, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

        var solidFill2 = new SolidFill();
        var schemeColor78 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        // Only the thinnest outline alters its placeholder color, darkening it slightly to 95% and
        // raising saturation to 105%.
        var shade14 = new Shade() { Val = 95000 };
        var saturationModulation17 = new SaturationModulation() { Val = 105000 };

        schemeColor78.Append(shade14);
        schemeColor78.Append(saturationModulation17);

        solidFill2.Append(schemeColor78);
        var presetDash1 = new PresetDash() { Val = PresetLineDashValues.Solid };

        outline1.Append(solidFill2);
        outline1.Append(presetDash1);

        // 25400 EMU = 2 pt, with the placeholder color used unchanged.
        var outline2 = new Outline() { Width = 25400, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

        var solidFill3 = new SolidFill();
        var schemeColor79 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill3.Append(schemeColor79);
        var presetDash2 = new PresetDash() { Val = PresetLineDashValues.Solid };

        outline2.Append(solidFill3);
        outline2.Append(presetDash2);

        // 38100 EMU = 3 pt. This is the heaviest line style.
        var outline3 = new Outline() { Width = 38100, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single, Alignment = PenAlignmentValues.Center };

        var solidFill4 = new SolidFill();
        var schemeColor80 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill4.Append(schemeColor80);
        var presetDash3 = new PresetDash() { Val = PresetLineDashValues.Solid };

        outline3.Append(solidFill4);
        outline3.Append(presetDash3);

        // Line styles are selected by position, so reordering these three changes which width each
        // referring style draws.
        lineStyleList1.Append(outline1);
        lineStyleList1.Append(outline2);
        lineStyleList1.Append(outline3);

        // Three effect styles, ordered from subtlest to most elaborate. Only the third adds 3D
        // scene and shape settings.
        var effectStyleList1 = new EffectStyleList();

        var effectStyle1 = new EffectStyle();

        var effectList1 = new EffectList();

        // BlurRadius and Distance are in EMU: 40000 ≈ 3.15 pt of blur and 20000 ≈ 1.57 pt of
        // offset. Direction 5400000 / 60000 = 90°, which points the shadow straight down.
        var outerShadow1 = new OuterShadow() { BlurRadius = 40000L, Distance = 20000L, Direction = 5400000, RotateWithShape = false };

        var rgbColorModelHex31 = new RgbColorModelHex() { Val = "000000" };
        // Alpha is opacity in thousandths of a percent, so 38000 makes the shadow 38% opaque.
        var alpha1 = new Alpha() { Val = 38000 };

        rgbColorModelHex31.Append(alpha1);

        outerShadow1.Append(rgbColorModelHex31);

        effectList1.Append(outerShadow1);

        effectStyle1.Append(effectList1);

        var effectStyle2 = new EffectStyle();

        var effectList2 = new EffectList();

        // Identical to the first shadow apart from a slightly longer offset, 23000 EMU ≈ 1.81 pt,
        // and 35% opacity.
        var outerShadow2 = new OuterShadow() { BlurRadius = 40000L, Distance = 23000L, Direction = 5400000, RotateWithShape = false };

        var rgbColorModelHex32 = new RgbColorModelHex() { Val = "000000" };
        var alpha2 = new Alpha() { Val = 35000 };

        rgbColorModelHex32.Append(alpha2);

        outerShadow2.Append(rgbColorModelHex32);

        effectList2.Append(outerShadow2);

        effectStyle2.Append(effectList2);

        var effectStyle3 = new EffectStyle();

        var effectList3 = new EffectList();

        // This shadow repeats the second effect style's values exactly. What sets the third style
        // apart is the 3D settings added below.
        var outerShadow3 = new OuterShadow() { BlurRadius = 40000L, Distance = 23000L, Direction = 5400000, RotateWithShape = false };

        var rgbColorModelHex33 = new RgbColorModelHex() { Val = "000000" };
        var alpha3 = new Alpha() { Val = 35000 };

        rgbColorModelHex33.Append(alpha3);

        outerShadow3.Append(rgbColorModelHex33);

        effectList3.Append(outerShadow3);

        // Scene settings must come after the effect list and before the shape's 3D settings, as
        // the third effect style's append order shows.
        var scene3DType1 = new Scene3DType();

        // An orthographic front camera with zero rotation views the shape head-on, without
        // perspective.
        var camera1 = new Camera() { Preset = PresetCameraValues.OrthographicFront };

        var rotation1 = new Rotation() { Latitude = 0, Longitude = 0, Revolution = 0 };

        camera1.Append(rotation1);

        // Three-point lighting aimed from the top of the shape.
        var lightRig1 = new LightRig() { Rig = LightRigValues.ThreePoints, Direction = LightRigDirectionValues.Top };

        // Revolution is in 60000ths of a degree, so 1200000 turns the light rig by 20°.
        var rotation2 = new Rotation() { Latitude = 0, Longitude = 0, Revolution = 1200000 };

        lightRig1.Append(rotation2);

        scene3DType1.Append(camera1);
        scene3DType1.Append(lightRig1);

        var shape3DType1 = new Shape3DType();
        // Bevel dimensions are in EMU: 63500 = 5 pt wide and 25400 = 2 pt high, applied to the top
        // face.
        var bevelTop1 = new BevelTop() { Width = 63500L, Height = 25400L };

        shape3DType1.Append(bevelTop1);

        // The order must be effect list, scene, then shape 3D. The first two effect styles carry
        // only an effect list.
        effectStyle3.Append(effectList3);
        effectStyle3.Append(scene3DType1);
        effectStyle3.Append(shape3DType1);

        // Effect styles are also chosen by position, so the 3D style must remain third.
        effectStyleList1.Append(effectStyle1);
        effectStyleList1.Append(effectStyle2);
        effectStyleList1.Append(effectStyle3);

        // Background fills follow the same three-entry pattern as the fill list: one solid, then
        // two gradients. Styles address this list with indices counted from 1001 rather than from
        // 1.
        var backgroundFillStyleList1 = new BackgroundFillStyleList();

        var solidFill5 = new SolidFill();
        var schemeColor81 = new SchemeColor() { Val = SchemeColorValues.PhColor };

        solidFill5.Append(schemeColor81);

        // Unlike the linear fills above, this gradient radiates from a focus point along a
        // circular path.
        var gradientFill13 = new GradientFill() { RotateWithShape = true };

        var gradientStopList13 = new GradientStopList();

        var gradientStop27 = new GradientStop() { Position = 0 };
        var schemeColor82 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var tint14 = new Tint() { Val = 40000 };
        var saturationModulation18 = new SaturationModulation() { Val = 350000 };

        schemeColor82.Append(tint14);
        schemeColor82.Append(saturationModulation18);

        gradientStop27.Append(schemeColor82);

        var gradientStop28 = new GradientStop() { Position = 40000 };
        var schemeColor83 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var tint15 = new Tint() { Val = 45000 };
        var shade15 = new Shade() { Val = 99000 };
        var saturationModulation19 = new SaturationModulation() { Val = 350000 };

        schemeColor83.Append(tint15);
        schemeColor83.Append(shade15);
        schemeColor83.Append(saturationModulation19);

        gradientStop28.Append(schemeColor83);

        var gradientStop29 = new GradientStop() { Position = 100000 };
        var schemeColor84 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var shade16 = new Shade() { Val = 20000 };
        var saturationModulation20 = new SaturationModulation() { Val = 255000 };

        schemeColor84.Append(shade16);
        schemeColor84.Append(saturationModulation20);

        gradientStop29.Append(schemeColor84);

        gradientStopList13.Append(gradientStop27);
        gradientStopList13.Append(gradientStop28);
        gradientStopList13.Append(gradientStop29);
        // The Circle path makes the stops spread outward in rings from the focus rectangle.
        var pathGradientFill1 = new PathGradientFill() { Path = PathShadeValues.Circle };
        // Insets are fractions of the shape in thousandths of a percent. Left 50% and right 50%
        // meet at the horizontal center. Top -80% places the top edge 0.8 heights above the shape,
        // and bottom 180% lifts the bottom edge to 1 − 1.8 = −0.8 heights. The focus is therefore
        // a point at the center column, 80% of the height above the shape.
        var fillToRectangle1 = new FillToRectangle() { Left = 50000, Top = -80000, Right = 50000, Bottom = 180000 };

        pathGradientFill1.Append(fillToRectangle1);

        gradientFill13.Append(gradientStopList13);
        gradientFill13.Append(pathGradientFill1);

        // Two-stop radial fill, running from a lightened tint at the focus to a darkened shade at
        // the rim.
        var gradientFill14 = new GradientFill() { RotateWithShape = true };

        var gradientStopList14 = new GradientStopList();

        var gradientStop30 = new GradientStop() { Position = 0 };
        var schemeColor85 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var tint16 = new Tint() { Val = 80000 };
        var saturationModulation21 = new SaturationModulation() { Val = 300000 };

        schemeColor85.Append(tint16);
        schemeColor85.Append(saturationModulation21);

        gradientStop30.Append(schemeColor85);

        var gradientStop31 = new GradientStop() { Position = 100000 };
        var schemeColor86 = new SchemeColor() { Val = SchemeColorValues.PhColor };
        var shade17 = new Shade() { Val = 30000 };
        var saturationModulation22 = new SaturationModulation() { Val = 200000 };

        schemeColor86.Append(shade17);
        schemeColor86.Append(saturationModulation22);

        gradientStop31.Append(schemeColor86);

        gradientStopList14.Append(gradientStop30);
        gradientStopList14.Append(gradientStop31);

        var pathGradientFill2 = new PathGradientFill() { Path = PathShadeValues.Circle };
        // With all four insets at 50%, every edge meets at the middle, so the rings spread out
        // from the exact center of the shape.
        var fillToRectangle2 = new FillToRectangle() { Left = 50000, Top = 50000, Right = 50000, Bottom = 50000 };

        pathGradientFill2.Append(fillToRectangle2);

        gradientFill14.Append(gradientStopList14);
        gradientFill14.Append(pathGradientFill2);

        // The solid fill must stay first here too, since background styles select entries by
        // position.
        backgroundFillStyleList1.Append(solidFill5);
        backgroundFillStyleList1.Append(gradientFill13);
        backgroundFillStyleList1.Append(gradientFill14);

        // Appended in the schema's required order: fill, line, effect, background fill.
        formatScheme1.Append(fillStyleList1);
        formatScheme1.Append(lineStyleList1);
        formatScheme1.Append(effectStyleList1);
        formatScheme1.Append(backgroundFillStyleList1);

        // Color, font, then format, matching the sequence the theme elements container requires.
        themeElements1.Append(colorScheme1);
        themeElements1.Append(fontScheme1);
        themeElements1.Append(formatScheme1);
        // Both of these are left empty. They are appended only to fill their positions in the
        // theme root's child sequence.
        var objectDefaults1 = new ObjectDefaults();
        var extraColorSchemeList1 = new ExtraColorSchemeList();

        // The theme elements must precede the object defaults, which in turn precede the extra
        // color scheme list.
        theme1.Append(themeElements1);
        theme1.Append(objectDefaults1);
        theme1.Append(extraColorSchemeList1);
        // The part is modified only here, once the whole tree is complete. The new root replaces
        // any theme the part already held.
        themePart1.Theme = theme1;
    }
}
