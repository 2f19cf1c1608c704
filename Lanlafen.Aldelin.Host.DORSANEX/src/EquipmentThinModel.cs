using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Compact equipment view made by the mapper and carried in created and changed notifications:
    /// id, name, driver binding, main channel, department and NC data parse type.
    /// </summary>
    public class EquipmentThinModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public Guid DriverIdentifier { get; set; }

    public int MainChannel { get; set; }

    public long DepartmentId { get; set; }

    public string DepartmentName { get; set; }

    public ParseNcDataType ParseNcDataType { get; set; }
  }
}
