/*
 * Defines how a processing program record is mapped to its DTO form, which also carries product
 * information. The entity-side mapping adds no property entries of its own, while the DTO-side
 * mapping lists every copied field explicitly.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    public class ProcessingProgramRecordWithProductMapSetup: MapSetup<ProcessingProgramRecord, ProcessingProgramRecordWithProductDto>
    {
        /// <summary>
        /// Returns whatever the base builder produces when nothing is configured, so no entity
        /// property gets a custom rule here.
        /// </summary>
        public override PropertiesMap<ProcessingProgramRecord,ProcessingProgramRecordWithProductDto> GetEntityPropertiesMapping() =>
                PropertiesMapBuilder().Build();

        /// <summary>
        /// Most fields keep their names, but DTO Channel comes from Number, DriverId from
        /// DriverIdentifier and EventId from DriverStateIdentifier. ProductVersion goes through
        /// SetByMap, a nested mapping, instead of a plain assignment.
        /// </summary>
        public override DtoPropertiesMap<ProcessingProgramRecordWithProductDto, ProcessingProgramRecord> GetMappingToDto()=>
            new DtoPropertiesMapBuilder<ProcessingProgramRecordWithProductDto, ProcessingProgramRecord>()
                .Set(x => x.Id, x => x.Id)
                .Set(x => x.Channel, x => x.Number)
                .Set(x => x.DriverId, x => x.DriverIdentifier)
                .Set(x => x.EventId, x => x.DriverStateIdentifier)
                .Set(x => x.MainProgram, x => x.MainProgram)
                .Set(x => x.ControlProgramTag, x => x.ControlProgramTag)
                .Set(x => x.StartDate, x => x.StartDate)
                .Set(x => x.EndDate, x => x.EndDate)
                .Set(x => x.FinalStatus, x => x.FinalStatus)
                .Set(x => x.MachineTime, x => x.MachineTime)
                .Set(x => x.AssessmentTime, x => x.AssessmentTime)
                .Set(x => x.TotalTime, x => x.TotalTime)
                .Set(x => x.ProductTag, x => x.ProductTag)
                .Set(x => x.TechnologyTag, x => x.TechnologyTag)
                .SetByMap(x => x.ProductVersion, x => x.ProductVersion,false)
                .Build();
                
    }

}
