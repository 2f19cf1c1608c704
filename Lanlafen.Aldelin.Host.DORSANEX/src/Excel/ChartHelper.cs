/*
 * Edits chart XML inside a spreadsheet package through the Open XML SDK: finding a chart's
 * plot-type element by its drawing name, rebuilding data labels, setting point and series fills,
 * resetting value formulas, and replacing titles. GetChartByName walks worksheet drawings to a
 * ChartPart and returns the plot-type element, such as barChart, that the other methods then
 * receive as their chart element. Most methods match series and their children by local name
 * ("ser", "dLbls", "dPt") rather than by typed lookup. New children are inserted before or after
 * chosen siblings so that the XML stays in schema order. DataLabelOptions carries the label
 * settings, and a shared default instance stands in when none is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using Formula = DocumentFormat.OpenXml.Drawing.Charts.Formula;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
using Title = DocumentFormat.OpenXml.Drawing.Charts.Title;
using Index = DocumentFormat.OpenXml.Drawing.Charts.Index;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel;

public static class ChartHelper
{
  /// <summary>
  /// Searched in this order by both GetChartByName overloads, so a plot area holding several types
  /// returns the earliest listed: with barChart and lineChart present, lineChart is returned.
  /// </summary>
  private static readonly string[] possibleChartTags =
  {
    "areaChart",
    "area3DChart",
    "lineChart",
    "line3DChart",
    "stockChart",
    "radarChart",
    "scatterChart",
    "pieChart",
    "pie3DChart",
    "doughnutChart",
    "barChart",
    "bar3DChart",
    "ofPieChart",
    "surfaceChart",
    "surface3DChart",
    "bubbleChart",
  };

  public class DataLabelOptions
  {
    /// <summary>
    /// Created lazily on first use and shared afterwards, so changing a property of Default changes
    /// every later call that passes null options.
    /// </summary>
    private static DataLabelOptions _default;

    public static DataLabelOptions Default => _default ??= new();
    public DataLabelPositionValues Position { get; set; } = DataLabelPositionValues.Center;
    public bool ShowLegendKey { get; set; }
    public bool ShowValue { get; set; }
    public bool ShowCategoryName { get; set; } = true;
    public bool ShowSeriesName { get; set; }
    public bool ShowPercent { get; set; }
    public bool ShowBubbleSize { get; set; }
    public TextProperties TextProperties { get; set; }
  }

  /// <summary>
  /// Builds one c:dLbl for point index. When formula is not blank, the label text comes from a
  /// string reference to that formula. When cacheValue is also non-null, a one-point cache holding
  /// cacheValue at index 0 is added. Otherwise the label shows only what the Show flags select.
  /// </summary>
  private static DataLabel GenerateDataLabel(uint index, DataLabelOptions dataLabelOptions = null, string formula = null, string cacheValue = null)
  {
    dataLabelOptions ??= DataLabelOptions.Default;
    var dataLabel = new DataLabel
    {
      Index = new Index { Val = index }
    };
    dataLabel.Append(new Layout());
    if (!string.IsNullOrWhiteSpace(formula))
    {
      var chartCache = cacheValue is { } val
        ? new StringCache(
          new StringPoint
          {
            Index = 0U,
            NumericValue = new(val)
          })
        {
          PointCount = new() { Val = 1 }
        }
        : null;
      dataLabel.Append(
        new ChartText
        {
          StringReference = new()
          {
            Formula = new(formula),
            StringCache = chartCache
          }
        }
      );
    }

    // Appended after the layout and the optional ChartText, keeping the label's children in
    // schema order.
    dataLabel.Append(
      new DataLabelPosition
      {
        Val = dataLabelOptions.Position
      },
      new ShowLegendKey
      {
        Val = dataLabelOptions.ShowLegendKey
      },
      new ShowValue
      {
        Val = dataLabelOptions.ShowValue
      },
      new ShowCategoryName
      {
        Val = dataLabelOptions.ShowCategoryName
      },
      new ShowSeriesName
      {
        Val = dataLabelOptions.ShowSeriesName
      },
      new ShowPercent
      {
        Val = dataLabelOptions.ShowPercent
      },
      new ShowBubbleSize
      {
        Val = dataLabelOptions.ShowBubbleSize
      }
    );
    return dataLabel;
  }

  /// <summary>
  /// Goes up two levels, from the plot-type element through plotArea to c:chart, and removes the
  /// legend there; an element without a grandparent throws NullReferenceException.
  /// </summary>
  public static void RemoveLegend(OpenXmlElement visualChart)
  {
    visualChart.Parent.Parent.RemoveAllChildren<Legend>();
  }

  public static void ResetToZeroPoints(OpenXmlElement chart, int pointsCount = 1)
  {
    // Builds a literal array of pointsCount ones: 3 gives "{1;1;1}" and 0 gives "{}". A negative
    // count makes Enumerable.Range throw.
    var formula = $"{{{string.Join(";", Enumerable.Range(0, pointsCount).Select(ix => "1"))}}}";

    foreach (var chartSeries in chart.GetElements("ser"))
    {
      if (chartSeries.TryGetElement("val", out var seriesValues)
          && seriesValues.TryGetElement<NumberReference>("numRef", out var numRef))
      {
        // Drops the cached numbers so that only the new literal formula supplies the series
        // values.
        numRef.RemoveAllChildren<NumberingCache>();
        if (numRef.Formula != null)
        {
          numRef.Formula.Text = formula;
        }
        else
        {
          numRef.Formula = new(formula);
        }
      }
    }
  }

  /// <summary>
  /// Replaces the series' point labels with one label per index from 0 to pointsCount - 1. The
  /// formula and cacheValue callbacks receive that index and may return null for no reference.
  /// labelOptions must not be null here, because its TextProperties is read directly at the end.
  /// </summary>
  public static DataLabels ReBuildSeriesDataLabels(OpenXmlElement series, int pointsCount, DataLabelOptions labelOptions, Func<int, string> formula = null, Func<int, string> cacheValue = null)
  {
    if (!series.TryGetElement("dLbls", out DataLabels dataLabels))
    {
      // Appended at the end of the series when no dLbls exists yet.
      dataLabels = new();
      series.Append(new[] {dataLabels});
    }

    dataLabels.RemoveAllChildren<DataLabel>();

    for (uint i = 0; i < pointsCount; i++)
    {
      var f = formula?.Invoke((int)i);
      var cv = cacheValue?.Invoke((int)i);
      // Inserting at position i keeps the new labels in index order and ahead of the non-label
      // children that dLbls keeps, such as the show flags.
      dataLabels.InsertAt(GenerateDataLabel(i, labelOptions, f, cv), (int)i);
    }

    UpdateTextProperties(dataLabels, labelOptions.TextProperties);
    return dataLabels;
  }

  /// <summary>
  /// Rebuilds the labels of the series found by TryGetElement, creating seriesCount labels indexed
  /// from 0. Nothing happens when that series or its dLbls is missing; dLbls is never created here.
  /// </summary>
  public static void RegenerateDataLabels(OpenXmlElement chartElement, int seriesCount, DataLabelOptions labelOptions = null)
  {
    if (chartElement.TryGetElement("ser", out var chartSeries)
        && chartSeries.TryGetElement("dLbls", out var dataLabels))
    {
      dataLabels.RemoveAllChildren<DataLabel>();
      for (uint i = 0; i < seriesCount; i++)
        dataLabels.InsertAt(GenerateDataLabel(i, labelOptions), (int)i);

      // If the found dLbls is not typed as DataLabels, the cast yields null and the text
      // properties stay unchanged.
      UpdateTextProperties(dataLabels as DataLabels, labelOptions?.TextProperties);
    }
  }

  /// <summary>
  /// Replaces any existing txPr with the given instance, appended as-is; the SDK refuses to append
  /// an element that already has a parent, so a TextProperties already placed elsewhere cannot be
  /// used again.
  /// </summary>
  private static void UpdateTextProperties(DataLabels labels, TextProperties textProperties)
  {
    if (labels == null || textProperties == null)
    {
      return;
    }

    labels.RemoveAllChildren<TextProperties>();
    labels.Append(
      new[] {textProperties}
    );
  }

  public static IEnumerable<OpenXmlElement> GetChartSeries(OpenXmlElement chartElement)
  {
    return chartElement.GetElements("ser");
  }

  /// <summary>
  /// Gives each point index from 0 to seriesCount - 1 its own fill from colorFunc in every series,
  /// creating dPt entries as needed.
  /// </summary>
  public static void SetChartColorsByPoints(OpenXmlElement chartElement, Func<int, string> colorFunc, int seriesCount)
  {
    foreach (var series in chartElement.Elements().Where(el => el.LocalName == "ser"))
    {
      // The series-level shape properties are removed so that they do not compete with the
      // per-point fills set below.
      series.RemoveAllChildren<ChartShapeProperties>();

      // Picks the first existing sibling among dPt, dLbls, cat and val as the anchor for new
      // points, since dPt must precede those in schema order; with none present, new points go to
      // the end.
      if (!series.TryGetElement("dPt", out OpenXmlElement dataPoints)
          && !series.TryGetElement("dLbls", out dataPoints)
          && !series.TryGetElement("cat", out dataPoints)
          && !series.TryGetElement("val", out dataPoints))
      {
        dataPoints = null;
      }

      // Lazy query, re-read on each lookup, so points inserted earlier in this loop are found by
      // later indices.
      var dataPointArray = series.Elements<DataPoint>();
      for (uint ix = 0; ix < seriesCount; ix++)
      {
        var color = colorFunc((int)ix);
        var solidFill = new SolidFill();
        solidFill.Append(new[] {BaseExcelReportGenerator.GetActualColorElement(color)});

        var dataPoint = dataPointArray.FirstOrDefault(pt => pt.Index.Val.Value == ix);
        if (dataPoint == null)
        {
          // New points get no 3D bubble and empty shape properties, which receive the fill below.
          dataPoint = new DataPoint
          {
            Index = new Index { Val = ix },
            Bubble3D = new Bubble3D { Val = false },
            ChartShapeProperties = new ChartShapeProperties(),
          };
          if (dataPoints == null)
          {
            series.Append(
              new[] {dataPoint}
            );
          }
          else
          {
            series.InsertBefore(dataPoint, dataPoints);
          }
        }

        dataPoint.ChartShapeProperties ??= new();
        dataPoint.ChartShapeProperties.RemoveAllChildren<SolidFill>();
        // The new fill replaces any old one at position 0, ahead of other shape settings such as
        // outlines.
        dataPoint.ChartShapeProperties.InsertAt(solidFill, 0);
      }
    }
  }

  /// <summary>
  /// Sets one solid fill on the series itself, creating spPr when missing.
  /// </summary>
  public static void SetSeriesColor(OpenXmlElement seriesElement, string color)
  {
    var solidFill = new SolidFill();
    solidFill.Append(new[] {BaseExcelReportGenerator.GetActualColorElement(color)});
    var chartShapeProperties = seriesElement.Elements<ChartShapeProperties>().FirstOrDefault();
    if (chartShapeProperties == null)
    {
      chartShapeProperties = new ChartShapeProperties();
      // spPr follows tx, order and idx in schema order, so it goes after the latest of those
      // present; for example, a series with idx and order but no tx gets it right after order.
      var coord = seriesElement.Elements().FirstOrDefault(el => el.LocalName == "tx")
                  ?? seriesElement.Elements().FirstOrDefault(el => el.LocalName == "order")
                  ?? seriesElement.Elements().FirstOrDefault(el => el.LocalName == "idx");
      if (coord != null)
      {
        seriesElement.InsertAfter(chartShapeProperties, coord);
      }
      else
      {
        seriesElement.InsertAt(chartShapeProperties, 0);
      }
    }

    chartShapeProperties.RemoveAllChildren<SolidFill>();
    chartShapeProperties.InsertAt(solidFill, 0);
  }

  /// <summary>
  /// colorFunc receives the series position in document order, starting at 0, not the series' idx
  /// value.
  /// </summary>
  public static void SetChartColorsBySeries(OpenXmlElement chartElement, Func<int, string> colorFunc)
  {
    int ix = 0;
    foreach (var series in chartElement.Elements().Where(el => el.LocalName == "ser"))
    {
      var color = colorFunc(ix++);
      SetSeriesColor(series, color);
      // Point-level shape properties are removed so that the series fill set above shows on every
      // point.
      foreach (var point in series.Elements<DataPoint>().OrderBy(pt => pt.Index.Val.Value))
        point.RemoveAllChildren<ChartShapeProperties>();
    }
  }

  /// <summary>
  /// Finds a drawing anchor whose graphic frame has exactly this cNvPr name, follows its chart
  /// relationship id to the ChartPart, and returns the first plot-type element found in
  /// possibleChartTags order. Returns null when no sheet has a match.
  /// </summary>
  public static OpenXmlElement GetChartByName(SpreadsheetDocument document, string chartName)
  {
    string[] anchorTags = { "twoCellAnchor", "oneCellAnchor", "absoluteAnchor" };
    var anchorData = document
      .WorkbookPart
      .WorksheetParts
      .Where(sp => sp.DrawingsPart != null)
      .SelectMany(sp =>
        sp.DrawingsPart.WorksheetDrawing.Elements()
          .Where(el => anchorTags.Contains(el.LocalName))
          .Select(el => (drawing: sp.DrawingsPart.WorksheetDrawing, anchor: el)))
      .ToArray();
    // Anchors are visited worksheet by worksheet in document order, so when two charts share a
    // name the first one reached wins.
    foreach (var item in anchorData)
    {
      if (item.anchor.TryGetElement("graphicFrame", out var graphicFrame)
          && graphicFrame.TryGetElement("nvGraphicFramePr", out var nvGraphicFramePr)
          && nvGraphicFramePr.TryGetElement("cNvPr", out NonVisualDrawingProperties nvDrawingProps)
          && nvDrawingProps.Name == chartName
          && graphicFrame.TryGetElement("graphic", out var graphic)
          && graphic.TryGetElement("graphicData", out var graphicData)
          && graphicData.TryGetElement("chart", out ChartReference chartReference))
      {
        var referenceStr = chartReference.Id;

        var chartPart = item.drawing.DrawingsPart.GetPartById(referenceStr) as ChartPart;
        // A frame whose plot area holds none of the listed tags is skipped, and the search moves
        // on to later anchors.
        if (chartPart.ChartSpace.TryGetElement("chart", out var chart)
            && chart.TryGetElement("plotArea", out var plotArea))
        {
          foreach (var tag in possibleChartTags)
          {
            if (plotArea.TryGetElement(tag, out var chartElement))
              return chartElement;
          }
        }
      }
    }

    return null;
  }

  /// <summary>
  /// Same search as the untyped overload, but each tag is looked up with TryGetElement&lt;T&gt;, so
  /// the result comes back typed as T.
  /// </summary>
  public static T GetChartByName<T>(SpreadsheetDocument document, string chartName) where T : OpenXmlElement
  {
    string[] anchorTags = { "twoCellAnchor", "oneCellAnchor", "absoluteAnchor" };
    var anchorData = document
      .WorkbookPart
      .WorksheetParts
      .Where(sp => sp.DrawingsPart != null)
      .SelectMany(sp =>
        sp.DrawingsPart.WorksheetDrawing.Elements()
          .Where(el => anchorTags.Contains(el.LocalName))
          .Select(el => (drawing: sp.DrawingsPart.WorksheetDrawing, anchor: el)))
      .ToArray();
    foreach (var item in anchorData)
    {
      if (item.anchor.TryGetElement("graphicFrame", out var graphicFrame)
          && graphicFrame.TryGetElement("nvGraphicFramePr", out var nvGraphicFramePr)
          && nvGraphicFramePr.TryGetElement("cNvPr", out NonVisualDrawingProperties nvDrawingProps)
          && nvDrawingProps.Name == chartName
          && graphicFrame.TryGetElement("graphic", out var graphic)
          && graphic.TryGetElement("graphicData", out var graphicData)
          && graphicData.TryGetElement("chart", out ChartReference chartReference))
      {
        var referenceStr = chartReference.Id;

        var chartPart = item.drawing.DrawingsPart.GetPartById(referenceStr) as ChartPart;
        if (chartPart.ChartSpace.TryGetElement("chart", out var chart)
            && chart.TryGetElement("plotArea", out var plotArea))
        {
          foreach (var tag in possibleChartTags)
          {
            if (plotArea.TryGetElement<T>(tag, out var chartElement))
              return chartElement;
          }
        }
      }
    }

    return null;
  }

  /// <summary>
  /// Sets a static text title, removing any existing titles first. The run is marked en-US and the
  /// end-of-paragraph properties ru-RU.
  /// </summary>
  public static void AddChartTitle(OpenXmlElement chartElement, string text)
  {
    var paragraphProperties = new ParagraphProperties();
    paragraphProperties.Append(new[] {new DefaultRunProperties()});

    var paragraph = new Paragraph(
      new Run
      {
        RunProperties = new() { Language = "en-US" },
        Text = new Text { Text = text }
      },
      new EndParagraphRunProperties { Language = "ru-RU" }
    )
    {
      ParagraphProperties = paragraphProperties,
    };

    var richText = new RichText(new BodyProperties(), new ListStyle(), paragraph);
    var chartText = new ChartText();
    chartText.Append(new[] {richText});
    var title = new Title();

    // Title children go in schema order: text, layout, then overlay. Overlay false keeps the title
    // from being drawn over the plot.
    title.Append(new OpenXmlElement[] {chartText, new Layout(), new Overlay { Val = false }});
    chartElement.RemoveAllChildren<Title>();
    // The title is appended as the last child of chartElement rather than at a schema-ordered
    // position.
    chartElement.Append(new[] {title});
  }

  /// <summary>
  /// Sets a title whose text is a string reference to formula, such as a cell address, instead of
  /// literal text. Any existing titles are replaced.
  /// </summary>
  public static void AddChartFormulaTitle(OpenXmlElement chartElement, string formula)
  {
    var reference = new StringReference
    {
      Formula = new()
      {
        Text = formula
      },
    };
    var chartText = new ChartText();
    chartText.Append(new[] {reference});
    var paragraphProperties = new ParagraphProperties();
    paragraphProperties.Append(new[] {new DefaultRunProperties()});
    var paragraph = new Paragraph();
    paragraph.Append(new[] {paragraphProperties});
    paragraph.Append(new[] {new EndParagraphRunProperties { Language = "ru-RU" }});
    var textProperties = new TextProperties();
    textProperties.Append(new OpenXmlElement[] {new BodyProperties(), new ListStyle(), paragraph});
    var title = new Title();
    title.Append(new OpenXmlElement[] {chartText, new Layout(), new Overlay { Val = false }});
    // txPr follows tx, layout and overlay in schema order. It holds only an empty paragraph with
    // default run properties, so the title keeps default formatting.
    title.Append(new[] {textProperties});
    chartElement.RemoveAllChildren<Title>();
    chartElement.Append(new[] {title});
  }
}
