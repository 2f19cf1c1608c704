/*
 * Registers the host's entity mappings in the service collection. WithPipelineEntitiesMapping
 * chains twenty calls to WithDorsanexHostMapping, one for each triple of map setup, DTO and
 * entity. Each call adds the general mapping through WithDorsanexMapping and then registers a
 * scoped DorsanexHostAddEntityCommandHandler as the RepositoryCommandHandler for Add of that DTO.
 * Every triple must satisfy the private helper's constraints: the map setup derives from MapSetup
 * of entity and DTO, and both of those are classes implementing IIdContainer.
 */
using DORSANEX.Adapter.Domain.Maps;
using DORSANEX.Core.DO;
using DORSANEX.Core.Repository.CommandHandlers;
using DORSANEX.Core.Repository.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Adapter.Domain
{
    /// <summary>
    /// Startup  Setup.
    /// </summary>
    public static class StartupSetup
    {
        /// <summary>
        /// Add mapping to container.
        /// </summary>
        /// <typeparam name="TMapper">Mapper type.</typeparam>
        /// <typeparam name="TDto">DTO type.</typeparam>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <param name="services">Service collection.</param>
        /// <returns>Service collection.</returns>
        private static IServiceCollection WithDorsanexHostMapping<TMapper, TDto, TEntity>(this IServiceCollection services)
            where TMapper : DORSANEX.Core.Mapping.MapSetup<TEntity, TDto>
            where TDto : class, DORSANEX.Core.Contracts.IIdContainer
            where TEntity : class, DORSANEX.Core.Contracts.IIdContainer
        {
            // AddScoped comes after WithDorsanexMapping, and Microsoft dependency injection
            // resolves the last registration of a service. A single resolution of
            // RepositoryCommandHandler for Add of TDto therefore yields this handler. Because the
            // handler is typed by TDto, resolving it needs IRepository of TDto and
            // IDatabaseContext in the scope. The discard drops the collection that AddScoped
            // returns, which is the same instance returned below.
            _ = services.WithDorsanexMapping<TMapper, TDto, TEntity>().AddScoped<RepositoryCommandHandler<Add<TDto>>, DorsanexHostAddEntityCommandHandler<TDto>>();
            return services;
        }

        /// <summary>
        /// With pipeline entities mapping.
        /// </summary>
        /// <param name="services">Service collection.</param>
        /// <returns>Service collection.</returns>
        public static IServiceCollection WithPipelineEntitiesMapping(this IServiceCollection services)
        {
            // Each link returns the same collection, so the registrations accumulate, and calling
            // this method again adds every scoped handler registration a second time. ProductDto
            // is paired with the ReferenceBookOfProducts entity rather than a same-named one. The
            // two download-program data DTOs come from the Tests.CommandHandlers.NcSubProgramEvent
            // namespace rather than DORSANEX.Adapter.Dto.
            return services.WithDorsanexHostMapping<EquipmentStateMapSetup, DORSANEX.Adapter.Dto.EquipmentStateDto, Lanlafen.Aldelin.Host.DORSANEX.EquipmentStateRecord>()
                .WithDorsanexHostMapping<EquipmentMapSetup, DORSANEX.Adapter.Dto.EquipmentDto, Lanlafen.Aldelin.Host.DORSANEX.Equipment>()
                .WithDorsanexHostMapping<MachineStateMapSetup, DORSANEX.Adapter.Dto.MachineStateDto, Lanlafen.Aldelin.Host.DORSANEX.MachineStateRecord>()
                .WithDorsanexHostMapping<MachineModeMapSetup, DORSANEX.Adapter.Dto.MachineModeRecordDto, Lanlafen.Aldelin.Host.DORSANEX.MachineModeRecord>()
                .WithDorsanexHostMapping<SubprogramRecordMapSetup, DORSANEX.Adapter.Dto.SubProgramRecordDto, Lanlafen.Aldelin.Host.DORSANEX.SubProgramRecord>()
                .WithDorsanexHostMapping<ProcessingProgramRecordItemMapSetup, DORSANEX.Adapter.Dto.ProcessingProgramRecordItemDto, Lanlafen.Aldelin.Host.DORSANEX.ProcessingProgramRecordItem>()
                .WithDorsanexHostMapping<ProcessingProgramRecordMapSetup, DORSANEX.Adapter.Dto.ProcessingProgramRecordDto, Lanlafen.Aldelin.Host.DORSANEX.ProcessingProgramRecord>()
                .WithDorsanexHostMapping<ProductVersionMapSetup, DORSANEX.Adapter.Dto.ProductVersionDto, Lanlafen.Aldelin.Host.DORSANEX.ProductVersion>()
                .WithDorsanexHostMapping<ProductMapSetup, DORSANEX.Adapter.Dto.ProductDto, Lanlafen.Aldelin.Host.DORSANEX.ReferenceBookOfProducts>()
                .WithDorsanexHostMapping<TechnologyOperationMapSetup, DORSANEX.Adapter.Dto.TechnologyOperationDto, Lanlafen.Aldelin.Host.DORSANEX.TechnologyOperation>()
                .WithDorsanexHostMapping<TechnologyVersionMapSetup, DORSANEX.Adapter.Dto.TechnologyVersionDto, Lanlafen.Aldelin.Host.DORSANEX.TechnologyVersion>()
                .WithDorsanexHostMapping<VersionOfControlProgramMapSetup, DORSANEX.Adapter.Dto.VersionOfControlProgramDto, Lanlafen.Aldelin.Host.DORSANEX.VersionOfControlProgram>()
                .WithDorsanexHostMapping<DownloadProgramDataMapSetup, DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto, Lanlafen.Aldelin.Host.DORSANEX.DownloadProgramData>()
                .WithDorsanexHostMapping<DownloadProgramErrorDataMapSetup, DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto, Lanlafen.Aldelin.Host.DORSANEX.DownloadProgramErrorData>()
                .WithDorsanexHostMapping<DownloadSubProgramRecordMapSetup, DORSANEX.Adapter.Dto.DownloadSubProgramRecordDto, Lanlafen.Aldelin.Host.DORSANEX.DownloadSubProgramRecord>()
                .WithDorsanexHostMapping<ProductionConfirmRecordMapSetup, DORSANEX.Adapter.Dto.ProductionConfirmRecordDto, Lanlafen.Aldelin.Host.DORSANEX.ProductionConfirmRecord>()
                .WithDorsanexHostMapping<DownloadProgramRecordMapSetup, DORSANEX.Adapter.Dto.DownloadProgramRecordDto, Lanlafen.Aldelin.Host.DORSANEX.DownloadProgramRecord>()
                .WithDorsanexHostMapping<DowntimeInfoMapSetup, DORSANEX.Adapter.Dto.DowntimeInfoDto, Lanlafen.Aldelin.Host.DORSANEX.DowntimeInfo>()
                .WithDorsanexHostMapping<MessageEventMapSetup, DORSANEX.Adapter.Dto.MessageEventDto, Lanlafen.Aldelin.Host.DORSANEX.MessageEvent>()
                .WithDorsanexHostMapping<ProgramMetatagRecordMapSetup, DORSANEX.Adapter.Dto.ProgramMetatagRecordDto, Lanlafen.Aldelin.Host.DORSANEX.ProgramMetatagRecord>();
        }
    }
}
