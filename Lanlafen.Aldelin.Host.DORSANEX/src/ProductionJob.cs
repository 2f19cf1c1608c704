/*
 * A job that produces a product version in a planned count, carrying a batch number, actual
 * quantity, outputs, component reservations and underproduction details. Update rewrites the order
 * data only while the job is Draft or ReadyForProduction, and it checks that any technology stage
 * given belongs to the product version given. The internal constructor starts with an empty
 * ActualQuantity.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [EntityType]
  public class ProductionJob : Job
  {
    [Field]
    public string BatchNumber { get; set; }

    [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    public decimal PlannedCount { get; set; }

    [Field]
    public int PrevMachineStatisticsTotalCount { get; set; }

    [Field]
    public int MachineStatisticsCount { get; set; }

    [Field]
    public ProductVersion ProductVersion { get; set; }

    [Field]
    public QuantityField ActualQuantity { get; set; }

    [Field]
    [Association(PairTo = "Job", OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Deny)]
    public DORSANEXEntitySet<OperatorEquipmentJobOutput> JobOutputs { get; set; }

    [Field]
    public ProductionType ProductionType { get; set; }

    [Field]
    public UnderproductionReason UnderproductionReason { get; set; }

    [Field]
    public string UnderproductionComment { get; set; }

    [Field]
    public DORSANEXEntitySet<JobComponentReservation> ComponentReservation { get; set; }

    /// <summary>
    /// Both values are overwritten together, so passing a null comment clears an earlier one.
    /// </summary>
    public void SetUnderproductionReason(UnderproductionReason reason, string comment)
    {
      UnderproductionReason = reason;
      UnderproductionComment = comment;
    }

    protected override string AliveObjectToString()
    {
      return ResourceManager.GetString("orderX", Name);
    }

    public void Update(ProductionType productionType, string order, string batchNumber, ProductVersion productVersion, TechnologyStage technologyStage, decimal count, string comment)
    {
      // Any other status throws with a localized message naming the current status, before
      // anything is changed.
      if (Status != JobStatus.Draft && Status != JobStatus.ReadyForProduction)
        throw new InvalidOperationException(ResourceManager.GetString("cantChangeOrderInStateX", Status.GetName()));

      // There are four cases: no product and no stage clears the stage; a stage without a product
      // throws; a product without a stage clears the stage; and when both are given, the stage's
      // technology must produce that product.
      if (productVersion == null && technologyStage == null)
        TechnologyStage = null;
      else if (productVersion == null && technologyStage != null)
        throw new InvalidOperationException("Technology is specified but product version is not specified");
      else if (productVersion != null && technologyStage == null)
        TechnologyStage = null;
      else if (productVersion != null && technologyStage != null)
      {
        if (technologyStage.TechnologyVersion.Technology.ProductVersion != productVersion)
          throw new InvalidOperationException("Technology does not produce this product.");

        if (technologyStage != TechnologyStage)
          TechnologyStage = technologyStage;
      }

      // These fields are set only after the stage checks pass, so a rejected stage leaves the
      // whole job unchanged; Name takes the order argument.
      ProductionType = productionType;
      Name = order;
      BatchNumber = batchNumber;
      PlannedCount = count;
      ProductVersion = productVersion;
      Comment = comment;
    }

    internal ProductionJob()
    {
      ActualQuantity = new QuantityField();
    }
  }
}
