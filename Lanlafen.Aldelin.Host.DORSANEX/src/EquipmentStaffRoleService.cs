/*
 * Lists every EquipmentStaffRole enum value as a DTO holding the value and its name, exposed as a
 * queryable.
 */
using System.Collections;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStaffRoleService : IEquipmentStaffRoleService
{
    private readonly ILocalizationService localizer;

    public EquipmentStaffRoleService(ILocalizationService localizer)
    {
        this.localizer = localizer;
    }

    public IQueryable<EquipmentStaffRoleDto> Get()
    {
        // Values follow the order Enum.GetValues returns; AsQueryable wraps the in-memory list, so
        // any filter on it runs in memory.
        return (Enum.GetValues(typeof(EquipmentStaffRole)) as IEnumerable).OfType<EquipmentStaffRole>()
            .Select(x => new EquipmentStaffRoleDto { Value = x, Name = x.GetName() }).AsQueryable();
    }
}
