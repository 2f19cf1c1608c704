/*
 * Assembles technologies, their versions, stages and operations for the current user, and updates
 * stages and versions from item objects. The Build methods chain from the outside in. A technology
 * is created after a name-uniqueness check, then a version is created for it with the user looked
 * up by the current SID. A stage is added to the version and filled with preparation operations,
 * an NCProgram operation and final operations, in that order. The Ensure methods query stored
 * records and throw InvalidOperationException on a clash.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyBuilder : ITechnologyBuilder
    {
        private readonly IUserStore userStore;
        private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;
        private readonly ICurrentUserProvider userProvider;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly IExtraFieldsService extraFieldsService;

        public TechnologyBuilder(IUserStore userStore, ILifeCycleService<TechnologyVersion> lifeCycleService, ICurrentUserProvider userProvider, ILocalizationService<LocalizationResources> localizer, IExtraFieldsService extraFieldsService)
        {
            this.userStore = userStore;
            this.lifeCycleService = lifeCycleService;
            this.userProvider = userProvider;
            this.localizer = localizer;
            this.extraFieldsService = extraFieldsService;
        }

        /// <summary>
        /// Creates two text operations for the stage, one of type Prepare and one of type
        /// PreparePiece, each named and described by localized strings; the stage goes to each
        /// constructor and nothing is returned.
        /// </summary>
        public void BuildPrepareOperations(TechnologyStage stage)
        {
            var adjustmentBatch = new TextTechnologyOperation(localizer.Translate("adjustmentBatch"), stage)
            {
                Type = TechnologyOperationType.Prepare, Text = localizer.Translate("adjustmentBatchText")
            };

            var adjustmentPiece = new TextTechnologyOperation(localizer.Translate("adjustmentPeice"), stage)
            {
                Type = TechnologyOperationType.PreparePiece, Text = localizer.Translate("adjustmentPeiceText")
            };
        }

        /// <summary>
        /// Creates the closing block: quality control and the final piece operation as
        /// FinalPiece, then the final batch as Final.
        /// </summary>
        public void BuildFinalOperations(TechnologyStage stage)
        {
            var qualityControl = new QualityControlTechnologyOperation(localizer.Translate("qualityControl"), stage)
            {
                Type = TechnologyOperationType.FinalPiece
            };

            var finalPiece = new TextTechnologyOperation(localizer.Translate("finalPeice"), stage)
            {
                Type = TechnologyOperationType.FinalPiece, Text = localizer.Translate("finalPeiceText")
            };

            var finalBatch = new TextTechnologyOperation(localizer.Translate("finalBatch"), stage)
            {
                Type = TechnologyOperationType.Final, Text = localizer.Translate("finalBatchText")
            };
        }

        public Technology BuildEmptyTechnology(string name, ProductVersion productVersion)
        {
            // The check runs first, so a duplicate name throws before any entity is created or any
            // user is looked up.
            EnsureTechnologyNameUnique(name);

            // The user recorded on the technology is the one whose SID the current user provider
            // reports.
            var currentUser = userStore.GetUserBySid<User>(userProvider.GetCurrentUserSid());
            return new Technology(name, productVersion, currentUser);
        }

        public TechnologyVersion BuildSimpleTechnologyAndTechnologyVersion(string name, ProductVersion productVersion)
        {
            ArgumentNullException.ThrowIfNull(productVersion);

            // The result is a new technology whose single version holds one stage built by
            // BuildSimpleStage under the localized "stage1" name.
            var technology = BuildEmptyTechnology(name, productVersion);

            return BuildSimpleTechnologyVersion(technology);
        }

        public TechnologyStage BuildSimpleStage(TechnologyVersion technologyVersion, string stageName, string? description = null)
        {
            ArgumentNullException.ThrowIfNull(technologyVersion);

            // Stage contents are added in sequence: the preparation operations, one NCProgram
            // operation of type MainPiece named by the localized "programProcessing" string, then
            // the final operations.
            var stage = BuildTechnologyStage(technologyVersion, stageName);
            stage.Description = description;

            BuildPrepareOperations(stage);

            var sa = new NCProgramTechnologyOperation(localizer.Translate("programProcessing"), stage)
            {
                Type = TechnologyOperationType.MainPiece
            };


            BuildFinalOperations(stage);

            return stage;
        }

        public TechnologyVersion BuildSimpleTechnologyAndTechnologyVersion(ProductVersion productVersion, VersionOfControlProgram versionOfControlProgram, Equipment[] workCenters, ReferenceBookOfGroupOfWorkingCenters[] equipmentGroups)
        {
            ArgumentNullException.ThrowIfNull(productVersion);
            ArgumentNullException.ThrowIfNull(versionOfControlProgram);

            // Example: product "Shaft" with control program "P1" yields the technology name
            // "Shaft_P1", which must not already exist or BuildEmptyTechnology throws.
            var technologyName = $"{productVersion.Product.Name}_{versionOfControlProgram.ControlProgram.Name}";

            // Unlike the simple overload, this version starts empty and gets exactly one stage
            // built here, so this method sets the stage layout rather than BuildSimpleStage.
            var technologyVersion = BuildEmptyTechnologyAndTechnologyVersion(technologyName, productVersion);
            var stage = BuildTechnologyStage(technologyVersion, localizer.Translate("stage1"));

            // Подготовительные операции.
            BuildPrepareOperations(stage);

            // ОС.
            var programOperation = new NCProgramTechnologyOperation(technologyName, stage)
            {
                Type = TechnologyOperationType.MainPiece
            };
            // Adds one TechnologyStageEquipment on the stage and one association to the control
            // program version for each work center and each equipment group. Both arrays must be
            // non-null, and if both are empty the program operation gets no associations.
            foreach (var equipment in workCenters)
            {
                var techStageEquipment = new TechnologyStageEquipment(stage, equipment);

                programOperation.EquipmentPrograms.Add(new NCProgramEquipmentTechnologyOperationAssociation(programOperation, techStageEquipment, versionOfControlProgram));
            }

            foreach (var equipmentGroup in equipmentGroups)
            {
                var techStageEquipment = new TechnologyStageEquipment(stage, equipmentGroup);

                programOperation.EquipmentPrograms.Add(new NCProgramEquipmentTechnologyOperationAssociation(programOperation, techStageEquipment, versionOfControlProgram));
            }

            // Заключительные операции.
            BuildFinalOperations(stage);

            // The finished version is moved to LifeCycleState.Valid before it is returned.
            lifeCycleService
                .SetLifeCycleState(technologyVersion, LifeCycleState.Valid, false, false);

            return technologyVersion;
        }

        /// <summary>
        /// Creates a version with no stages for the technology, recording the current user.
        /// </summary>
        public TechnologyVersion BuildEmptyTechnologyVersion(Technology technology)
        {
            var currentUser = userStore.GetUserBySid<User>(userProvider.GetCurrentUserSid());
            var technologyVersion = new TechnologyVersion(technology, currentUser);

            return technologyVersion;
        }

        public TechnologyVersion BuildSimpleTechnologyVersion(Technology technology)
        {
            var technologyVersion = BuildEmptyTechnologyVersion(technology);

            BuildSimpleStage(technologyVersion, localizer.Translate("stage1"));

            return technologyVersion;
        }

        /// <summary>
        /// Used by the control-program overload, which adds its own stage instead of the simple
        /// one.
        /// </summary>
        public TechnologyVersion BuildEmptyTechnologyAndTechnologyVersion(string name, ProductVersion productVersion)
        {
            var technology = BuildEmptyTechnology(name, productVersion);

            return BuildEmptyTechnologyVersion(technology);
        }

        public TechnologyStage UpdateStage(TechnologyStageItem technologyStageItem)
        {
            // Looks up the stored stage by the item's id and overwrites only its name and
            // description; other stage data is left as it is.
            var technologyStage = Query.Single<TechnologyStage>(technologyStageItem.Id);

            technologyStage.Name = technologyStageItem.Name;
            technologyStage.Description = technologyStageItem.Description;

            return technologyStage;
        }

        public TechnologyStage BuildTechnologyStage(TechnologyVersion technologyVersion, string stageName)
        {
            return new TechnologyStage(technologyVersion)
            {
                Name = stageName
            };
        }

        public TechnologyVersion UpdateTechnologyVersion(TechnologyVersionItem technologyVersionItem)
        {
            var technologyVersion = Query.SingleOrDefault<TechnologyVersion>(technologyVersionItem.Id);

            // A read-only version keeps its description and activity period, but the extra fields
            // and the life-cycle state below are still applied.
            if (!technologyVersion.IsReadOnly)
            {
                technologyVersion.VersionDescription = technologyVersionItem.VersionDescription;
                technologyVersion.SetActivityPeriod(technologyVersionItem.ActiveFrom, technologyVersionItem.ActiveTo);
            }

            extraFieldsService.FillExtraFields(technologyVersion, technologyVersionItem.ExtraFields);

            // Sets the life-cycle state requested by the item.
            lifeCycleService
                .SetLifeCycleState(technologyVersion, technologyVersionItem.LifeCycleState, true, false);

            return technologyVersion;
        }

        /// <summary>
        /// Throws InvalidOperationException naming the technology if any stored technology already
        /// has this name. Unlike the identifier checks below, an empty name is still queried.
        /// </summary>
        public void EnsureTechnologyNameUnique(string technologyName)
        {
            if (Query.All<Technology>().Where(x => x.Name == technologyName).Any())
            {
                throw new InvalidOperationException($"Technology with name '{technologyName}' already exists.");
            }
        }

        public void EnsureTechnologyExternalIdentifierUnique(string externalIdentifier)
        {
            // Null or empty identifiers count as absent and never conflict, so any number of
            // records may lack one.
            if (String.IsNullOrEmpty(externalIdentifier))
            {
                return;
            }

            if (Query.All<Technology>().Where(x => x.ExternalIdentifier == externalIdentifier).Any())
            {
                throw new InvalidOperationException($"Technology with identifier '{externalIdentifier}' already exists.");
            }
        }

        /// <summary>
        /// Compares only against stored stages, so a technology or operation with the same
        /// identifier does not clash.
        /// </summary>
        public void EnsureTechnologyStageExternalIdentifierUnique(string externalIdentifier)
        {
            if (String.IsNullOrEmpty(externalIdentifier))
            {
                return;
            }

            if (Query.All<TechnologyStage>().Where(x => x.ExternalIdentifier == externalIdentifier).Any())
            {
                throw new InvalidOperationException($"Technology stage with identifier '{externalIdentifier}' already exists.");
            }
        }

        /// <summary>
        /// Compares only against stored operations.
        /// </summary>
        public void EnsureTechnologyOperationExternalIdentifierUnique(string externalIdentifier)
        {
            if (String.IsNullOrEmpty(externalIdentifier))
            {
                return;
            }

            if (Query.All<TechnologyOperation>().Where(x => x.ExternalIdentifier == externalIdentifier).Any())
            {
                throw new InvalidOperationException($"Technology operation with identifier '{externalIdentifier}' already exists.");
            }
        }
    }
}
