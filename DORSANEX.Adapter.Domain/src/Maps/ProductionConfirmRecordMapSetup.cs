/*
 * Converts production confirmation records between entity and DTO in both directions. Incoming
 * DTOs carry only ids for equipment and processing records, so the constructor-injected
 * repositories load those entities when the entity is built. Outgoing DTOs nest them through
 * SetByMap. Several fields change name across the boundary: Accepted and AcceptedQuantity,
 * Rejected and RejectedQuantity, Undefined and UnknownQuantity, Channel and Number.
 */
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;

namespace DORSANEX.Adapter.Domain.Maps;

public class ProductionConfirmRecordMapSetup : MapSetup<ProductionConfirmRecord, ProductionConfirmRecordDto>{
   private readonly IRepository<Equipment> equipments;
   private readonly IRepository<ProcessingProgramRecord> processingRecords;

   public ProductionConfirmRecordMapSetup(IRepository<Equipment> equipments, IRepository<ProcessingProgramRecord> processingRecords){
      this.equipments = equipments;
      this.processingRecords = processingRecords;
   }

   /// <summary>
   /// A null Equipment or ProcessingRecord on the DTO yields a null reference on the entity with no
   /// repository call. Otherwise the nested Id is looked up: for example, an Equipment with Id 5
   /// becomes equipments.Get(5).
   /// </summary>
   public override PropertiesMap<ProductionConfirmRecord, ProductionConfirmRecordDto> GetEntityPropertiesMapping(){
      return PropertiesMapBuilder()
         .Set(x => x.AcceptedQuantity, x => x.Accepted)
         .Set(x => x.CuttingTime, x => x.CuttingTime)
         .Set(x => x.Equipment, x => x.Equipment == null
            ? null
            : equipments.Get(x.Equipment.Id))
         .Set(x => x.Number, x => x.Channel)
         .Set(x => x.ProgramRecord, x => x.ProcessingRecord == null
            ? null
            : processingRecords.Get(x.ProcessingRecord.Id))
         .Set(x => x.RejectedQuantity, x => x.Rejected)
         .Set(x => x.ReleaseCountingType, x => x.ReleaseCountingType)
         .Set(x => x.TimeStamp, x => x.TimeStamp)
         .Set(x => x.TotalNumberOfMachinedParts, x => x.TotalNumberOfMachinedParts)
         .Set(x => x.UnknownQuantity, x => x.Undefined)
         .Build();
   }

   /// <summary>
   /// Only ProcessingRecord passes isNullable: true, so ProgramRecord may be absent on the entity,
   /// while Equipment is mapped without that flag.
   /// </summary>
   public override DtoPropertiesMap<ProductionConfirmRecordDto, ProductionConfirmRecord> GetMappingToDto(){
      return new DtoPropertiesMapBuilder<ProductionConfirmRecordDto, ProductionConfirmRecord>()
         .Set(x => x.Id, x => x.Id)
         .Set(x => x.Accepted, x => x.AcceptedQuantity)
         .Set(x => x.CuttingTime, x => x.CuttingTime)
         .Set(x => x.Channel, x => x.Number)
         .Set(x => x.Rejected, x => x.RejectedQuantity)
         .Set(x => x.ReleaseCountingType, x => x.ReleaseCountingType)
         .Set(x => x.TimeStamp, x => x.TimeStamp)
         .Set(x => x.TotalNumberOfMachinedParts, x => x.TotalNumberOfMachinedParts)
         .Set(x => x.Undefined, x => x.UnknownQuantity)
         .SetByMap(x => x.Equipment, x => x.Equipment)
         .SetByMap(x => x.ProcessingRecord, x => x.ProgramRecord, isNullable: true)
         .Build();
   }
}
