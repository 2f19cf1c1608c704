/*
 * Reads and changes which groups may use an enterprise, site, department or equipment unit. Get
 * loads the unit, and when it inherits it walks up ParentUnit to the first unit that does not,
 * then reports that unit's settings. Update writes the input onto the unit itself and tells the
 * structural unit notifier and the work center context service about the change. It then rereads
 * the result through Get, so the returned view reflects any inheritance. A unit must pass the
 * four-type check before it is read or written.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EnterpriseSecurityService : IEnterpriseSecurityService
    {
        private readonly IDatabaseContext databaseContext;
        private readonly IStructuralUnitService structuralUnitService;
        private readonly IStructuralUnitNotifier structuralUnitNotifier;
        private readonly IMapperBase<Group, IdNameModel> groupMapper;
        private readonly IWorkCenterContextService workCenterContextService;
       
        public EnterpriseSecurityViewModel Get(long id)
        {
            var unit = structuralUnitService.GetStructuralUnit(id) ?? throw new InvalidOperationException("Owner not found");

            CheckEnterpriseType(unit);

            // A unit that does not implement IInheritAvailableToTheGroup counts as not inheriting,
            // so it must carry its own settings.
            if (!((unit as IInheritAvailableToTheGroup)?.Inherit ?? false))
            {
                var ownerAvailabilitySetting = unit as IAvailableToTheGroupStructuralUnit ?? throw new InvalidOperationException("Security settings not found");

                return new EnterpriseSecurityViewModel
                {
                    Id = unit.Id,
                    Inherit = false,
                    AvailableToAll = ownerAvailabilitySetting.AvailableToAll,
                    Groups = groupMapper.MapQuery(ownerAvailabilitySetting.Groups).ToArray()
                };
            }

            return GetParentSettings(unit);
        }

        /// <summary>
        /// Climbs ParentUnit while the current unit inherits; the result's Id and InheritedFromName
        /// belong to the ancestor that owns the settings, not to the requested unit.
        /// </summary>
        private EnterpriseSecurityViewModel GetParentSettings(IStructuralUnit unit)
        {
            while ((unit as IInheritAvailableToTheGroup)?.Inherit ?? false)
            {
                unit = unit.ParentUnit;
            }
            
            // Reaching a null ParentUnit ends the loop with null, which fails this cast and
            // throws, so an inheritance chain must end at a unit with its own settings.
            var ownerAvailabilitySetting = unit as IAvailableToTheGroupStructuralUnit ?? throw new InvalidOperationException("Security settings not found");

            return new EnterpriseSecurityViewModel
            {
                Id = ownerAvailabilitySetting.Id,
                Inherit = true,
                InheritedFromName = ownerAvailabilitySetting.Name,
                AvailableToAll = ownerAvailabilitySetting.AvailableToAll,
                Groups = groupMapper.MapQuery(ownerAvailabilitySetting.Groups).ToArray()
            };
        }

        public EnterpriseSecurityViewModel Update(EnterpriseSecurityInputModel dto)
        {
            var unit = structuralUnitService.GetStructuralUnit(dto.Id) ?? throw new InvalidOperationException("Owner not found");
            CheckEnterpriseType(unit);
            InternalUpdate(unit, dto);
            // Rereading through Get means an inheriting unit returns its ancestor's settings
            // rather than the values just written.
            return Get(dto.Id);
        }

        /// <summary>
        /// Groups are cleared first so every branch starts empty: an inheriting unit keeps no
        /// groups and has AvailableToAll set to false, and only the explicit, not-available-to-all
        /// case fills the groups again.
        /// </summary>
        protected void InternalUpdate(IStructuralUnit unit, EnterpriseSecurityInputModel dto)
        {
            var ownerAvailabilitySetting = unit as IAvailableToTheGroupStructuralUnit ?? throw new InvalidOperationException("Security settings not found");

            ownerAvailabilitySetting.Groups.Clear();

            if (unit is IInheritAvailableToTheGroup inheritSettings)
            {
                inheritSettings.Inherit = dto.Inherit;
            }

            if (dto.Inherit)
            {
                ownerAvailabilitySetting.AvailableToAll = false;
            }
            else
            {
                ownerAvailabilitySetting.AvailableToAll = dto.AvailableToAll;

                if (!ownerAvailabilitySetting.AvailableToAll)
                {
                    // Each id is looked up as a Group; GroupIds must be non-null in this branch
                    // for Select to run.
                    ownerAvailabilitySetting.Groups.AddRange(
                        dto.GroupIds.Select(groupId => databaseContext.Session.Query.Single<Group>(groupId)));
                }
            }

            // Notification and invalidation run after the entity is changed, so both see the new
            // values.
            Notify(ownerAvailabilitySetting);
            InvalidateAvailabilitySettings(ownerAvailabilitySetting);
        }

        private void Notify(IAvailableToTheGroupStructuralUnit entity)
        {
            // Each handled concrete type gets its own change action; the department and site
            // actions take the entity itself, while equipment and enterprise pass their id and
            // name, plus the driver identifier for equipment.
            IStructuralUnitActionDto dto = entity switch
            {
                Equipment equipment => new EquipmentChangedActionDto(equipment.Id, equipment.Name, equipment.DriverIdentifier),
                DORSANEXDepartment dorsaNexDepartment => new DepartmentChangedActionDto(dorsaNexDepartment),
                Site site => new SiteChangedActionDto(site),
                Enterprise enterprise => new EnterpriseChangedActionDto(enterprise.Id, enterprise.Name),
                _ => throw new InvalidOperationException("Structural unit is not supported"),
            };

            structuralUnitNotifier.Register(dto);
        }

        private void InvalidateAvailabilitySettings(IAvailableToTheGroupStructuralUnit entity)
        {
            // Casting to the concrete type lets the compiler pick the matching
            // InvalidateAvailabilitySettings overload; when reached through Update, the earlier
            // type check means one of these cases matches.
            switch (entity)
            {
                case Equipment equipment:
                    workCenterContextService.InvalidateAvailabilitySettings(equipment);
                    break;
                case DORSANEXDepartment department:
                    workCenterContextService.InvalidateAvailabilitySettings(department);
                    break;
                case Site site:
                    workCenterContextService.InvalidateAvailabilitySettings(site);
                    break;
                case Enterprise enterprise:
                    workCenterContextService.InvalidateAvailabilitySettings(enterprise);
                    break;
                default:
                    throw new InvalidOperationException("Structural unit is not supported");
            };
        }

        private static void CheckEnterpriseType(IStructuralUnit structuralUnit)
        {
            // Rejects every unit outside these four types, which are also the types Notify and
            // InvalidateAvailabilitySettings handle.
            if (structuralUnit is not Enterprise and not Site and not DORSANEXDepartment and not Equipment)
            {
                throw new InvalidOperationException("Structural unit is not supported");
            }
        }

        public EnterpriseSecurityService(
            IDatabaseContext databaseContext,
            IStructuralUnitService structuralUnitService,
            IStructuralUnitNotifier structuralUnitNotifier,
            IMapperBase<Group, IdNameModel> groupMapper,
            IWorkCenterContextService workCenterContextService)
        {
            this.databaseContext = databaseContext;
            this.structuralUnitService = structuralUnitService;
            this.structuralUnitNotifier = structuralUnitNotifier;
            this.groupMapper = groupMapper;
            this.workCenterContextService = workCenterContextService;
        }
    }
}
