/*
 * Maps processing program records between the domain entity and its DTO in both directions, with
 * renamed fields such as Channel to Number and EventId to DriverStateIdentifier. Mapping from the
 * DTO turns each nested reference into an entity fetched by Id from one of four injected
 * repositories. The constructor supplies those repositories, which the mapping expressions read
 * whenever they run.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps;

public class ProcessingProgramRecordMapSetup :
    MapSetup<ProcessingProgramRecord, ProcessingProgramRecordDto>
{
    /// <summary>
    /// Read only by the lambdas in GetEntityPropertiesMapping, so each must be set before that map
    /// is evaluated.
    /// </summary>
    private readonly IRepository<TechnologyOperation> technologyOperationRepository;
    private readonly IRepository<ProductVersion> productVersionRepository;
    private readonly IRepository<VersionOfControlProgram> programVersionRepository;
    private readonly IRepository<TechnologyVersion> technologyVersionRepository;

    /// <summary>
    /// Builds the DTO-to-entity map, in which each Set pairs an entity property with an expression
    /// over the DTO; Id has no entry here, unlike the DTO map.
    /// </summary>
    public override PropertiesMap<ProcessingProgramRecord, ProcessingProgramRecordDto> GetEntityPropertiesMapping()
    {
        // The null check comes before Trim so that a missing tag stays null, while " P12 " becomes
        // "P12". Each reference DTO contributes only its Id, and the entity is loaded from the
        // matching repository; a null reference DTO gives a null entity reference without a
        // repository call.
        return PropertiesMapBuilder()
            .Set(x => x.Number, x => x.Channel)
            .Set(x => x.DriverIdentifier, x => x.DriverId)
            .Set(x => x.EndDate, x => x.EndDate)
            .Set(x => x.DriverStateIdentifier, x => x.EventId)
            .Set(x => x.MainProgram, x => x.MainProgram)
            .Set(x => x.StartDate, x => x.Start)
            .Set(x => x.AssessmentTime, x => x.AssesmentTime)
            .Set(x => x.FinalStatus, x => x.FinalStatus)
            .Set(x => x.MachineTime, x => x.MachineTime)
            .Set(x => x.TotalTime, x => x.TotalTime)
            .Set(x => x.ControlProgramTag, x => x.ControlProgramTag == null ? null : x.ControlProgramTag.Trim())
            .Set(x => x.ProductTag, x => x.ProductTag)
            .Set(x => x.TechnologyTag, x => x.TechnologyTag)
            .Set(x => x.Operation, x => x.Operation != null ? technologyOperationRepository.Get(x.Operation.Id) : null)
            .Set(x => x.ProductVersion, x => x.ProductVersion != null ? productVersionRepository.Get(x.ProductVersion.Id) : null)
            .Set(x => x.VersionOfControlProgram, x => x.ProgramVersion != null ? programVersionRepository.Get(x.ProgramVersion.Id) : null)
            .Set(x => x.TechnologyVersion, x => x.TechnologyVersion != null ? technologyVersionRepository.Get(x.TechnologyVersion.Id) : null)
            .Build();
    }

    /// <summary>
    /// Builds the reverse, entity-to-DTO map, in which Id is included and the tags are copied as
    /// stored, untrimmed.
    /// </summary>
    public override DtoPropertiesMap<ProcessingProgramRecordDto, ProcessingProgramRecord> GetMappingToDto()
    {
        // The four reference properties pass true as a third argument, unlike every scalar
        // property.
        return new DtoPropertiesMapBuilder<ProcessingProgramRecordDto, ProcessingProgramRecord>()
            .Set(x => x.Id, x => x.Id)
            .Set(x => x.Channel, x => x.Number)
            .Set(x => x.DriverId, x => x.DriverIdentifier)
            .Set(x => x.EndDate, x => x.EndDate)
            .Set(x => x.EventId, x => x.DriverStateIdentifier)
            .Set(x => x.MainProgram, x => x.MainProgram)
            .Set(x => x.Start, x => x.StartDate)
            .Set(x => x.AssesmentTime, x => x.AssessmentTime)
            .Set(x => x.FinalStatus, x => x.FinalStatus)
            .Set(x => x.MachineTime, x => x.MachineTime)
            .Set(x => x.TotalTime, x => x.TotalTime)
            .Set(x => x.ControlProgramTag, x => x.ControlProgramTag)
            .Set(x => x.ProductTag, x => x.ProductTag)
            .Set(x => x.TechnologyTag, x => x.TechnologyTag)
            .Set(x => x.Operation, x => x.Operation, true)
            .Set(x => x.ProductVersion, x => x.ProductVersion, true)
            .Set(x => x.ProgramVersion, x => x.VersionOfControlProgram, true)
            .Set(x => x.TechnologyVersion, x => x.TechnologyVersion, true)
            .Build();
    }

    /// <summary>
    /// Stores the repositories in fields rather than resolving entities here, so lookups happen
    /// each time the entity map is applied.
    /// </summary>
    public ProcessingProgramRecordMapSetup(
        IRepository<TechnologyOperation> technologyOperationRepository,
        IRepository<ProductVersion> productVersionRepository,
        IRepository<VersionOfControlProgram> programVersionRepository,
        IRepository<TechnologyVersion> technologyVersionRepository
    )
    {
        this.technologyOperationRepository = technologyOperationRepository;
        this.productVersionRepository = productVersionRepository;
        this.programVersionRepository = programVersionRepository;
        this.technologyVersionRepository = technologyVersionRepository;
    }
}
