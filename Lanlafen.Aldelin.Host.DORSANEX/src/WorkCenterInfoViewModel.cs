/*
 * Holds the display form of a work center that WorkCenterInfoMapper builds, including its mapped
 * groups and image.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Отображаемые данные рабочего центра
/// </summary>
public class WorkCenterInfoViewModel : IIdContainer, IWorkCenterInfoModel, IModelWithId
{
	public long Id { get; set; }

	public string Name { get; set; }

	public string InventoryNumber { get; set; }

	public string Model { get; set; }

	public string Manufacturer { get; set; }

	public string ControlSystem { get; set; }

	public string Description { get; set; }

	public FileViewModel Image { get; set; }

	/// <summary>
	/// Defaults to an empty array, so an instance built without setting groups holds an empty array
	/// rather than null.
	/// </summary>
	public IdNameModel[] WorkCenterGroups { get; set; } = Array.Empty<IdNameModel>();
}
