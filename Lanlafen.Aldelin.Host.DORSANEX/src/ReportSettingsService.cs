/*
 * Stores and reads Excel report settings attached to a widget, each pointing at a report template
 * by id. Reads go through one query that left-joins settings to templates, so a setting whose
 * template is missing still appears without template values. Add and Update build their returned
 * model from the entity and a separate template lookup, while Get and GetGrid map query rows.
 * GetWithOptions also expands placeholders in the stored output file name through GetFileName.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ReportSettingsService : IReportSettingsService, IEditRepository<ReportSettingInputModel, ReportSettingModel>
	{
		private readonly IDatabaseContext dbContext;

		public virtual ReportSettingModel Get(long id)
		{
			// Single requires exactly one setting with this id in the joined query.
			return Map(GetQuery().Single(x => x.Id == id));
		}

		public GridRequestResult<ReportSettingModel> GetGrid(string widgetName, GridRequestOptions gridRequestOptions)
		{
			// Only settings for this widget name are passed to ToGridRequestResult, which maps
			// each row with Map.
			return GetQuery()
				.Where(reportSetting => reportSetting.WidgetName == widgetName)
				.ToGridRequestResult(gridRequestOptions, Map);
		}

		/// <summary>
		/// The stored template is read as usual and only its file name is expanded; with null
		/// options it comes back unchanged.
		/// </summary>
		public ReportSettingModel GetWithOptions(long id, ReportOptionsModel? reportOptionsModel)
		{
			var reportSettingModel = Get(id);

			reportSettingModel.ReportOutputFileName = GetFileName(reportSettingModel.ReportOutputFileName, reportOptionsModel);
			return reportSettingModel;
		}

		public void Delete(long id)
		{
			var reportSetting = dbContext.Session.Query.Single<ReportSetting>(id);
			reportSetting.Remove();
		}

		public ReportSettingModel Add(ReportSettingInputModel dto)
		{
			ArgumentNullException.ThrowIfNull(dto, nameof(dto));

			// Template name and description are fetched only for the returned model; a missing
			// template leaves both null.
			var reportTemplateDto = dbContext.Session.Query.All<ExcelReportTemplate>()
				.Where(t => t.ReportId == dto.ReportTemplateId)
				.Select(x => new { x.Name, x.Description })
				.FirstOrDefault();

			var entity = new ExcelReportSetting(dto.WidgetName, dto.ReportTemplateId);
			// The assignments are wrapped in LocalizationManager.ExecuteForSupportedLanguages, so
			// the same dto values are applied however many times it runs the lambda.
			LocalizationManager.ExecuteForSupportedLanguages(() =>
			{
				entity.Name = dto.Name;
				entity.OutputFileNameTemplate = dto.ReportOutputFileName;
			});
			return new ReportSettingModel
			{
				Id = entity.Id,
				Name = entity.Name,
				ReportOutputFileName = entity.OutputFileNameTemplate,
				ReportTemplateId = entity.ReportTemplateId,
				ReportTemplateName = reportTemplateDto?.Name,
				ReportTemplateDescription = reportTemplateDto?.Description
			};
		}

		public ReportSettingModel Update(ReportSettingInputModel dto)
		{
			ArgumentNullException.ThrowIfNull(dto, nameof(dto));
			
			var model = dbContext.Session.Query.Single<ExcelReportSetting>(dto.Id);
			var reportTemplateDto = dbContext.Session.Query.All<ExcelReportTemplate>()
				.Where(t => t.ReportId == dto.ReportTemplateId)
				.Select(x => new { x.Name, x.Description })
				.FirstOrDefault();
			model.ReportTemplateId = dto.ReportTemplateId;
			model.Name = dto.Name;

			string outputFileNameTemplate;
			// An empty input file name falls back to the template's name, which is null when no
			// template matches.
			if (string.IsNullOrEmpty(dto.ReportOutputFileName))
			{
				outputFileNameTemplate = reportTemplateDto?.Name;
			}
			else
			{
				outputFileNameTemplate = dto.ReportOutputFileName;
			}
			// очищаем на недопустимые символы
			outputFileNameTemplate = FileNameHelper.GetFilteredFileName(outputFileNameTemplate, ".");

			model.OutputFileNameTemplate = outputFileNameTemplate;
			return new ReportSettingModel
			{
				Id = model.Id,
				Name = model.Name,
				ReportOutputFileName = model.OutputFileNameTemplate,
				ReportTemplateId = model.ReportTemplateId,
				ReportTemplateName = reportTemplateDto?.Name,
				ReportTemplateDescription = reportTemplateDto?.Description
			};
		}
		private IQueryable<ReportSettingDto> GetQuery()
		{
			// The left join on ReportTemplateId = ReportId keeps settings without a matching
			// template; WidgetName is carried only for GetGrid's filter and is not mapped to the
			// model.
			return dbContext.Session.Query.All<ExcelReportSetting>()
				.LeftJoin(Query.All<ExcelReportTemplate>(), t => t.ReportTemplateId, v => v.ReportId, (t, v) =>
				new ReportSettingDto(
					t.Id,
					t.Name,
					t.OutputFileNameTemplate,
					t.ReportTemplateId,
					v.Name,
					v.Description,
					t.WidgetName));

		}

		private static ReportSettingModel Map(ReportSettingDto dto)
		{
			return new ReportSettingModel
			{
				Id = dto.Id,
				Name = dto.Name,
				ReportOutputFileName = dto.ReportOutputFileName,
				ReportTemplateId = dto.ReportTemplateId,
				ReportTemplateName = dto.ReportTemplateName,
				ReportTemplateDescription = dto.ReportTemplateDescription
			};
		}

		private record ReportSettingDto(
			long Id,
			string Name,
			string ReportOutputFileName,
			Guid ReportTemplateId,
			string ReportTemplateName,
			string ReportTemplateDescription,
			string WidgetName);

		/// <summary>
		/// Null options return the template as is, even when it is empty; otherwise an empty
		/// template throws. Each known placeholder in braces is replaced by its value, e.g.
		/// {channel} with a Channel of integer value 3 becomes 3, and {equipments} with two
		/// equipment named A and B becomes A,B. Placeholders without a value, such as {equipment}
		/// when Equipment is 0, stay in the text.
		/// </summary>
		public static string GetFileName(string outputFileNameTemplate, ReportOptionsModel? reportOptionsModel)
		{
			if (reportOptionsModel == null)
			{
				return outputFileNameTemplate;
			}

			if (string.IsNullOrEmpty(outputFileNameTemplate))
			{
				throw new ArgumentNullException(nameof(outputFileNameTemplate));
			}

			var placeholdersAndValues = new Dictionary<string, string>();
			if (reportOptionsModel.Equipment != 0)
			{
				placeholdersAndValues.Add("equipment", Query.Single<Equipment>(reportOptionsModel.Equipment).Name);
			}
			if (reportOptionsModel.Equipments != null && reportOptionsModel.Equipments.Any())
			{
				var valueList = new List<string>();
				foreach (var equipmentId in reportOptionsModel.Equipments)
				{
					valueList.Add(Query.Single<Equipment>(equipmentId).Name);
				}
				placeholdersAndValues.Add("equipments", string.Join(",", valueList));
			}
			// Both dates are always added, formatted as day, month and four-digit year with
			// literal dots.
			placeholdersAndValues.Add("startDate", reportOptionsModel.DateFrom.ToString("dd.MM.yyyy"));
			placeholdersAndValues.Add("endDate", reportOptionsModel.DateUntil.ToString("dd.MM.yyyy"));
			placeholdersAndValues.Add("channel", ((int)reportOptionsModel.Channel).ToString());

			var builder = new StringBuilder(outputFileNameTemplate);

			foreach (KeyValuePair<string, string> kvp in placeholdersAndValues)
			{
				// The interpolation yields the key wrapped in single braces, such as {startDate},
				// and Replace swaps every occurrence.
				builder.Replace($"{{{kvp.Key}}}", kvp.Value);
			}
			return builder.ToString();
		}

		public ReportSettingsService(IDatabaseContext dbContext)
		{
			this.dbContext = dbContext;
		}
	}
}
