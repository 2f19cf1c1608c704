/*
 * Seeds the predefined cycle-analysis types on data initialization, giving each its fixed GUID and
 * localized name.
 */
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("CycleAnalysisTypes")]
public class CycleAnalysisTypesInitializer : IDataInitializer
{
	private void InitializeData()
	{
		// Seeding is all-or-nothing: if any row exists, none of the predefined types are added.
		if (Query.All<ReferenceBookOfCycleAnalize>().Any())
			return;

		foreach (var cycleTypeEntity in PredefinedData.PredefinedCycleAnalysisTypes.PredefinedModels)
		{
			new ReferenceBookOfCycleAnalize(cycleTypeEntity.InnerGuid)
				.SetLocalizableField(x => x.Name, cycleTypeEntity.Name);
		}
	}

	public void OnInitialize()
	{
		InitializeData();
	}

	public void OnStart()
	{

	}
}
