/*
 * Builds technologies, versions and stages for a product version in empty or simple form, updates
 * versions and stages from their item models, and checks that technology names and external
 * identifiers are unique.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ITechnologyBuilder
	{
		Technology BuildEmptyTechnology(string name, ProductVersion productVersion);
		TechnologyVersion BuildEmptyTechnologyAndTechnologyVersion(string name, ProductVersion productVersion);
		TechnologyVersion BuildSimpleTechnologyAndTechnologyVersion(string name, ProductVersion productVersion);
		/// <summary>
		/// This overload also takes a control program version and arrays of equipment and equipment
		/// groups.
		/// </summary>
		TechnologyVersion BuildSimpleTechnologyAndTechnologyVersion(ProductVersion productVersion, VersionOfControlProgram versionOfControlProgram, Equipment[] equipments, ReferenceBookOfGroupOfWorkingCenters[] equipmentGroups);

		/// <summary>
		/// These build a version under an existing technology instead of creating a new technology.
		/// </summary>
		TechnologyVersion BuildEmptyTechnologyVersion(Technology technology);
		TechnologyVersion BuildSimpleTechnologyVersion(Technology technology);
		TechnologyVersion UpdateTechnologyVersion(TechnologyVersionItem technologyVersionItem);

		TechnologyStage BuildTechnologyStage(TechnologyVersion technologyVersion, string stageName);
		/// <summary>
		/// The description is optional and defaults to null.
		/// </summary>
		TechnologyStage BuildSimpleStage(TechnologyVersion technologyVersion, string stageName, string description = null);
		TechnologyStage UpdateStage(TechnologyStageItem technologyStageItem);

		void EnsureTechnologyNameUnique(string technologyName);
		void EnsureTechnologyExternalIdentifierUnique(string externalIdentifier);
		void EnsureTechnologyStageExternalIdentifierUnique(string externalIdentifier);
		void EnsureTechnologyOperationExternalIdentifierUnique(string externalIdentifier);
	}
}
