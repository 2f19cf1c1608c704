/*
 * Turns a convee's queue, techprocess stages and final product into flat info records for product
 * listings. GetStagesInfoFromConvee makes one entry per techprocess stage, pairing the stage's
 * first equipment with the total duration of its operations. ConveeProductInfo.Create stores that
 * array in StagesInfo. GetStagesInfoFromConvees then merges the StagesInfo of many products into
 * one entry per piece of equipment.
 */
using System;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ConveeExtensions
{
  /// <summary>
  /// Keeps stage order; a stage with no equipment gets the default EquipmentIdent, and only the
  /// first equipment of a stage is used.
  /// </summary>
  public static ConveeStagesInfo[] GetStagesInfoFromConvee(this Convee convee)
  {
    return
      convee
          .Queue
          .Techprocess
          .Stages
          .Select(st =>
            new ConveeStagesInfo(
              (
                from eq in st.StageEquipments
                select new EquipmentIdent {Id = eq.Equipment.Id, Name = eq.Equipment.Name}
              ).FirstOrDefault(),
              st.Operations.AsEnumerable().Select(op => op.Duration).DefaultIfEmpty(
                TimeSpan.Zero).Sum(d => d))).ToArray();
  }

  /// <summary>
  /// Not an extension method; it takes the products' StagesInfo arrays and yields one entry per
  /// distinct equipment.
  /// </summary>
  public static EquipmentStagesInfo[] GetStagesInfoFromConvees(ConveeProductInfo[] convees)
  {
    // Stages with null equipment are dropped; groups keep first-appearance order, and only the
    // first stage's duration is kept, so equipment seen with 10 and then 20 minutes gives 10.
    return convees.SelectMany(p => p.StagesInfo.Where(ss => ss.equipment != null)).GroupBy(ss => ss.equipment)
                  .Select(ss => new EquipmentStagesInfo(ss.Key, ss.First().duration)).ToArray();
  }
}

/// <summary>
/// Product info for one convee, extending ProductInfo with the convee id, a duration and the
/// per-stage info.
/// </summary>
public record class ConveeProductInfo : ProductInfo
{
  public Guid ConveeId { get; init; }

  /// <summary>
  /// Create does not set this, so it stays TimeSpan.Zero until a caller assigns it.
  /// </summary>
  public TimeSpan Duration { get; set; }

  public ConveeStagesInfo[] StagesInfo { get; init; }

  public static ConveeProductInfo Create(Convee convee, DateTimeOffset activeFrom)
  {
    // ActiveTo starts equal to ActiveFrom, so a fresh record covers a zero-length period.
    var activeTo = activeFrom;
    // Expects convee.Queue and its Techprocess to be non-null. When FinalProduct is present, its
    // NomenclatureItem, Placement and StructureUnit, and Bunker.Type when a Bunker exists, must
    // also be non-null. Only Bunker, Owner and PackageType are checked for null and mapped to
    // null.
    var conveeProductInfo = new ConveeProductInfo
    {
      ConveeId = convee.Id,
      StagesInfo = convee.GetStagesInfoFromConvee(),
      ActiveFrom = activeFrom,
      ActiveTo = activeTo,
      Lot = new ProductInfo.LotInfo
      {
        Id = convee.Queue.Id,
        Letter = convee.Queue.Letter,
        Number = convee.Queue.Number,
      },
      Techprocess = new ProductInfo.TechprocessInfo
      {
        Id = convee.Queue.Techprocess.Id,
        Number = convee.Queue.Techprocess.UId,
        Name = convee.Queue.Techprocess.Name,
        IsProduct = convee.Queue.Techprocess.IsProduct,
      },
      Final = convee.FinalProduct != null
        ? new ConveeFinalProductInfo
        {
          Id = convee.FinalProduct.Id,
          Barcode = convee.FinalProduct.NomenclatureItem.Code,
          Number = convee.FinalProduct.Number,
          Placement = convee.FinalProduct.Placement.Name,
          Weight = convee.FinalProduct.Weight,
          Bunker = convee.FinalProduct.Bunker != null
            ? new FinalProductInfo.BunkerInfo
            {
              Id = convee.FinalProduct.Bunker.Id,
              Number = convee.FinalProduct.Bunker.Number,
              Name = convee.FinalProduct.Bunker.Name,
              Weight = convee.FinalProduct.Bunker.Weight,
              MaxQuantity = convee.FinalProduct.Bunker.MaxQuantity,
              Type = new FinalProductInfo.BunkerInfo.TypeInfo
              {
                Id = convee.FinalProduct.Bunker.Type.Id,
                Code = convee.FinalProduct.Bunker.Type.Code,
                Name = convee.FinalProduct.Bunker.Type.Name,
                Description = convee.FinalProduct.Bunker.Type.Description,
              },
            }
            : null,
          NomenclatureItem = new ConveeFinalProductInfo.NomenclatureItemInfo
          {
            Id = convee.FinalProduct.NomenclatureItem.Id,
            Name = convee.FinalProduct.NomenclatureItem.Name,
            FullName = convee.FinalProduct.NomenclatureItem.FullName,
            Code = convee.FinalProduct.NomenclatureItem.Code,
            ClassCode = convee.FinalProduct.NomenclatureItem.ClassCode,
            PackageTypeName = convee.FinalProduct.NomenclatureItem.PackageType?.Name,
          },
          Owner = convee.FinalProduct.Owner != null
            ? new FinalProductInfo.LegalEntityInfo
            {
              Id = convee.FinalProduct.Owner.Id,
              Name = convee.FinalProduct.Owner.Name,
              FullName = convee.FinalProduct.Owner.FullName,
            }
            : null,
          StructureUnit = new FinalProductInfo.StructureUnitInfo
          {
            Id = convee.FinalProduct.StructureUnit.Id,
            Complete = convee.FinalProduct.StructureUnit.Complete,
            Name = convee.FinalProduct.StructureUnit.Name,
            CodedName = convee.FinalProduct.StructureUnit.CodedName,
            FullName = convee.FinalProduct.StructureUnit.FullName,
            Code = convee.FinalProduct.StructureUnit.Code,
            ProductSampleNumber = convee.FinalProduct.StructureUnit.ProductSampleNumber,
            InventoryNumber = convee.FinalProduct.StructureUnit.InventoryNumber,
          },
        }
        : null,
    };
    return conveeProductInfo;
  }
}
