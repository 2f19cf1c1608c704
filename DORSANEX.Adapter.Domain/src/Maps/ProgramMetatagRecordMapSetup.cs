/*
 * Maps program metatag records to and from DTOs, copying Code, Value and Behaviour and linking
 * each metatag to its owning download program record. Inbound, the owner is loaded by the id on
 * OwningProgramRecordDto. Outbound, the owning record is nested through SetByMap.
 */
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;

namespace DORSANEX.Adapter.Domain.Maps;

public class ProgramMetatagRecordMapSetup : MapSetup<ProgramMetatagRecord, ProgramMetatagRecordDto>{
   private readonly IRepository<DownloadProgramRecord> recordsRepository;

   public ProgramMetatagRecordMapSetup(IRepository<DownloadProgramRecord> recordsRepository){
      this.recordsRepository = recordsRepository;
   }

   /// <summary>
   /// OwningProgramRecordDto is dereferenced with no null check, so every incoming DTO must carry
   /// an owner whose Id the repository can look up.
   /// </summary>
   public override PropertiesMap<ProgramMetatagRecord, ProgramMetatagRecordDto> GetEntityPropertiesMapping(){
      return PropertiesMapBuilder()
         .Set(x => x.Code, x => x.Code)
         .Set(x => x.Value, x => x.Value)
         .Set(x => x.Behaviour, x => x.Behaviour)
         .Set(x => x.Record, x => recordsRepository.Get(x.OwningProgramRecordDto.Id))
         .Build();
   }

   public override DtoPropertiesMap<ProgramMetatagRecordDto, ProgramMetatagRecord> GetMappingToDto(){
      return new DtoPropertiesMapBuilder<ProgramMetatagRecordDto, ProgramMetatagRecord>()
         .Set(x => x.Id, x => x.Id)
         .Set(x => x.Code, x => x.Code)
         .Set(x => x.Value, x => x.Value)
         .Set(x => x.Behaviour, x => x.Behaviour)
         .SetByMap(x => x.OwningProgramRecordDto, x => x.Record)
         .Build();
   }
}
