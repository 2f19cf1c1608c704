/*
 * Carries the editable fields of a work center, which WorkCenterInfoFactory copies onto an
 * Equipment entity.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Вводимые данные рабочего центра
/// </summary>
public class WorkCenterInfoInputModel : IWorkCenterInfoInputModel, IIdContainer
{
	public long Id { get; set; }
	public string Name { get; set; }

	public string InventoryNumber { get; set; }

	public string Model { get; set; }

	public string Manufacturer { get; set; }

	public string ControlSystem { get; set; }

	public string Description { get; set; }

	/// <summary>
	/// Defaults to an empty array, so the factory's group loop runs zero times when no groups are
	/// set.
	/// </summary>
	public long[] WorkCenterGroups { get; set; } = Array.Empty<long>();
}
