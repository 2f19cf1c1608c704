/*
 * Defines the four built-in cycle-analysis types: production, adjustment, idle work and not
 * determined. Each one pairs a fixed GUID with a name given in three languages. PredefinedModels
 * lists them in that order, and the data initializer walks this list. The GUIDs identify the
 * seeded rows, so changing one would create a different entity on a fresh database.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

internal class CycleAnalysisTypeModel
{
	internal Guid InnerGuid
	{
		get; set;
	}

	internal LanguageValuesModel Name
	{
		get; set;
	}
}

internal static class PredefinedCycleAnalysisTypes
{
	internal static readonly CycleAnalysisTypeModel Production = new()
	{
		InnerGuid = new Guid("56AD244F-14C0-4C9C-A5A8-DAADBFF8413A"),
		Name = new LanguageValuesModel("Производство", "Production", "Üretim"),
	};

	internal static readonly CycleAnalysisTypeModel Adjustment = new()
	{
		InnerGuid = new Guid("CFE2681E-3FB6-43EB-8FDD-E062BF865F29"),
		Name = new LanguageValuesModel("Наладка", "Adjustment", "Ayarlama"),
	};

	internal static readonly CycleAnalysisTypeModel IdleJob = new()
	{
		InnerGuid = new Guid("4C996CDD-2A21-4FE6-AF86-F5A5F3E77122"),
		Name = new LanguageValuesModel("Работа в холостую", "Work at idle", "Boşta çalışma"),
	};

	internal static readonly CycleAnalysisTypeModel Undefined = new()
	{
		InnerGuid = new Guid("4A877226-98B8-4A89-9DB2-4D7A72037405"),
		Name = new LanguageValuesModel("Не определен", "Not determined", "Belirli değil"),
	};

	internal static IReadOnlyList<CycleAnalysisTypeModel> PredefinedModels { get; } = new List<CycleAnalysisTypeModel>
	{
		Production, Adjustment, IdleJob, Undefined,
	};
}
