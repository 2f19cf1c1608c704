/*
 * Maps a configuration DTO onto a stored configuration entity. It copies the scalar fields, looks
 * up the storage by id, and reconciles three child collections against the DTO's lists. For each
 * collection, InternalUpdate gets a diff from ArrayDiff.GetDiff and applies its Remove, Update and
 * New parts through one of the injected child factories. Basic and derived value descriptions are
 * built new and pointed back at the configuration. Equipment entries are first looked up among
 * stored entities and reused when the key matches.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

using EconomicsValueDescription = DORSANEX.Kpi.Entities.ValueDescription;
using EntitiesConfiguration = DORSANEX.Kpi.Entities.Configuration;
using EntitiesStorage = DORSANEX.Kpi.Entities.Storage;
using EquipmentInfo = DORSANEX.Kpi.Entities.EquipmentInfo;
using DtoConfiguration = DORSANEX.Kpi.Contracts.Configuration;

namespace DORSANEX.Kpi.Mappers;

public class ConfigurationFactory : EntityFactoryBase<EntitiesConfiguration, DtoConfiguration>
{
    /// <summary>
    /// Child factories that build and update the basic values, the derived values and the equipment
    /// entries, in that order.
    /// </summary>
    private readonly IEntityFactory<EconomicsValueDescription, BasicValueDescription> basicValueDescriptionFactory;
    private readonly IEntityFactory<EconomicsValueDescription, ValueDescription> valueDescriptionFactory;
    private readonly IEntityFactory<EquipmentInfo, IdContainer> equipmentInfoFactory;

    /// <summary>
    /// Applies the diff in three passes: drop removed entities, update matched entity/DTO pairs,
    /// then build one entity per new DTO. The ownerSetter runs only after the new entity is in the
    /// set.
    /// </summary>
    private void UpdateEntitySet<TEntity, TDto>(
        Lanlafen.Orm.EntitySet<TEntity> set,
        Diff<TEntity, TDto> diff,
        IEntityFactory<TEntity, TDto> entityFactory,
        Action<TEntity> ownerSetter = null)
        where TEntity : Lanlafen.Orm.IEntity, IIdContainer
        where TDto : IIdContainer
    {
        foreach (var entity in diff.Remove)
        {
            set.Remove(entity);
        }

        foreach (var (entity, dto) in diff.Update)
        {
            entityFactory.Update(entity, dto);
        }

        foreach (var dto in diff.New)
        {
            var entity = entityFactory.Build(dto);
            set.Add(entity);
            ownerSetter?.Invoke(entity);
        }
    }

    /// <summary>
    /// Follows the same three passes as UpdateEntitySet, but a new DTO is first matched against
    /// stored entities by key. An existing record is linked rather than duplicated, and a new one
    /// is built only when nothing matches.
    /// </summary>
    private void UpdateRefSet<TEntity, TDto>(
        Lanlafen.Orm.EntitySet<TEntity> set,
        Diff<TEntity, TDto> diff,
        Func<TEntity, long> entityKey,
        Func<TDto, long> dtoKey,
        IEntityFactory<TEntity, TDto> entityFactory,
        Action<TEntity> ownerSetter = null)
        where TEntity : Lanlafen.Orm.Entity, IIdContainer
        where TDto : IIdContainer
    {
        foreach (var entity in diff.Remove)
        {
            set.Remove(entity);
        }

        foreach (var (entity, dto) in diff.Update)
        {
            entityFactory.Update(entity, dto);
        }

        foreach (var dto in diff.New)
        {
            var keyValue = dtoKey(dto);
            // AsEnumerable runs the key comparison in memory over every stored entity of this
            // type, so each new DTO costs a full pass over that table.
            var entity = Session.Query.All<TEntity>().AsEnumerable().FirstOrDefault(e => entityKey(e) == keyValue);
            if (entity == null)
            {
                entity = entityFactory.Build(dto);
            }

            set.Add(entity);
            ownerSetter?.Invoke(entity);
        }
    }

    protected override EntitiesConfiguration ConstructEntity(DtoConfiguration dto)
    {
        // Only binds a fresh entity to the current session; the DTO is not read here.
        return new EntitiesConfiguration(Session);
    }

    protected override void InternalUpdate(EntitiesConfiguration entity, DtoConfiguration dto, bool isCreation)
    {
        entity.Name = dto.Name;
        entity.PollingInterval = dto.PollingInterval;
        entity.RunOnStartup = dto.RunOnStartup;
        entity.IsStopped = dto.IsStopped;
        entity.StartPoint = dto.StartPoint;
        entity.DelayRule = dto.DelayRule;
        // When no storage has dto.StorageId, FirstOrDefault yields null and the configuration is
        // left without a storage.
        entity.Storage = Session.Query.All<EntitiesStorage>().FirstOrDefault(s => s.Id == dto.StorageId);

        var basicValuesDiff = ArrayDiff.GetDiff(
            entity.BasicValues,
            bv => bv.Id,
            dto.BasicValues.ToArray(),
            v => v.Id);
        UpdateEntitySet(entity.BasicValues, basicValuesDiff, basicValueDescriptionFactory, value => value.OwnedConfiguration = entity);
        
        var derivedValuesDiff = ArrayDiff.GetDiff(
            entity.DerivedValues,
            dv => dv.Id,
            dto.DerivedValues.ToArray(),
            v => v.Id);
        UpdateEntitySet(entity.DerivedValues, derivedValuesDiff, valueDescriptionFactory, value => value.OwnedConfiguration = entity);

        // Entities are keyed by EquipmentId while DTOs are keyed by Id. No ownerSetter is passed
        // below, so equipment entities get no back-reference to this configuration.
        var equipmentDiff = ArrayDiff.GetDiff(
            entity.Equipment,
            eq => eq.EquipmentId,
            dto.Equipment.ToArray(),
            v => v.Id);
        UpdateRefSet(entity.Equipment, equipmentDiff, e => e.EquipmentId, d => d.Id, equipmentInfoFactory);
    }

    public ConfigurationFactory(
        IDatabaseContext databaseContext,
        IEntityFactory<EconomicsValueDescription, BasicValueDescription> basicValueDescriptionFactory,
        IEntityFactory<EconomicsValueDescription, ValueDescription> valueDescriptionFactory,
        IEntityFactory<EquipmentInfo, IdContainer> equipmentInfoFactory) : base(databaseContext)
    {
        this.basicValueDescriptionFactory = basicValueDescriptionFactory;
        this.valueDescriptionFactory = valueDescriptionFactory;
        this.equipmentInfoFactory = equipmentInfoFactory;
    }
}
