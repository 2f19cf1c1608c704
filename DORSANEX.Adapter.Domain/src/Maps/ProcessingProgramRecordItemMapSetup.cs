/*
 * Maps ProcessingProgramRecordItem to and from its DTO, swapping the property names for date and
 * status in each direction. Going to the entity, the owning record is not copied from the DTO but
 * looked up in the injected repository by the nested program's id. Going to the DTO, the record is
 * turned into OwningProcessingProgram through a nested map.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class ProcessingProgramRecordItemMapSetup : MapSetup<ProcessingProgramRecordItem, ProcessingProgramRecordItemDto>
    {
        /// <summary>
        /// Used only by the entity mapping, to resolve Record from an id.
        /// </summary>
        private readonly IRepository<ProcessingProgramRecord> recordsRepository;
        public override PropertiesMap<ProcessingProgramRecordItem, ProcessingProgramRecordItemDto> GetEntityPropertiesMapping()
        {
            return PropertiesMapBuilder()
                .Set(x => x.Date, x => x.TimeStamp)
                .Set(x => x.Status, x => x.MachineProgramStatus)
                .Set(x => x.Record, x => recordsRepository.Get(x.OwningProcessingProgram.Id))
                .Build();
        }

        public override DtoPropertiesMap<ProcessingProgramRecordItemDto, ProcessingProgramRecordItem> GetMappingToDto()
        {
            return new DtoPropertiesMapBuilder<ProcessingProgramRecordItemDto, ProcessingProgramRecordItem>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.MachineProgramStatus, x => x.Status)
                .Set(x => x.TimeStamp, x => x.Date)
                .SetByMap(x => x.OwningProcessingProgram, x => x.Record, false)
                .Build();
        }

        public ProcessingProgramRecordItemMapSetup(IRepository<ProcessingProgramRecord> recordsRepository)
        {
            this.recordsRepository = recordsRepository;
        }
    }
}
