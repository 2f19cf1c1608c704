/*
 * Works out what can be produced on a piece of equipment: product versions, products, control
 * programs and operation/program pairs. It walks from technology versions to their stages, then to
 * stage-equipment rows, then to the NC program associations attached to those rows. Most public
 * methods start from GetTechnologyStageEquipments, which returns an empty array unless the
 * equipment service reports the equipment as available. Technology versions are kept only if valid
 * at the given time, or at the time provider's current time when none is given. Results pass
 * through Distinct before being returned as arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Dto;
using DORSANEX.Audit.Common;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using VersionOfControlProgram = Lanlafen.Aldelin.Host.DORSANEX.VersionOfControlProgram;


namespace Lanlafen.Aldelin.Host.DORSANEX;


public partial class ProductionDataService : IProductionDataService
{
	public ProductVersion[] GetPossibleProductVersions(VersionOfControlProgram controlProgramVersion)
	{
		// Starts from the associations that name this program version rather than from equipment,
		// so neither the availability check nor the validity filter applies. The first Distinct
		// merges operations of one technology version, and the second merges technology versions
		// of one product version.
		return Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
			.Where(x => x.VersionOfControlProgram == controlProgramVersion)
			.Select(x => x.Operation.Stage.TechnologyVersion)
			.Distinct()
			.Select(x => x.Technology.ProductVersion)
			.Distinct()
			.ToArray();
	}

	public ProductVersion[] GetPossibleProductVersions(long equipmentId)
	{
		var technologyStageEquipments = GetTechnologyStageEquipments(equipmentId);
		// The joins chain product version, technology, technology version and stage by id, then
		// meet the stage-equipment rows already filtered by availability and validity. A product
		// version is kept only if one of its stages has such a row. A version matched by three
		// stages appears three times until Distinct.
		return Query.All<ProductVersion>()
			.Join(
				Query.All<Technology>(),
				pv => pv,
				t => t.ProductVersion,
				(pv, t) => new { productVersion = pv, techId = t.Id }
			)
			.Join(
				Query.All<TechnologyVersion>(),
				x => x.techId,
				tv => tv.Technology.Id,
				(x, tv) => new { productVersion = x.productVersion, techVersionId = tv.Id }
			)
			.Join(
				Query.All<TechnologyStage>(),
				x => x.techVersionId,
				st => st.TechnologyVersion.Id,
				(x, st) => new { productVersion = x.productVersion, stId = st.Id }
			)
			.Join(
				technologyStageEquipments,
				x => x.stId,
				st => st.Stage.Id,
				(x, st) => x.productVersion
			)
			.Distinct()
			.ToArray();
	}

	public ReferenceBookOfProducts[] GetPossibleProducts(long equipmentId)
	{
		var technologyStageEquipments = GetTechnologyStageEquipments(equipmentId);
		// Uses the same join chain as the product-version overload but projects to the product, so
		// two matching versions of one product end up as a single entry.
		return Query.All<ProductVersion>()
			.Join(
				Query.All<Technology>(),
				pv => pv,
				t => t.ProductVersion,
				(pv, t) => new { productVersion = pv, techId = t.Id }
			)
			.Join(
				Query.All<TechnologyVersion>(),
				x => x.techId,
				tv => tv.Technology.Id,
				(x, tv) => new { productVersion = x.productVersion, techVersionId = tv.Id }
			)
			.Join(
				Query.All<TechnologyStage>(),
				x => x.techVersionId,
				st => st.TechnologyVersion.Id,
				(x, st) => new { productVersion = x.productVersion, stId = st.Id }
			)
			.Join(
				technologyStageEquipments,
				x => x.stId,
				st => st.Stage.Id,
				(x, st) => x.productVersion.Product
			)
			.Distinct()
			.ToArray();
	}

	public VersionOfControlProgram[] GetPossibleControlProgramVersions(long equipmentId)
	{
		// Programs for which GetActiveVersion returns null are dropped, so the result can be
		// shorter than the list of possible programs.
		return GetPossibleControlPrograms(equipmentId)
			.Select(x => x.GetActiveVersion())
			.Where(x => x != null)
			.ToArray();
	}

	public ProductAndControlProgram[] GetPossibleProductAndControlProgram(long equipmentId, DateTimeOffset? currentTime = null)
	{
		// A null currentTime is passed on unchanged, and the validity filter then uses the
		// provider's time.
		var technologyStageEquipments =
			GetTechnologyStageEquipments(equipmentId, currentTime);
		var result = new List<ProductAndControlProgram>();

		foreach (var technologyStageEquipment in technologyStageEquipments)
		{
			// Runs one query per stage-equipment row, keeping only associations that have a
			// program version.
			var ncProgramEquipmentTechnologyOperationAssociations =
				Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
					.Where(x => x.TechnologyStageEquipment == technologyStageEquipment)
					.Where(x => x.VersionOfControlProgram != null)
					.ToArray();
			foreach (var ncProgramEquipmentTechnologyOperationAssociation in ncProgramEquipmentTechnologyOperationAssociations)
			{
				result.Add(new ProductAndControlProgram(
					ncProgramEquipmentTechnologyOperationAssociation.Operation,
					technologyStageEquipment.Stage.TechnologyVersion,
					ncProgramEquipmentTechnologyOperationAssociation.VersionOfControlProgram
				));
			}
		}
		// Distinct merges entries according to ProductAndControlProgram's own equality.
		return result.Distinct().ToArray();
	}

	public ReferenceBookOfControlPrograms[] GetPossibleControlPrograms(long equipmentId, ProductVersion productVersion)
	{
		return GetControlPrograms(GetTechnologyStageEquipments(productVersion, equipmentId));
	}

	public ReferenceBookOfControlPrograms[] GetPossibleControlPrograms(long equipmentId)
	{
		return GetControlPrograms(GetTechnologyStageEquipments(equipmentId));
	}

	/// <summary>
	/// The programs whose versions the operations of these stage-equipment rows name; Distinct
	/// merges a program reached through several rows or versions.
	/// </summary>
	private static ReferenceBookOfControlPrograms[] GetControlPrograms(TechnologyStageEquipment[] technologyStageEquipments)
	{
		return Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
			.Where(x => technologyStageEquipments.Contains(x.TechnologyStageEquipment))
			.Where(x => x.VersionOfControlProgram != null)
			.Select(x => x.VersionOfControlProgram.ControlProgram)
			.Distinct()
			.ToArray();
	}

	private IQueryable<TechnologyStageEquipment> GetTechnologyStageEquipmentsByEquipment(
		long equipmentId,
		DateTimeOffset? currentTime = null)
	{
		// Filling in the time here means every caller gets a validity filter, even when it passes
		// no time.
		currentTime ??= timeProvider.Now;
		// A row matches if it names the equipment directly, or if the equipment id is among the
		// work centres of the row's group.
		var technologyStageEquipments = Query.All<TechnologyVersion>().FilterValid(currentTime.Value)
			.SelectMany(technology => technology.Stages)
			.SelectMany(stage => stage.StageEquipments)
			.Where(technologyStageEquipment =>
				technologyStageEquipment.Equipment.Id == equipmentId
				|| technologyStageEquipment.Group.WorkCentres.Select(wc => wc.Id).Contains(equipmentId));
		return technologyStageEquipments;
	}

	private TechnologyStageEquipment[] GetTechnologyStageEquipments(
		ProductVersion productVersion,
		long equipmentId)
	{
		TechnologyStageEquipment[] technologyStageEquipments = [];

		// Unavailable equipment yields an empty array, so the public methods return empty results
		// instead of querying.
		if (equipmentDataService.IsAvailableEquipment(equipmentId))
		{
			// This overload has no time parameter, so validity is always checked at the provider's
			// current time.
			technologyStageEquipments = GetTechnologyStageEquipmentsByEquipment(equipmentId)
				.Where(technologyStageEquipment =>
					technologyStageEquipment.Stage.TechnologyVersion.Technology.ProductVersion == productVersion)
				.ToArray();
		}

		return technologyStageEquipments;
	}

	private TechnologyStageEquipment[] GetTechnologyStageEquipments(
		long equipmentId,
		DateTimeOffset? currentTime = null)
	{
		TechnologyStageEquipment[] technologyStageEquipments = [];

		if (equipmentDataService.IsAvailableEquipment(equipmentId))
		{
			technologyStageEquipments = GetTechnologyStageEquipmentsByEquipment(equipmentId, currentTime).ToArray();
		}

		return technologyStageEquipments;
	}

	#region Конструкторы

	public ProductionDataService(
		IEquipmentDataService equipmentDataService,
		IDateTimeOffsetProvider timeProvider)
	{
		this.equipmentDataService = equipmentDataService;
		this.timeProvider = timeProvider;
	}

	#endregion

	/// <summary>
	/// Gates every equipment-based lookup through IsAvailableEquipment.
	/// </summary>
	private readonly IEquipmentDataService equipmentDataService;

	/// <summary>
	/// Supplies the default time for the technology-version validity filter.
	/// </summary>
	private readonly IDateTimeOffsetProvider timeProvider;
}
