/*
 * Exposes equipment staff roles as a query that callers can filter further.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IEquipmentStaffRoleService
{
	IQueryable<EquipmentStaffRoleDto> Get();
}
