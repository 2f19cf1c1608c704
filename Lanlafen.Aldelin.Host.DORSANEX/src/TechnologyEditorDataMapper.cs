/*
 * Converts between technology domain entities and the editor's data items in both directions.
 * Operations, stages, a nested id tree and stage equipment are read into items for display. Edited
 * input fields are turned back into entity objects. Operation items are built by first choosing a
 * category-specific item from the operation's runtime subtype, then filling in the common fields.
 * Equipment items hide names, groups and departments the user is not allowed to see, using
 * localized placeholder texts. The reverse mapping loads the referenced Equipment and Indicator
 * entities through Query by id.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[IoCBean(typeof(ITechnologyEditorDataMapper))]
public class TechnologyEditorDataMapper: ITechnologyEditorDataMapper
{
    /// <summary>
    /// The subtype-specific part comes first because it creates the item. The common fields are
    /// then set on it. Stage must be non-null, since only its Id is read.
    /// </summary>
    public TechnologyOperationItem GetTechnologyOperationItem(TechnologyOperation operation)
    {
        var item = GetSpecialOperationItem(operation);
        item.Id = operation.Id;
        item.Name = operation.Name;
        item.Description = operation.Description;
        item.Order = operation.Order;
        item.Type = operation.Type;
        // The TimeSpan becomes a millisecond count. For example, 1 minute 30 seconds becomes
        // 90000.
        item.Duration = operation.Duration.TotalMilliseconds;
        item.StageId = operation.Stage.Id;
        item.HasAttachments = operation.MediaFiles.Any();
        return item;
    }

    /// <summary>
    /// Type patterns never match null, so a null operation, like any unlisted subtype, reaches the
    /// default branch and throws.
    /// </summary>
    private TechnologyOperationItem GetSpecialOperationItem(TechnologyOperation technologyOperation) {
        switch(technologyOperation) {
            case DataInputTechnologyOperation dataInput: {
                return new TechnologyOperationItem {
                    Category = TechnologyOperationCategory.DataInput,
                    InputFields = dataInput.Fields
                        .OrderBy(x => x.Id)
                        .Select(GetDataInputTechnologyOperationInputField)
                        .ToArray()
                };
            }
            case NCProgramTechnologyOperation: {
                return new TechnologyOperationItem() {
                    Category = TechnologyOperationCategory.NcProgram
                };
            }
            case QualityControlTechnologyOperation: {
                return new TechnologyOperationItem() {
                    Category = TechnologyOperationCategory.QualityControl
                };
            }
            case TextTechnologyOperation textOperation: {
                return new TechnologyOperationItem() {
                    Category = TechnologyOperationCategory.Text,
                    Text = textOperation.Text
                };
            }
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private DataInputTechnologyOperationInputField GetDataInputTechnologyOperationInputField(
        TechnologyOperationInputField field) {
        // fromIndicator has the derived static type, so the call binds to the more specific
        // overload below and does not recurse into this method.
        switch(field) {
            case TechnologyOperationInputFieldFromIndicator fromIndicator: {
                return GetDataInputTechnologyOperationInputField(fromIndicator);
            }
            default:
                // Plain fields are always read-only, and their EquipmentIndicators is null rather
                // than an empty array.
                return new DataInputTechnologyOperationInputField {
                    Name = field.Name,
                    Editable = false,
                    FromIndicator = false,
                    EquipmentIndicators = null
                };
        }
    }

    private DataInputTechnologyOperationInputField GetDataInputTechnologyOperationInputField(
        TechnologyOperationInputFieldFromIndicator field) {
        // Each equipment-indicator link is reduced to its two ids, the shape the reverse mapping
        // reads back.
        return new DataInputTechnologyOperationInputField {
            Name = field.Name,
            FromIndicator = true,
            Editable = field.Editable,
            EquipmentIndicators = field.EquipmentIndicators
                .Select(x => new Lanlafen.DORSANEX.Host.Contracts.InputFieldEquipmentIndicator {
                    EquipmentId = x.Equipment.Id,
                    IndicatorId = x.Indicator.Id
                }).ToArray()
        };
    }

    /// <summary>
    /// Operations are sorted by Order, and each one goes through the same per-subtype conversion as
    /// GetTechnologyOperationItem.
    /// </summary>
    public TechnologyStageDetailItem GetTechnologyStageDetailItem(TechnologyStage technologyStage) =>
        new TechnologyStageDetailItem {
            Id = technologyStage.Id,
            TechnologyVersionId = technologyStage.TechnologyVersion.Id,
            Description = technologyStage.Description,
            Name = technologyStage.Name,
            Order = technologyStage.Order,
            Operations = technologyStage.Operations
                .OrderBy(x => x.Order)
                .Select(x => GetTechnologyOperationItem(x))
                .ToArray()
        };

    /// <summary>
    /// The technology with its versions, their stages and the stages' operations, each level in its order.
    /// </summary>
    public TechnologyEditorTree GetEditorTree(long technologyId)
    {
        // The tree contains ids only. Versions are sorted by VersionNumber, and stages and
        // operations by Order.
        var technology = Query.Single<Technology>(technologyId);
        return new TechnologyEditorTree {
            Root = new TechnologyEditorTreeNode {
                Id = technology.Id,
                Children = technology.Versions
                    .OrderBy(x => x.VersionNumber)
                    .Select(version => new TechnologyVersionEditorTreeNode {
                        Id = version.Id,
                        Children = version.Stages
                            .OrderBy(x => x.Order)
                            .Select(stage => new TechnologyStageEditorTreeNode {
                                Id = stage.Id,
                                Children = stage.Operations
                                    .OrderBy(x => x.Order)
                                    .Select(operation => new TechnologyOperationEditorTreeNode { Id = operation.Id })
                                    .ToArray<ItemEditorTreeNode>()
                            })
                            .ToArray<ItemEditorTreeNode>()
                    })
                    .ToArray<ItemEditorTreeNode>()
            }
        };
    }

    public TechnologyStageEquipmentBaseItem GetStageEquipmentItem(
        TechnologyStageEquipment technologyStageEquipment, long[] visibleWorkCenters) {
        // A non-null Group makes this a group entry. Each of the group's work centres is masked
        // separately, depending on whether its id is in visibleWorkCenters.
        if(technologyStageEquipment.Group != null) {
            return new TechnologyStageEquipmentGroupItem {
                Id = technologyStageEquipment.Id,
                ObjectKey = technologyStageEquipment.Group.Id,
                Name = technologyStageEquipment.Group.Name,
                Equipments = technologyStageEquipment.Group.WorkCentres
                    .Select(x => GetStageEquipmentItem(x, visibleWorkCenters.Contains(x.Id)))
                    .ToArray()
            };
        }

        // Without a group, Equipment must be set. The link's own Id is written here, while
        // equipment listed inside a group keeps the null Id set by the helper.
        var equipmentItem = GetStageEquipmentItem(technologyStageEquipment.Equipment,
            visibleWorkCenters.Contains(technologyStageEquipment.Equipment.Id));
        equipmentItem.Id = technologyStageEquipment.Id;
        return equipmentItem;
    }

    /// <summary>
    /// For a visible item, Group joins the group names, for example "Lathes, Mills". For a hidden
    /// item, only the number of groups is shown, and Name and Department are replaced by a message
    /// carrying the equipment id.
    /// </summary>
    private TechnologyStageEquipmentItem GetStageEquipmentItem(Equipment equipment, bool isVisibleForUser) {
        return new TechnologyStageEquipmentItem {
            Group = isVisibleForUser
                ? string.Join(", ", equipment.EquipmentGroups.Select(x => x.Name))
                : localizer.Translate("memberOfGroupsCountX", equipment.EquipmentGroups.Count()),
            Id = null,
            ObjectKey = equipment.Id,
            Name = isVisibleForUser
                ? equipment.Name
                : localizer.Translate("hasNoRightsForEquipmentX", equipment.Id),
            Department = isVisibleForUser
                ? equipment.Department.Path
                : localizer.Translate("hasNoRightsForEquipmentX", equipment.Id)
        };
    }

    public TechnologyOperationInputField GetTechnologyOperationInputField(
        DataInputTechnologyOperationInputField field,
        DataInputTechnologyOperation dataInputTechnologyOperation)
    {
        // FromIndicator picks the entity class. Editable is copied only for indicator fields, and
        // plain fields ignore it.
        if(field.FromIndicator) {
            var dataInputField = new TechnologyOperationInputFieldFromIndicator(dataInputTechnologyOperation) {
                Name = field.Name,
                Editable = field.Editable
            };
            // Each link is built with dataInputField as its owner. Its value is not kept here, so
            // any tie to the field comes from that constructor.
            foreach(var equipmentIndicator in field.EquipmentIndicators) {
                new InputFieldEquipmentIndicator(
                    Query.Single<Equipment>(equipmentIndicator.EquipmentId),
                    Query.Single<Indicator>(equipmentIndicator.IndicatorId),
                    dataInputField);
            }
            return dataInputField;
        }
        else {
            // The operation is passed to the constructor, so the new field is created for that
            // operation.
            return new TechnologyOperationInputField(dataInputTechnologyOperation) {
                Name = field.Name
            };
        }
    }

    #region Constructors

        public TechnologyEditorDataMapper(ILocalizationService<LocalizationResources> localizer) {
            this.localizer = localizer;
        }

    #endregion
    #region Per instance data

    /// <summary>
    /// Supplies the localized placeholder texts used for equipment the user cannot see.
    /// </summary>
    private readonly ILocalizationService<LocalizationResources> localizer;

    #endregion
}
