/*
 * Plain data holder for one equipment item: its department, optional server, driver identifier and
 * a driver info string, with no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentDriverInfoModel
{
    public long Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string DepartmentName { get; set; }

    public Guid DriverIdentifier { get; set; }

    public long? ServerId { get; set; }

    public string ServerName { get; set; }

    public string Driverinfo { get; set; }
}
