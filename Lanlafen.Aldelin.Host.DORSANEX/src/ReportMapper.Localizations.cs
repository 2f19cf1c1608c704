using System.Globalization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ReportMapper
{
	/// <summary>
	/// Sets the entity's name for each culture the dto names (culture name to name), creating the
	/// culture's localization where the entity has none; cultures the dto leaves out keep theirs.
	/// </summary>
	private static void CoerceLocalizations(ReportTemplateInfo entity, IReadOnlyDictionary<string, string> names)
	{
		foreach (var (cultureName, name) in names)
			entity.Localizations[CultureInfo.GetCultureInfo(cultureName)].Name = name;
	}
}
