/*
 * Registers every entity of the tool-management domain with the dependency-injection container
 * through one chained extension method. Each registration names a domain entity, two DTO type
 * arguments, a factory and a mapper. The factories shown here build or update an entity from a DTO
 * inside the database session, resolving referenced entities by id. The mappers project an entity
 * back into a DTO, turning references into ids. A caller runs this once during service setup, and
 * the DTO ↔ entity conversions rely on it having been called.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Static holder for the extension method. Callers can write services.AddToolManagementDomain()
    /// alongside other startup registrations.
    /// </summary>
    public static class ServiceCollectionExtension
    {
        /// <summary>
        /// Extends IServiceCollection, so it is called on the collection being built. It returns
        /// that same collection, which lets startup code keep chaining further registrations after
        /// it.
        /// </summary>
        public static IServiceCollection AddToolManagementDomain(this IServiceCollection services)
        {
            // Each AddEntity call takes five type arguments in a fixed pattern: the domain entity,
            // the same DTO type given twice, that entity's factory, and its mapper. For example,
            // ToolType is paired with Dto.ToolType, ToolTypeFactory and ToolTypeMapper. The chain
            // works because each AddEntity returns a value on which the next AddEntity can be
            // called. ToolIdGenerator appears twice, once with Dto.ToolIdGenerator and once with
            // Dto.ToolIdGeneratorDto, each with its own factory and mapper. WithdrawToolLocation
            // is paired with Dto.WithdrawLocation, a DTO whose name differs from the entity's. A
            // new entity needs a line here with its matching factory and mapper.
            services
            .AddEntity<ToolType, Dto.ToolType, Dto.ToolType, ToolTypeFactory, ToolTypeMapper>()
            .AddEntity<ToolTypeComponent, Dto.ToolTypeComponent, Dto.ToolTypeComponent, ToolTypeComponentFactory, ToolTypeComponentMapper>()
            .AddEntity<ToolTypeComponentProperty, Dto.ToolTypeComponentProperty, Dto.ToolTypeComponentProperty, ToolTypeComponentPropertyFactory, ToolTypeComponentPropertyMapper>()
            .AddEntity<ToolIdGenerator, Dto.ToolIdGenerator, Dto.ToolIdGenerator, ToolIdGeneratorFactory, ToolIdGeneratorMapper>()
            .AddEntity<ToolIdGenerator, Dto.ToolIdGeneratorDto, Dto.ToolIdGeneratorDto, ToolIdGeneratorServiceDtoFactory, ToolIdGeneratorServiceDtoMapper>()
            .AddEntity<ToolIdGeneratorDefaultRule, Dto.ToolIdGeneratorDefaultRule, Dto.ToolIdGeneratorDefaultRule, ToolIdGeneratorDefaultRuleFactory, ToolIdGeneratorDefaultRuleMapper>()
            .AddEntity<ToolIdGeneratorRootItemRule, Dto.ToolIdGeneratorRootItemRule, Dto.ToolIdGeneratorRootItemRule, ToolIdGeneratorRootItemRuleFactory, ToolIdGeneratorRootItemRuleMapper>()
            .AddEntity<ToolIdGeneratorClassItemRule, Dto.ToolIdGeneratorClassItemRule, Dto.ToolIdGeneratorClassItemRule, ToolIdGeneratorClassItemRuleFactory, ToolIdGeneratorClassItemRuleMapper>()
            .AddEntity<ToolIdGeneratorCompositeRule, Dto.ToolIdGeneratorCompositeRule, Dto.ToolIdGeneratorCompositeRule, ToolIdGeneratorCompositeRuleFactory, ToolIdGeneratorCompositeRuleMapper>()
            .AddEntity<ToolIdGeneratorConstParameter, Dto.ToolIdGeneratorConstParameter, Dto.ToolIdGeneratorConstParameter, ToolIdGeneratorConstParameterFactory, ToolIdGeneratorConstParameterMapper>()
            .AddEntity<ToolIdGeneratorConstOrPropertyParameter, Dto.ToolIdGeneratorConstOrPropertyParameter, Dto.ToolIdGeneratorConstOrPropertyParameter, ToolIdGeneratorConstOrPropertyParameterFactory, ToolIdGeneratorConstOrPropertyParameterMapper>()
            .AddEntity<ToolIdGeneratorCompositeParameter, Dto.ToolIdGeneratorCompositeParameter, Dto.ToolIdGeneratorCompositeParameter, ToolIdGeneratorCompositeParameterFactory, ToolIdGeneratorCompositeParameterMapper>()
            .AddEntity<ToolIdGeneratorCompositeParameterItem, Dto.ToolIdGeneratorCompositeParameterItem, Dto.ToolIdGeneratorCompositeParameterItem, ToolIdGeneratorCompositeParameterItemFactory, ToolIdGeneratorCompositeParameterItemMapper>()
            .AddEntity<FileStorage, Dto.FileStorage, Dto.FileStorage, FileStorageFactory, FileStorageMapper>()
            .AddEntity<TooTypeComponentFile, Dto.ToolTypeComponentFile, Dto.ToolTypeComponentFile, TooTypeComponentFileFactory, TooTypeComponentFileMapper>()
            .AddEntity<Tool, Dto.Tool, Dto.Tool, ToolFactory, ToolMapper>()
            .AddEntity<ToolGeneratedId, Dto.ToolGeneratedId, Dto.ToolGeneratedId, ToolGeneratedIdFactory, ToolGeneratedIdMapper>()
            .AddEntity<ToolRegistrationAction, Dto.ToolRegistrationAction, Dto.ToolRegistrationAction, ToolRegistrationActionFactory, ToolRegistrationActionMapper>()
            .AddEntity<ToolMoveAction, Dto.ToolMoveAction, Dto.ToolMoveAction, ToolMoveActionFactory, ToolMoveActionMapper>()
            .AddEntity<ToolWithdrawAction, Dto.ToolWithdrawAction, Dto.ToolWithdrawAction, ToolWithdrawActionFactory, ToolWithdrawActionMapper>()
            .AddEntity<ToolAction, Dto.ToolAction, Dto.ToolAction, ToolActionFactory, ToolActionMapper>()
            .AddEntity<ToolLocation, Dto.ToolLocation, Dto.ToolLocation, ToolLocationFactory, ToolLocationMapper>()
            .AddEntity<StorageToolLocation, Dto.StorageToolLocation, Dto.StorageToolLocation, StorageToolLocationFactory, StorageToolLocationMapper>()
            .AddEntity<MagazineToolLocation, Dto.MagazineToolLocation, Dto.MagazineToolLocation, MagazineToolLocationFactory, MagazineToolLocationMapper>()
            .AddEntity<WithdrawToolLocation, Dto.WithdrawLocation, Dto.WithdrawLocation, WithdrawToolLocationFactory, WithdrawToolLocationMapper>()
            .AddEntity<ToolSymbolsPreset, Dto.ToolSymbolsPreset, Dto.ToolSymbolsPreset, ToolSymbolsPresetFactory, ToolSymbolsPresetMappper>()
            .AddEntity<ToolSymbol, Dto.ToolSymbol, Dto.ToolSymbol, ToolSymbolFactory, ToolSymbolMapper>()
            .AddEntity<ToolEdgeTypesPreset, Dto.ToolEdgeTypesPreset, Dto.ToolEdgeTypesPreset, ToolEdgeTypesPresetFactory, ToolEdgeTypesPresetMapper>()
            .AddEntity<ToolEdgeParametersPreset, Dto.ToolEdgeParametersPreset, Dto.ToolEdgeParametersPreset, ToolEdgeParametersPresetFactory, ToolEdgeParametersPresetMapper>()
            .AddEntity<ToolEdgeParametersIcon, Dto.ToolEdgeParametersIcon, Dto.ToolEdgeParametersIcon, ToolEdgeParametersIconFactory, ToolEdgeParametersIconMapper>()
            .AddEntity<ToolEdgeParameter, Dto.ToolEdgeParameter, Dto.ToolEdgeParameter, ToolEdgeParameterFactory, ToolEdgeParameterMapper>()
            .AddEntity<EquipmentToolData, Dto.EquipmentToolData, Dto.EquipmentToolData, EquipmentToolDataFactory, EquipmentToolDataMapper>()
            .AddEntity<MeasuringPreset, Dto.MeasuringPreset, Dto.MeasuringPreset, MeasuringPresetFactory, MeasuringPresetMapper>()
            .AddEntity<MeasuringField, Dto.MeasuringField, Dto.MeasuringField, MeasuringFieldFactory, MeasuringFieldMapper>()
            .AddEntity<ToolMeasure, Dto.ToolMeasure, Dto.ToolMeasure, ToolMeasureFactory, ToolMeasureMapper>()
            .AddEntity<ToolMeasureField, Dto.ToolMeasureField, Dto.ToolMeasureField, ToolMeasureFieldFactory, ToolMeasureFieldMapper>()
            .AddEntity<MeasuringFieldToolSymbolAssociation, Dto.MeasuringFieldToolSymbolAssociation, Dto.MeasuringFieldToolSymbolAssociation, MeasuringFieldToolSymbolAssociationFactory, MeasuringFieldToolSymbolAssociationMapper>()
            .AddEntity<MagazineRecord, Dto.MagazineRecord, Dto.MagazineRecord, MagazineRecordFactory, MagazineRecordMapper>()
            .AddEntity<ActiveToolRecord, Dto.ActiveToolRecord, Dto.ActiveToolRecord, ActiveToolRecordFactory, ActiveToolRecordMapper>()
            .AddEntity<ToolParams, Dto.ToolParams, Dto.ToolParams, ToolParamsFactory, ToolParamsMapper>()
            .AddEntity<ToolEdgeLife, Dto.ToolEdgeLife, Dto.ToolEdgeLife, ToolEdgeLifeFactory, ToolEdgeLifeMapper>()
            .AddEntity<ToolEdgeParams, Dto.ToolEdgeParams, Dto.ToolEdgeParams, ToolEdgeParamsFactory, ToolEdgeParamsMapper>()
            ;
            // Returns the original services instance rather than the chain's result. The caller
            // gets back exactly the collection it passed in.
            return services;
        }
    }
}
