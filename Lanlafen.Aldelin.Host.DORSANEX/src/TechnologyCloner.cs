/*
 * Builds a deep copy of a technology version. The copy gets a new version for the same technology,
 * its media files and its stages, and each stage carries its equipment, its operations, their
 * media files and their components. Nested objects are made by passing the new owner to each
 * constructor and then discarding the result, so that owner argument is the only link into the
 * copy. Within a stage, equipment is cloned before operations because NC program associations look
 * up the cloned stage equipment.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents the cloner for the <see cref="TechnologyVersion"/> class.
/// </summary>
public class TechnologyCloner : ITechnologyCloner
{
  /// <summary>
  /// Builder that supplies the empty version the clone is filled into; set once in the constructor.
  /// </summary>
  private readonly ITechnologyBuilder technologyBuilder;
  /// <summary>
  /// Copies extra field values from the source version onto the clone once the structure is built.
  /// </summary>
  private readonly IExtraFieldsService extraFieldsService;

  /// <summary>
  /// Clones the specified technology version.
  /// </summary>
  /// <param name="technologyVersion">The technology version to clone.</param>
  /// <exception cref="ArgumentNullException">technologyVersion</exception>
  public TechnologyVersion CloneTechnologyVersion(TechnologyVersion technologyVersion)
  {
    if (technologyVersion == null)
      throw new ArgumentNullException(nameof(technologyVersion));

    // Starts from an empty version of the same technology, so the source version is never changed.
    TechnologyVersion result = technologyBuilder.BuildEmptyTechnologyVersion(technologyVersion.Technology);
    result.SetActivityPeriod(technologyVersion.ActiveFrom, technologyVersion.ActiveTo);
    result.VersionDescription = technologyVersion.VersionDescription;
    result.SetTemplate(technologyVersion.Template);
    CloneMediaFiles(technologyVersion, result);
    CloneTechnologyStages(technologyVersion, result);
    // The destination comes first and the source second, the reverse of the private helpers'
    // (from, to) order.
    extraFieldsService.CloneExtraFieldValues(result, technologyVersion);
    return result;
  }

  private void CloneMediaFiles(IMediaFileOwner from, IMediaFileOwner to)
  {
    foreach (MediaFile sourceFile in from.MediaFiles)
    {
      CloneMediaFile(sourceFile, to);
    }
  }

  private void CloneComponents(TechnologyOperation from, TechnologyOperation to)
  {
    foreach (TechnologyComponent component in from.Components)
    {
      // Only the product, quantity and supplying type are carried over, attached to the
      // destination operation.
      _ = new TechnologyComponent(to, component.Component, component.Quantity, component.SupplyingType);
    }
  }

  private MediaFile CloneMediaFile(MediaFile sourceFile, IMediaFileOwner destinationOwner)
  {
    // Keeps the source storage, order and file name override, so the copy points at the same
    // stored content.
    return new MediaFile(destinationOwner, sourceFile.Storage, sourceFile.Order, sourceFile.FileNameOverride) { Description = sourceFile.Description };
  }


  private void CloneTechnologyStages(TechnologyVersion from, TechnologyVersion to)
  {
    foreach (TechnologyStage stage in from.Stages)
    {
      // Each new stage is created under the destination version before its contents are copied.
      var result = new TechnologyStage(to);
      CloneTechnologyStage(stage, result);
    }
  }

  private void CloneTechnologyStage(TechnologyStage from, TechnologyStage to)
  {
    to.Name = from.Name;
    to.Description = from.Description;
    to.Order = from.Order;
    CloneStageEquipments(from, to);
    CloneOperations(from, to);
  }

  private void CloneStageEquipments(TechnologyStage from, TechnologyStage to)
  {
    foreach (TechnologyStageEquipment stageEquipment in from.StageEquipments)
    {
      // An entry with a group is cloned by group alone, and one without a group by its equipment,
      // the same rule GetStageEquipment uses to find it again.
      if (stageEquipment.Group != null)
      {
        _ = new TechnologyStageEquipment(to, stageEquipment.Group);
      }
      else
      {
        _ = new TechnologyStageEquipment(to, stageEquipment.Equipment);
      }
    }
  }

  private void CloneOperations(TechnologyStage from, TechnologyStage to)
  {
    foreach (TechnologyOperation sourceOperation in from.Operations)
    {
      TechnologyOperation result;
      // Each known subtype is rebuilt with its name and the destination stage, its own data is
      // copied, and then CloneOperation copies the shared fields. Any other runtime type,
      // including a plain TechnologyOperation, throws ArgumentOutOfRangeException.
      switch (sourceOperation)
      {
        case DataInputTechnologyOperation inputOperation:
          var destinationInputOperation = new DataInputTechnologyOperation(inputOperation.Name, to);
          CloneDataInputOperation(inputOperation, destinationInputOperation);
          result = destinationInputOperation;
          break;
        case NCProgramTechnologyOperation ncProgramOperation:
          var destinationNcProgramOperation = new NCProgramTechnologyOperation(ncProgramOperation.Name, to);
          CloneNcProgramOperation(ncProgramOperation, destinationNcProgramOperation);
          result = destinationNcProgramOperation;
          break;
        case QualityControlTechnologyOperation qualityControlOperation:
          var destinationQualityControlOperation = new QualityControlTechnologyOperation(qualityControlOperation.Name, to);
          CloneQualityControlOperation(qualityControlOperation, destinationQualityControlOperation);
          result = destinationQualityControlOperation;
          break;
        case TextTechnologyOperation textOperation:
          var destinationTextOperation = new TextTechnologyOperation(textOperation.Name, to);
          CloneTextOperation(textOperation, destinationTextOperation);
          result = destinationTextOperation;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      CloneOperation(sourceOperation, result);
    }
  }

  private void CloneNcProgramOperation(NCProgramTechnologyOperation from, NCProgramTechnologyOperation to)
  {
    foreach (NCProgramEquipmentTechnologyOperationAssociation equipmentProgram in from.EquipmentPrograms)
    {
      // Associations must point at the cloned stage's equipment, not the source's. This lookup
      // works because CloneStageEquipments has already run for this stage.
      var stageEquipment = GetStageEquipment(to, equipmentProgram.TechnologyStageEquipment);
      _ = new NCProgramEquipmentTechnologyOperationAssociation(to, stageEquipment, equipmentProgram.VersionOfControlProgram);
    }
  }

  private TechnologyStageEquipment GetStageEquipment(NCProgramTechnologyOperation to, TechnologyStageEquipment pattern)
  {
    if (pattern.Group != null)
    {
      // Single throws unless exactly one entry matches. For example, if the stage lists equipment
      // M twice, or never lists M, cloning an NC program for M fails.
      return to.Stage.StageEquipments.Single(x => x.Group == pattern.Group);
    }
    else
    {
      return to.Stage.StageEquipments.Single(x => x.Equipment == pattern.Equipment);
    }
  }

  private void CloneTextOperation(TextTechnologyOperation from, TextTechnologyOperation to)
  {
    to.Text = from.Text;
  }

  private void CloneQualityControlOperation(QualityControlTechnologyOperation from, QualityControlTechnologyOperation to)
  {
  }

  private void CloneDataInputOperation(DataInputTechnologyOperation from, DataInputTechnologyOperation to)
  {
    foreach (TechnologyOperationInputField sourceField in from.Fields)
    {
      switch (sourceField)
      {
        // The indicator case must come before the base-type case, or indicator fields would be
        // caught by it. Indicator fields keep Name, Editable and every equipment and indicator
        // pair.
        case TechnologyOperationInputFieldFromIndicator fromIndicator:
          var destinationField = new TechnologyOperationInputFieldFromIndicator(to)
          {
            Name = fromIndicator.Name,
            Editable = fromIndicator.Editable
          };
          foreach (InputFieldEquipmentIndicator equipmentIndicator in fromIndicator.EquipmentIndicators)
          {
            _ = new InputFieldEquipmentIndicator(equipmentIndicator.Equipment, equipmentIndicator.Indicator, destinationField);
          }

          break;
        // Any other field is rebuilt as a plain input field, and only its name is copied.
        case TechnologyOperationInputField otherField:
          _ = new TechnologyOperationInputField(to)
          {
            Name = otherField.Name
          };
          break;
      }
    }
  }

  private void CloneOperation(TechnologyOperation from, TechnologyOperation to)
  {
    to.Description = from.Description;
    to.Duration = from.Duration;
    to.Order = from.Order;
    to.Type = from.Type;
    // Media files and components hang off each operation, so they are copied per operation after
    // the subtype data.
    CloneMediaFiles(from, to);
    CloneComponents(from, to);
  }

  public TechnologyCloner(ITechnologyBuilder technologyBuilder, IExtraFieldsService extraFieldsService)
  {
    this.technologyBuilder = technologyBuilder;
    this.extraFieldsService = extraFieldsService;
  }
}
