/*
 * Creates and edits Excel report templates, keeping user templates and system templates apart by
 * InnerGuid. A template with an empty InnerGuid is edited in place. A template with an InnerGuid
 * keeps its own name and file, and its edits go to one ExcelReportTemplateOverride owned by it,
 * which is created on the first edit and updated after that. Description is always written to the
 * template itself.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class ExcelReportTemplateService : IExcelReportTemplateService
{
	public ExcelReportTemplate CreateExcelTemplate(LanguageValuesModel templateNames, string description, string fileName, byte[] fileBody)
	{
		var template = new ExcelReportTemplate(fileName, fileBody)
		{
			Description = description
		};
		// The callback reads CurrentValue once per supported language, so each language's name
		// from templateNames lands in the localized Name.
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			template.Name = templateNames.CurrentValue;
		});
		return template;
	}

	public void Update(ExcelReportTemplate template, string name, string description)
	{
		template.Description = description;
		if (template.InnerGuid == Guid.Empty)
		{
			template.Name = name;
			return;
		}
		var templateOverride = Query.All<ExcelReportTemplateOverride>().SingleOrDefault(o => o.Owner == template);
		if (templateOverride == null)
		{
			// The new override copies the template's current file name and file, so only its name
			// differs from the system template.
			_ = new ExcelReportTemplateOverride(template, name, template.FileName, template.File);
			return;
		}
		UpdateOverride(templateOverride, name);
	}

	public void Update(ExcelReportTemplate template, string name, string description, string fileName, byte[] file, bool reInitialize)
	{
		template.Description = description;
		//External template (user template)
		if (reInitialize || template.InnerGuid == Guid.Empty)
		{
			if (!string.IsNullOrEmpty(name))
			{
				template.Name = name;
			}
			template.FileName = fileName;
			template.File = file;
			return;
		}
		//System template, setting overriden props
		var templateOverride = Query.All<ExcelReportTemplateOverride>().SingleOrDefault(o => o.Owner == template);
		if (templateOverride == null)
		{
			_ = new ExcelReportTemplateOverride(template, name, fileName, file);
		}
		else
		{
			UpdateOverride(templateOverride, name, fileName, file);
		}
	}

	public void UpdateOverride(ExcelReportTemplateOverride templateOverride, string name)
	{
		templateOverride.Name = name;
	}

	public void UpdateOverride(ExcelReportTemplateOverride templateOverride, string name, string fileName, byte[] file)
	{
		templateOverride.Name = name;
		templateOverride.FileName = fileName;
		templateOverride.File = file;
	}
}
