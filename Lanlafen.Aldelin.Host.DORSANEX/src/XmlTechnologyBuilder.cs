/*
 * Builds new technologies and technology versions from imported XML, and brings existing versions
 * in line with it. Each child collection (stages, operations, media files, work-center links,
 * components, input fields, indicators and control-program links) is reconciled the same way. The
 * current entities are copied to a list, and each XML item either updates and strikes out a
 * matching entity or creates a new one. Whatever is left in the list is then removed through
 * Session.Current. UpdateVersion is the common path for every version change, and it ends by
 * storing the serialized XML as the version's template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Holds no state besides its injected services; all entity changes go through those services and
/// the ambient Session.Current.
/// </summary>
public class XmlTechnologyBuilder
{
    private readonly ITechnologyBuilder technologyDataService;
    private readonly IMediaFileDataService mediaFileService;
    private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;
    private readonly ITechnologyVersionValidator technologyVersionValidator;
    private readonly IExtraFieldsService extraFieldService;

    public XmlTechnologyBuilder(ITechnologyBuilder technologyDataService,
        IMediaFileDataService mediaFileService,
        ILifeCycleService<TechnologyVersion> lifeCycleService,
        ITechnologyVersionValidator technologyVersionValidator,
        IExtraFieldsService extraFieldService)
    {
        this.technologyDataService = technologyDataService;
        this.mediaFileService = mediaFileService;
        this.lifeCycleService = lifeCycleService;
        this.technologyVersionValidator = technologyVersionValidator;
        this.extraFieldService = extraFieldService;
    }

    /// <summary>
    /// Resolves the product version first, so an unknown product or version throws before anything
    /// is built. The external identifier is checked before the entities are created. Extra fields
    /// are filled only after the version update has run.
    /// </summary>
    public TechnologyVersion BuildTechnologyAndTechnologyVersion(XmlTechnology technologyXml)
    {
        var productVersion = XmlTaskHelper.GetProductVersionOrThrow(
            technologyXml.ProducibleItem.ProductCode, technologyXml.ProducibleItem.VersionNumber);
        technologyDataService.EnsureTechnologyExternalIdentifierUnique(technologyXml.ExternalIdentifier);
        // The empty technology is built with the XML name, so if it already carries that name,
        // UpdateTechnology below skips its name-uniqueness check.
        var technologyVersion = technologyDataService.BuildEmptyTechnologyAndTechnologyVersion(technologyXml.Name, productVersion);
        technologyVersion.Technology.ExternalIdentifier = technologyXml.ExternalIdentifier;
        UpdateTechnology(technologyVersion.Technology, technologyXml);
        UpdateVersion(technologyVersion, XmlTechnologyHelper.Convert(technologyXml));
        // ToDictionary throws if two extra fields share a name.
        extraFieldService.FillExtraFields(technologyVersion.Technology, technologyXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));
        return technologyVersion;
    }

    /// <summary>
    /// Adds a version to an existing technology; it goes through UpdateVersion with the structure
    /// check left on.
    /// </summary>
    public TechnologyVersion BuildTechnologyVersion(Technology technology, TechnologyVersionXml technologyVersionXml)
    {
        var technologyVersion = technologyDataService.BuildEmptyTechnologyVersion(technology);
        UpdateVersion(technologyVersion, technologyVersionXml);
        return technologyVersion;
    }

    public void UpdateTechnology(Technology technology, XmlTechnology xmlTechnology)
    {
        // Uniqueness is checked only when the name actually changes, so re-importing under the
        // same name never fails here.
        if (technology.Name != xmlTechnology.Name) {
            technologyDataService.EnsureTechnologyNameUnique(xmlTechnology.Name);
            technology.Name = xmlTechnology.Name;
        }
        technology.Description = xmlTechnology.Description;
    }

    /// <summary>
    /// Applies a version XML to an entity and records the XML as the version's template; callers
    /// pass true to skip the linked-jobs guard.
    /// </summary>
    public void UpdateVersion(TechnologyVersion technologyVersion,
        TechnologyVersionXml technologyVersionXml,
        bool ignoreChangeStructureCheck = false)
    {
        // Throws only when the check is on, the version has jobs and the structure differs.
        // HasJobs runs before the structure comparison and short-circuits it.
        if (!ignoreChangeStructureCheck
            && technologyVersionValidator.HasJobs(technologyVersion)
            && XmlTechnologyHelper.CheckTechnologyVersionStructureChanged(technologyVersion, technologyVersionXml)) {
            throw new InvalidOperationException(
                $"Attempt to change the structure of '{technologyVersion.Name}' technology while there are linked jobs.");
        }

        // The scope covers both the update and SetTemplate and is disposed even if either throws.
        using (new IgnoreReadonlyScope())
        {
            InnerUpdate(technologyVersion, technologyVersionXml);
            // The template is the incoming XML serialized as given, not a snapshot rebuilt from
            // the updated entity.
            var technologyVersionXmlAsString = XmlDorsanexUtility<TechnologyVersionXml>.CreateStringFromXmlContent(technologyVersionXml);
            technologyVersion.SetTemplate(technologyVersionXmlAsString);
        }
    }

    private void InnerUpdate(TechnologyVersion technologyVersion, TechnologyVersionXml technologyVersionXml)
    {
        // Unless the target state is New, the version is first moved to Changing; the state from
        // the XML is applied last, after all children have been reconciled.
        if (technologyVersionXml.State != LifeCycleState.New) {
            lifeCycleService.SetLifeCycleState(technologyVersion, LifeCycleState.Changing, false, true);
        }

        // Working copy of the XML stages: matched ones are removed from it, and what remains
        // afterwards is created as new stages.
        var xmlStages = technologyVersionXml.Stages.ToList();
        foreach (var stage in technologyVersion.Stages) {
            // With orders negated (1,2,3 becomes -1,-2,-3), assigning XML orders in the loop below
            // cannot collide with an order still held by a not-yet-updated stage. The matchers
            // compare with Math.Abs for this reason.
            stage.Order = -stage.Order; // to ensure this is unique
        }
        var removedStages = new List<TechnologyStage>();
        foreach (var stage in technologyVersion.Stages) {
            // Matching searches the full XML array, not the shrinking working list.
            var stageXml = GetStageXml(stage, technologyVersionXml.Stages);
            if (stageXml != null) {
                InnerUpdateStage(stage, stageXml);
                _ = xmlStages.Remove(stageXml);
            }
            else {
                removedStages.Add(stage);
            }
        }
        // Unmatched stages are removed before new ones are created, so their orders and
        // identifiers are out of the way.
        Session.Current.Remove(removedStages);
        foreach (var xmlStage in xmlStages) {
            // Only new stages get an external-identifier uniqueness check; matched stages keep the
            // identifier they already have.
            technologyDataService.EnsureTechnologyStageExternalIdentifierUnique(xmlStage.ExternalIdentifier);
            var newStage = technologyDataService.BuildTechnologyStage(technologyVersion, xmlStage.Name);
            newStage.ExternalIdentifier = xmlStage.ExternalIdentifier;
            InnerUpdateStage(newStage, xmlStage);
        }

        ProcessMediaFiles(technologyVersion, technologyVersionXml.MediaFiles, technologyVersionXml.MediaFilesBody);
        technologyVersion.SetActivityPeriod(technologyVersionXml.ActiveFrom, technologyVersionXml.ActiveTo);
        lifeCycleService.SetLifeCycleState(technologyVersion, technologyVersionXml.State, true, false);
    }

    /// <summary>
    /// Finds the XML stage an existing stage corresponds to, or null, meaning the stage will be
    /// removed. A stage with an external identifier matches by identifier only, with no fallback.
    /// </summary>
    private static XmlTechnologyStage GetStageXml(TechnologyStage stage, XmlTechnologyStage[] stagesXml)
    {
        if (!string.IsNullOrEmpty(stage.ExternalIdentifier))
            return stagesXml.FirstOrDefault(stageXml => stageXml.ExternalIdentifier == stage.ExternalIdentifier);
        // Without an identifier, the first tier is same order, name and description; the second is
        // same order and name, which tolerates an edited description.
        var foundEqualStage = stagesXml.FirstOrDefault(
                                  stageXml => stageXml.Order == Math.Abs(stage.Order) && stageXml.Name == stage.Name && stageXml.Description == stage.Description)
                              ?? stagesXml.FirstOrDefault(
                                  stageXml => stageXml.Order == Math.Abs(stage.Order) && stageXml.Name == stage.Name);
        if (foundEqualStage != null)
            return foundEqualStage;
        // Last tier: same name and description at any order. Candidates needing no update come
        // first, then the one nearest the stage's old order. Example: old order 3 (stored as -3),
        // candidates at 2 and 5 give distances 1 and 2, so order 2 wins; ties go to the earlier
        // XML entry.
        var sameStages = stagesXml.Where(x => x.Name == stage.Name && x.Description == stage.Description);
        var foundSameStageWithoutChanges = sameStages.Where(x => !XmlTechnologyHelper.CheckStageNeedUpdate(stage, x)).OrderBy(st => Math.Abs(Math.Abs(stage.Order) - st.Order)).FirstOrDefault()
                                           ?? sameStages.OrderBy(st => Math.Abs(Math.Abs(stage.Order) - st.Order)).FirstOrDefault();
        return foundSameStageWithoutChanges;
    }

    #region Stage

    /// <summary>
    /// Writing the XML order here also undoes the negation. Work centers are processed before
    /// operations because program associations look up the stage's work-center links.
    /// </summary>
    private void InnerUpdateStage(TechnologyStage stage, XmlTechnologyStage xmlStage)
    {
        stage.Name = xmlStage.Name;
        stage.Description = xmlStage.Description;
        stage.Order = xmlStage.Order;

        ProcessMediaFiles(stage, xmlStage.MediaFiles, xmlStage.MediaFilesBody);
        ProcessStageWorkCenters(stage, xmlStage);
        ProcessOperations(stage, xmlStage);
    }

    /// <summary>
    /// Reconciles an owner's media files with the listed names. Orders are 1-based list positions.
    /// A name with no body in the dictionary gets empty content.
    /// </summary>
    private void ProcessMediaFiles(IMediaFileOwner mediaFilesOwner, string[] processedMediaFiles, Dictionary<string, byte[]> processedMediaFileBodies)
    {
        var existedFiles = mediaFilesOwner.MediaFiles.ToList();
        // If the name array is null, the comparison is false, the loop is skipped, and every
        // existing file is removed below.
        for (var i = 0; i < processedMediaFiles?.Length; i++)
        {
            var file = processedMediaFiles[i];
            var fileData = processedMediaFileBodies.TryGetValue(file, out var body) ? body : Array.Empty<byte>();
            ProcessMediaFile(mediaFilesOwner, mediaFilesOwner.MediaFiles, existedFiles, file, fileData, i + 1);
        }
        // Files not claimed by any listed name are removed.
        Session.Current.Remove(existedFiles);
    }

    /// <summary>
    /// Reuses an existing file with the same content hash whose override name is this name or
    /// empty. Otherwise it creates a new file, replacing any same-named file with different
    /// content.
    /// </summary>
    private void ProcessMediaFile(IMediaFileOwner owner, DORSANEXEntitySet<MediaFile> ownerSet, List<MediaFile> existedFiles, string file, byte[] fileData, int order)
    {
        var hash = FileHelper.CalculateHash(fileData);
        // Directory parts are dropped, so "img/a.png" is matched and stored as "a.png".
        file = Path.GetFileName(file);
        var existedFile = existedFiles.FirstOrDefault(f => f.Storage.Hash == hash && (f.FileNameOverride == file || f.FileNameOverride == null || f.FileNameOverride == string.Empty));
        if (existedFile == null)
        {
            existedFile = existedFiles.FirstOrDefault(f => f.FileNameOverride == file);
            if (existedFile != null)
            {
                // A same-named file with other content is deleted and saved at once, before its
                // replacement is created.
                _ = existedFiles.Remove(existedFile);
                existedFile.Remove();
                Session.Current.SaveChanges();
            }
            // Only reused files get the order argument; a new file keeps whatever CreateMediaFile
            // gives it.
            existedFile = mediaFileService.CreateMediaFile(owner, file, fileData);
            _ = ownerSet.Add(existedFile);
        }
        else
        {
            existedFile.Order = order;
            // Striking out the reused file keeps it from the cleanup and from matching a second
            // name.
            _ = existedFiles.Remove(existedFile);
        }
    }

    /// <summary>
    /// EquipmentImportXml entries link to a single work center by equipment name; other entries
    /// link to a work-center group by group name.
    /// </summary>
    private static void ProcessStageWorkCenters(TechnologyStage stage, XmlTechnologyStage xmlStage)
    {
        var workCentersConnections = stage.StageEquipments.ToList();
        foreach (var xmlEquipment in xmlStage.Equipments)
        {
            var workCenter = xmlEquipment is EquipmentImportXml
                ? workCentersConnections.FirstOrDefault(i => i.Equipment != null && i.Equipment.Name == xmlEquipment.Name)
                : workCentersConnections.FirstOrDefault(i => i.Group != null && i.Group.Name == xmlEquipment.Name);
            if (workCenter == null)
            {
                if (xmlEquipment is EquipmentImportXml)
                {
                    // Unknown names throw here, so one bad reference aborts the whole update.
                    var equipment = XmlTaskHelper.GetWorkCenterOrThrow(xmlEquipment.Name);
                    workCenter = new TechnologyStageEquipment(stage, equipment);
                }
                else
                {
                    var group = XmlTaskHelper.GetWorkCentersGroupOrThrow(xmlEquipment.Name);
                    workCenter = new TechnologyStageEquipment(stage, group);
                }
            }
            else
            {
                _ = workCentersConnections.Remove(workCenter);
            }
        }
        // Links that no XML entry claimed are removed from the stage.
        Session.Current.Remove(workCentersConnections);
    }
    #endregion

    #region Operations

    /// <summary>
    /// Same negate, match, remove and create sequence as for stages, applied to one stage's
    /// operations.
    /// </summary>
    private void ProcessOperations(TechnologyStage stage, XmlTechnologyStage stageXml)
    {
        var xmlOperations = stageXml.Operations.ToList();
        foreach (var operation in stage.Operations) {
            operation.Order = -operation.Order; // to ensure this is unique
        }
        var removedOperations = new List<TechnologyOperation>();
        foreach (var operation in stage.Operations) {
            var operationXml = GetOperationXml(operation, stageXml.Operations);
            if (operationXml != null) {
                InnerUpdateOperation(operation, operationXml);
                _ = xmlOperations.Remove(operationXml);
            }
            else {
                removedOperations.Add(operation);
            }
        }
        Session.Current.Remove(removedOperations);
        foreach (var xmlOperation in xmlOperations) {
            technologyDataService.EnsureTechnologyOperationExternalIdentifierUnique(xmlOperation.ExternalIdentifier);
            var newOperation = InnerCreateOperation(stage, xmlOperation);
            newOperation.ExternalIdentifier = xmlOperation.ExternalIdentifier;
            InnerUpdateOperation(newOperation, xmlOperation);
        }
    }

    /// <summary>
    /// Maps an existing operation to its XML entry, or null, meaning it will be removed. As with
    /// stages, an external identifier allows no fallback.
    /// </summary>
    private static XmlTechnologyOperation GetOperationXml(TechnologyOperation operation, XmlTechnologyOperation[] operationsXml)
    {
        if (!string.IsNullOrEmpty(operation.ExternalIdentifier))
            return operationsXml.FirstOrDefault(operationXml => operationXml.ExternalIdentifier == operation.ExternalIdentifier);
        // below are methods to identify operation as "updated operation" rather than "removed operation + new operation"
        return operationsXml.FirstOrDefault(
                   operationXml => operationXml.Order == Math.Abs(operation.Order) && operationXml.Name == operation.Name && operationXml.Type == operation.Type
                                   && operationXml.Duration == operation.Duration && operationXml.Description == operation.Description)
               ?? operationsXml.FirstOrDefault(operationXml => operationXml.Order == Math.Abs(operation.Order) && operationXml.Name == operation.Name && operationXml.Type == operation.Type)
               ?? operationsXml.FirstOrDefault(operationXml => operationXml.Name == operation.Name && operationXml.Type == operation.Type && operationXml.Duration == operation.Duration)
               ?? operationsXml.FirstOrDefault(operationXml => operationXml.Name == operation.Name && operationXml.Type == operation.Type);
    }

    private static TechnologyOperation InnerCreateOperation(TechnologyStage stage, XmlTechnologyOperation xmlOperation)
    {
        return xmlOperation switch {
            XmlDataInputTechnologyOperation dataOp => new DataInputTechnologyOperation(dataOp.Name, stage),
            XmlNcProgramTechnologyOperation ncProg => new NCProgramTechnologyOperation(ncProg.Name, stage),
            XmlQualityControlTechnologyOperation qualityOp => new QualityControlTechnologyOperation(qualityOp.Name, stage),
            XmlTextTechnologyOperation textOp => new TextTechnologyOperation(textOp.Name, stage),
            _ => throw new NotSupportedException(xmlOperation.GetType().Name)
        };
    }

    /// <summary>
    /// Common fields are copied for every type; type-specific data is handled per XML subtype, and
    /// quality-control operations have no extra step.
    /// </summary>
    private void InnerUpdateOperation(TechnologyOperation operation, XmlTechnologyOperation operationXml)
    {
        operation.Name = operationXml.Name;
        operation.Description = operationXml.Description;
        operation.Duration = operationXml.Duration;
        operation.Type = operationXml.Type;
        operation.Order = operationXml.Order;
        switch (operationXml)
        {
            case XmlDataInputTechnologyOperation dataOp:
                ProcessInputFields(operation, dataOp);
                break;
            case XmlNcProgramTechnologyOperation ncProg:
                ProcessProgramAssociations(operation, ncProg);
                break;
            // The cast assumes the matched entity is a TextTechnologyOperation; any other entity
            // type raises InvalidCastException.
            case XmlTextTechnologyOperation textOp:
                ((TextTechnologyOperation)operation).Text = textOp.Text;
                break;
        }
        ProcessMediaFiles(operation, operationXml.MediaFiles, operationXml.MediaFilesBody);
        ProcessComponents(operationXml, operation);
    }

    /// <summary>
    /// Each product code must resolve, or it throws. A component with the same product, quantity
    /// and supplying type is preferred over one with the same product only, so unchanged rows are
    /// reused first.
    /// </summary>
    private static void ProcessComponents(XmlTechnologyOperation xmlOperation, TechnologyOperation operation)
    {
        var components = operation.Components.ToList();
        foreach (var xmlComponent in xmlOperation.Components)
        {
            var component = XmlTaskHelper.GetProductOrThrow(xmlComponent.Component.ProductCode);
            // ReferenceEquals compares the loaded product instances, so it relies on both coming
            // from the same session.
            var dsuComponent = components.FirstOrDefault(c => ReferenceEquals(c.Component, component) && c.Quantity == xmlComponent.Quantity && c.SupplyingType == xmlComponent.SupplyingType)
                               ?? components.FirstOrDefault(c => ReferenceEquals(c.Component, component));
            if (dsuComponent != null)
            {
                dsuComponent.Quantity = xmlComponent.Quantity;
                dsuComponent.SupplyingType = xmlComponent.SupplyingType;
                _ = components.Remove(dsuComponent);
            }
            else
            {
                dsuComponent = new TechnologyComponent(operation, component, xmlComponent.Quantity, xmlComponent.SupplyingType);
            }
        }
        // Components whose product no longer appears, or that were extra duplicates, are removed.
        Session.Current.Remove(components);
    }

    /// <summary>
    /// Fields are matched by name only; an existing field with that name is kept as is, and its
    /// Editable flag and indicators are not changed.
    /// </summary>
    private static void ProcessInputFields(TechnologyOperation operation, XmlDataInputTechnologyOperation xmlDataInputTechnologyOperation)
    {
        var dataOp = (DataInputTechnologyOperation)operation;
        var fields = dataOp.Fields.ToList();
        foreach (var iField in xmlDataInputTechnologyOperation.InputFields)
        {
            var field = fields.FirstOrDefault(f => f.Name == iField.Name);
            if (field != null)
            {
                _ = fields.Remove(field);
                continue;
            }
            field = iField is XmlInputFieldFromIndicator xmlIndicatorField
                ? new TechnologyOperationInputFieldFromIndicator(dataOp) {
                    Name = iField.Name,
                    Editable = xmlIndicatorField.Editable
                }: new TechnologyOperationInputField(dataOp) {
                    Name = iField.Name
                };
            // Indicator links are filled only for newly created indicator fields.
            if (iField is XmlInputFieldFromIndicator xmlFieldFromIndicator && field is TechnologyOperationInputFieldFromIndicator indicatorField)
            {
                ProcessFieldIndicators(xmlFieldFromIndicator, indicatorField);
            }
        }
        Session.Current.Remove(fields);
    }

    /// <summary>
    /// Indicator links are matched by equipment id; a match gets its indicator replaced, and each
    /// other entry creates a new link.
    /// </summary>
    private static void ProcessFieldIndicators(XmlInputFieldFromIndicator xmlIndicatorField,
        TechnologyOperationInputFieldFromIndicator indicatorField)
    {
        var indicators = indicatorField.EquipmentIndicators.ToList();
        foreach (var indicator in xmlIndicatorField.EquipmentIndicators) {
            var newIndicator = indicators.FirstOrDefault(i => i.Equipment.Id == indicator.EquipmentId);
            if (newIndicator != null) {
                // Indicators and equipment are looked up by id in the current session.
                newIndicator.Indicator = Session.Current.Query.SingleOrDefault<Indicator>(indicator.IndicatorId);
                _ = indicators.Remove(newIndicator);
            }
            else {
                _ = new InputFieldEquipmentIndicator(
                    Session.Current.Query.SingleOrDefault<Equipment>(indicator.EquipmentId),
                    Session.Current.Query.SingleOrDefault<Indicator>(indicator.IndicatorId),
                    indicatorField);
            }
        }
        Session.Current.Remove(indicators);
    }

    /// <summary>
    /// Associations are matched by the equipment or group name on their stage link; the program
    /// must resolve to an active version before either branch runs.
    /// </summary>
    private static void ProcessProgramAssociations(TechnologyOperation operation, XmlNcProgramTechnologyOperation xmlOperation)
    {
        var ncOperation = (NCProgramTechnologyOperation)operation;
        var programs = ncOperation.EquipmentPrograms.ToList();
        foreach (var xmlAssociation in xmlOperation.ControlPrograms)
        {
            var association = xmlAssociation.Equipment is EquipmentImportXml
                ? programs.FirstOrDefault(a => a.TechnologyStageEquipment.Equipment != null && a.TechnologyStageEquipment.Equipment.Name == xmlAssociation.Equipment.Name)
                : programs.FirstOrDefault(a => a.TechnologyStageEquipment.Group != null && a.TechnologyStageEquipment.Group.Name == xmlAssociation.Equipment.Name);
            var program = XmlTaskHelper.GetActiveControlProgramVersionOrThrow(xmlAssociation.ControlProgramName);
            if (association != null)
            {
                association.VersionOfControlProgram = program;
                _ = programs.Remove(association);
            }
            else
            {
                // A new association needs the equipment or group to be linked to the stage
                // already, which ProcessStageWorkCenters does first. Otherwise the error below is
                // thrown.
                var toStageEquipment = xmlAssociation.Equipment is EquipmentImportXml
                    ? operation.Stage.StageEquipments.FirstOrDefault(e => e.Equipment != null && e.Equipment.Name == xmlAssociation.Equipment.Name)
                    : operation.Stage.StageEquipments.FirstOrDefault(e => e.Group != null && e.Group.Name == xmlAssociation.Equipment.Name);
                if (toStageEquipment != null)
                {
                    association = new NCProgramEquipmentTechnologyOperationAssociation(ncOperation, toStageEquipment, program);
                    continue;
                }
                throw new InvalidOperationException($"Work center or group '{xmlAssociation.Equipment.Name}' is not assigned for stage '{operation.Stage.Name}' of technology '{operation.Stage.TechnologyVersion.Name}'");
            }
        }
        // Associations not present in the XML are removed.
        Session.Current.Remove(programs);
    }
    #endregion
}
