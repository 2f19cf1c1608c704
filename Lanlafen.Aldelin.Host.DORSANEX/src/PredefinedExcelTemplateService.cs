/*
 * Seeds the predefined Excel report templates that are embedded in the assembly. A template is
 * found by its InnerGuid, or else by its name in the current language. Its file is then read from
 * the resource and either written into the existing template or, when reloadEmpty is set, used to
 * create a new one. The InnerGuid is then stamped on it so later runs find it directly. With
 * reloadEmpty, each listed widget also gets an ExcelReportSetting that is bound to the template's
 * ReportId and named after the template.
 */
using System.Reflection;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PredefinedExcelTemplateService : IPredefinedExcelTemplateService
{
	private readonly ILocalizationService<LocalizationResources> localizer;

	private readonly ExcelReportService excelReportService;

	public PredefinedExcelTemplateService(ILocalizationService<LocalizationResources> localizer, ExcelReportService excelReportService)
	{
		this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
		this.excelReportService = excelReportService;
	}

	public void CreatePredefinedTemplate(Guid innerGuid, string resourceName, string fileName, string[] widgets, bool reloadEmpty)
	{
		var name = new LanguageValuesModel();
		LocalizationManager.ExecuteForSupportedLanguages(() => name.CurrentValue = localizer.Translate(resourceName));
		var currentName = name.CurrentValue;
		// Falling back to the name lets a template stored without this InnerGuid be adopted. More
		// than one match on either query throws.
		ExcelReportTemplate? template = Query.All<ExcelReportTemplate>().SingleOrDefault(template => template.InnerGuid == innerGuid)
			?? Query.All<ExcelReportTemplate>().SingleOrDefault(e => e.Name == currentName);
		var reportFileName = $"{fileName}.cs";
		_ = LoadTemplateFile(innerGuid, name, reportFileName, ref template, reloadEmpty);
		// The id is only assigned while it is still empty, so once it is set it stays stable
		// across runs.
		if(template?.ReportId == Guid.Empty) template.ReportId = Guid.NewGuid(); //Generating unique public report id
		if(reloadEmpty && template != null)
		{
			foreach(var widgetName in widgets)
			{
				// An existing setting for this template and widget is reused and renamed instead
				// of being duplicated.
				var settings = Query.All<ExcelReportSetting>().FirstOrDefault(reportSettings => reportSettings.ReportTemplateId == template.ReportId && reportSettings.WidgetName == widgetName);
				if(settings is null)
				{
					settings = CreateReportSetting(widgetName, template.ReportId, name);
				}
				else
				{
					settings.ReportTemplateId = template.ReportId;
					LocalizationManager.ExecuteForSupportedLanguages(() =>
					{
						settings.Name = name.CurrentValue;
						settings.OutputFileNameTemplate = name.CurrentValue;
					});
				}
			}
		}
	}

	public void CreatePredefinedTemplate(string fileName, bool reloadEmpty)
	{
		// Nothing is created when no predefined model has this file name.
		var model = PredefinedExcelReportTemplates.PredefinedModels.FirstOrDefault(model => model.FileName == fileName);
		if(model != null)
		{
			CreatePredefinedTemplate(model.InnerGuid, model.ResourceName, model.FileName, model.Widgets, reloadEmpty);
		}
	}

	private byte[] LoadTemplateFile(Guid templateInnerGuid, LanguageValuesModel templateNames, string fileName, ref ExcelReportTemplate? template, bool reloadEmpty)
	{
		byte[] file;
		var assemblyToScan = typeof(ExcelTemplateInitializer).Assembly;
		// For example, fileName "Daily.cs" resolves to
		// Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates.Daily.cs.
		string resourceName = "Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates." + fileName;
		// Any read failure, including a resource that does not exist, surfaces as one exception
		// that names the resource.
		try
		{
			using(var buffer = new MemoryStream())
			using(Stream stream = assemblyToScan.GetManifestResourceStream(resourceName))
			{
				byte[] chunk = new byte[1024];
				int k = stream.Read(chunk, 0, chunk.Length);
				while(k > 0)
				{
					buffer.Write(chunk, 0, k);
					k = stream.Read(chunk, 0, chunk.Length);
				}
				file = buffer.ToArray();
			}
		}
		catch(Exception ex)
		{
			throw new Exception($"Template '{resourceName}' load failed", ex);
		}
		// Without reloadEmpty a missing template stays null and nothing is created. The ref
		// parameter lets the caller see a newly created template.
		if(template == null && reloadEmpty)
		{
			template = excelReportService.CreateExcelTemplateAsync(templateNames, string.Empty, fileName, file).GetAwaiter().GetResult();
		}
		else if(template != null)
		{
			// Reinitialization writes the embedded file over the template in place, passing a null
			// name and description.
			excelReportService.UpdateTemplateAsync(template, null, null, fileName, file, true).Wait();
		}
		if(template != null) template.InnerGuid = templateInnerGuid;
		return file;
	}

	public ExcelReportSetting CreateReportSetting(string widgetName, Guid templateId, string name, string outputFileName)
	{
		var setting = new ExcelReportSetting(widgetName, templateId);
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			setting.Name = name;
			setting.OutputFileNameTemplate = outputFileName;
		});
		return setting;
	}

	private ExcelReportSetting CreateReportSetting(string widgetName, Guid templateId, LanguageValuesModel names)
	{
		var setting = new ExcelReportSetting(widgetName, templateId);
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			setting.Name = names.CurrentValue;
			setting.OutputFileNameTemplate = names.CurrentValue;
		});
		return setting;
	}
}
