/*
 * Fills an Excel report workbook whose first sheet holds a horizontal bar chart of equipment state
 * durations and whose second sheet holds the data table behind it. FillDocumentAsync runs the
 * steps in a fixed order: template filling, then data and chart updates, then the filter list and
 * header. UpdateWithData writes the rows, then rebuilds each chart series' category, value and
 * label references against the data sheet. It moves the dataColumn and labelColumn fields one
 * column on for each series it rewrites.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using DORSANEX.Messenger.Client;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Formula = DocumentFormat.OpenXml.Drawing.Charts.Formula;
using Index = DocumentFormat.OpenXml.Drawing.Charts.Index;
using Values = DocumentFormat.OpenXml.Drawing.Charts.Values;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
	public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
	{
		private EquipmentStateWithReasonPerEquipmentAndJobService equipmentStateWithReasonPerEquipmentAndJobService;
		private readonly IWorkloadAnalytic workloadAnalytic;
		private readonly DowntimeReasonService downtimeReasonService;
		/// <summary>
		/// Column letter of the data-sheet values for the series being rewritten; UpdateWithData
		/// moves it one column on after each series.
		/// </summary>
		private string dataColumn;
		/// <summary>
		/// Column letter of the data-sheet cells that each data label points at; it advances in
		/// step with dataColumn.
		/// </summary>
		private string labelColumn;

		public override Type[] GetFilterTypes() => new[] { typeof(DepartmentEventFilter) };

		/// <summary>
		/// Filter property names the report accepts, matching members of the filter type returned
		/// by GetFilterTypes.
		/// </summary>
		public override string[] GetFilterOptions() => new[] { "EquipmentIdList", "StartDate", "EndDate", nameof(EventLogBaseFilter.Shifts), nameof(EventLogBaseFilter.ShowJobTypes) };

		protected override Task FillDocumentAsync(SpreadsheetDocument document)
		{
			// All steps run synchronously, so the method returns an already completed task.
			InnerFillDocument(document);

			UpdateWithData(document);
			UpdateFilterData(document);
			AddReportHeader(Localizer.Translate("StatesBarReportHorizontal"), "E1");
			return Task.CompletedTask;
		}

		public BTL_StatesBarChartHorisontalWtihDowntimesTemplate(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
			: base(services, localizer)
		{
			// GetRequiredService throws if a service is not registered, so a missing registration
			// fails at construction rather than while the report is filled.
			equipmentStateWithReasonPerEquipmentAndJobService = services.GetRequiredService<EquipmentStateWithReasonPerEquipmentAndJobService>();
			workloadAnalytic = services.GetRequiredService<IWorkloadAnalytic>();
			downtimeReasonService = services.GetRequiredService<DowntimeReasonService>();
		}

		/// <summary>
		/// Adds every duration in the map, so an empty map gives 0.
		/// </summary>
		public static double StateDurationsSum(Dictionary<ExtendedMachineStateType, double> stateDurations) => stateDurations.Select(x => x.Value).Sum();

		private void UpdateFilterData(SpreadsheetDocument document)
		{
			// Only the first filter in Filters is listed on the sheet.
			var currentFilter = Filters.Values.First();

			// Each helper takes the cell address by ref and moves it down, so rows stack from E3
			// in call order.
			string startRowIndex = "E3";
			SheetData parametersSheet = ((document.WorkbookPart.GetPartById("rId1") as WorksheetPart).Worksheet.Elements<SheetData>()).First();
			AddEquipmentFilter(parametersSheet, ref startRowIndex);
			FillFilterTimeRange(parametersSheet, currentFilter, ref startRowIndex);
			if (!currentFilter.Shifts.IsEmpty())
			{
				PutTwoCellsAndMove(parametersSheet, ref startRowIndex, Localizer.Translate("Shifts") + ":", GetSelectedShiftNames(currentFilter.Shifts));
			}
			// Writes one row per state cover type, showing Yes only when ShowJobTypes is non-null
			// and contains that type's key.
			foreach (var type in GetStateCoverTypes())
			{
				PutTwoCellsAndMove(parametersSheet,
					ref startRowIndex,
					Localizer.Translate(type.Value) + ":",
					currentFilter.ShowJobTypes != null && currentFilter.ShowJobTypes.Contains(type.Key)
						? Localizer.Translate("Yes")
						: Localizer.Translate("No")
					);
			}
		}

		private void UpdateWithData(SpreadsheetDocument document)
		{
			var stateToDurationMappings = GetDataRows();
			var rowsCount = stateToDurationMappings.Length;
			var dataSheet = document.WorkbookPart.GetPartById("rId2") as WorksheetPart;

			// Writes the rows to the second sheet first, since the chart formulas below point at
			// that sheet.
			BuildSimpleTable(dataSheet, CreateDataTable(), stateToDurationMappings);

			var firstSheet = document.WorkbookPart.GetPartById("rId1") as WorksheetPart;
			var firstWorksheet = firstSheet.Worksheet;
			var chartPart = firstSheet.DrawingsPart.ChartParts.First();

			var barChart = chartPart.ChartSpace.GetFirstChild<Chart>().PlotArea.GetFirstChild<BarChart>();
			// The first series' category data is cloned as a prototype, then given a fresh cache
			// of work center names, one point per row.
			var catagoryAxisData = (barChart.GetFirstChild<BarChartSeries>()).GetFirstChild<CategoryAxisData>().CloneNode(true) as CategoryAxisData;
			var stringReference = catagoryAxisData.GetFirstChild<StringReference>();
			stringReference.RemoveAllChildren<StringCache>();
			var stringCache = new StringCache { PointCount = new PointCount { Val = (uint)rowsCount } };
			var stringPointIndex = 0u;
			foreach (var equipmentOnerow in stateToDurationMappings)
			{
				stringCache.Append(new[] {
					new StringPoint { Index = stringPointIndex++, NumericValue = new NumericValue {Text = equipmentOnerow.WorkCenterName } }
				});
			}
			stringReference.Append(stringCache);
			stringReference.RemoveAllChildren<Formula>();
			// Category names sit in column B from row 2 on, below the header row. Math.Max keeps
			// the range at least B2:B2 when there are no rows, so the formula stays valid; 10 rows
			// give B2:B11.
			// The formula goes before the cache, as the schema orders a string reference's children.
			stringReference.PrependChild(new Formula($"{Localizer.Translate("Data_sheetName")}!$B$2:$B${Math.Max(1, rowsCount) + 1}"));

			var dataLabel = (barChart.GetFirstChild<BarChartSeries>()).GetFirstChild<DataLabels>().CloneNode(true) as DataLabels;
			var seriesIndex = 0;
			foreach (BarChartSeries barChartSeries in barChart.Elements<BarChartSeries>())
			{
				// replace values with dessired
				var oldCategoryAxisData = barChartSeries.GetFirstChild<CategoryAxisData>();
				// Each series gets its own clone, because an OpenXml element can belong to only
				// one parent.
				var clone = catagoryAxisData.CloneNode(true) as CategoryAxisData;
				barChartSeries.ReplaceChild(clone, oldCategoryAxisData);
				var numberReference = barChartSeries.GetFirstChild<Values>().GetFirstChild<NumberReference>();
				var formula = numberReference.GetFirstChild<Formula>();
				// Values run from row 2 to the row count plus 1 in the current dataColumn. For
				// example, 4 rows in column C give rows C2 to C5, and no rows still give C2:C2.
				var formulaText = $"{Localizer.Translate("Data_sheetName")}!{dataColumn}2:{dataColumn}{Math.Max(1, rowsCount) + 1}";
				var newFormula = new Formula(formulaText);
				numberReference.ReplaceChild(newFormula, formula);
				var numberingCache = numberReference.GetFirstChild<NumberingCache>();
				var pointCount = numberingCache.GetFirstChild<PointCount>();
				var newPointCount = new PointCount { Val = (uint)rowsCount };
				numberingCache.ReplaceChild(newPointCount, pointCount);
				// The old cached points are dropped so that only the new rows remain in the cache.
				numberingCache.RemoveAllChildren<NumericPoint>();

				var seriesText = barChartSeries.GetFirstChild<SeriesText>();

				// clean up existing dataLabels
				var newDataLabels = new DataLabels();
				for (int i = 0; i < rowsCount; i++)
				{
					var numericPoint = new NumericPoint
					{
						Index = (uint)i,
						FormatCode = "0.000000",
						NumericValue = new NumericValue { Text = stateToDurationMappings.ToArray()[i].StateDurations.Values.ToArray()[seriesIndex].ToString("0.000000", CultureInfo.InvariantCulture) }
					};
					numberingCache.Append(new[] { numericPoint });

					var dataLabelOnPos = new DataLabel();
					dataLabelOnPos.Append(new Index { Val = (uint)i });
					dataLabelOnPos.Append(new Layout());

					var chartText = new ChartText();
					var stringRef = new StringReference();
					// Each label points at a single cell in labelColumn, in the row that matches
					// point i (point 0 goes to row 2).
					var stringReferenceFormula = new Formula { Text = $"{Localizer.Translate("Data_sheetName")}!{labelColumn}{i + 2}" };
					var stringValues = new StringCache
					{
						PointCount = new PointCount { Val = 1u }
					};
					stringValues.Append(new[] {
						new StringPoint
						{
							Index = 0u,
							NumericValue = new NumericValue($"{ReportedState.GetLabelCache(Localizer)(stateToDurationMappings.ToArray()[i].StateDurations.Values.ToArray()[seriesIndex], stateToDurationMappings.ToArray()[i].StateDurations)}==="),
						}
					});
					stringRef.Append(
					[
						stringReferenceFormula,
						stringValues
					]);
					chartText.Append(stringRef);
					dataLabelOnPos.Append(chartText);

					dataLabelOnPos.Append(
					[
						new ShowLegendKey { Val = false },
						new ShowValue { Val = false },
						new ShowCategoryName { Val = false },
						new ShowSeriesName { Val = true },
						new ShowPercent { Val = false },
						new ShowBubbleSize {Val = false }
					]);
					newDataLabels.Append(dataLabelOnPos);
				}
				newDataLabels.Append(
				[
					BuildTextProperties(
						BuildSimpleTextBodyProperties(),
						BuildGlowingParagraph()
						),
				]);

				newDataLabels.Append(new ShowLegendKey { Val = false });
				newDataLabels.Append(new ShowValue { Val = false });
				newDataLabels.Append(new ShowCategoryName { Val = false });
				newDataLabels.Append(new ShowSeriesName { Val = true });
				newDataLabels.Append(new ShowPercent { Val = false });
				newDataLabels.Append(new ShowBubbleSize { Val = false });
				newDataLabels.Append(new ShowLeaderLines { Val = false });

				// replace dataLabels with prepared, insert new after series text
				barChartSeries.RemoveAllChildren<DataLabels>();
				// Any existing labels are removed first, so each series keeps exactly one rebuilt
				// DataLabels block, placed right after its series text.
				barChartSeries.InsertAfter(newDataLabels, seriesText);

				barChartSeries.GetFirstChild<BarSerExtensionList>().RemoveAllChildren();
				// Both columns move on together, so the next series reads its values and labels
				// from the next pair of columns.
				dataColumn = GetNextColumnName(dataColumn);
				labelColumn = GetNextColumnName(labelColumn);
				seriesIndex++;
			}

			// expand chart height by first sheet size dependant on data rows count
			var defaultRowMaximum = 15;
			if (rowsCount > defaultRowMaximum)
			{
				var chartRid = firstSheet.DrawingsPart.GetIdOfPart(chartPart);
				// Each row beyond 15 adds 1.5 to the height increase, rounded. For example, 25
				// rows give 10 × 1.5 = 15.
				ExpandChartHeightOn(firstSheet, chartRid, (int)Math.Round((rowsCount - defaultRowMaximum) * 1.5, 0));
			}

			// The first sheet's indicator cells are filled from the same rows as the chart, and
			// then the downtime reason page is filled.
			UpdateFirstSheetIndicatorLabels(stateToDurationMappings, firstWorksheet.Elements<SheetData>().First());
			FillDowntimeReasonPage(document);
		}
	}
}
