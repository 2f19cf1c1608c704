/*
 * Input and read shapes of work center info; the descriptive text fields match, but the group
 * references and the image differ between them.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IWorkCenterInfoInputModel : global::DORSANEX.Core.Contracts.IIdContainer
{
	string Name { get; set; }
	string InventoryNumber { get; set; }
	string Model { get; set; }
	string Manufacturer { get; set; }
	string ControlSystem { get; set; }

	string Description { get; set; }

	/// <summary>
	/// On input, groups are set only by their ids.
	/// </summary>
	long[] WorkCenterGroups { get; set; }
}

public interface IWorkCenterInfoModel : IModelWithId
{
	string Name { get; set; }
	string InventoryNumber { get; set; }
	string Model { get; set; }
	string Manufacturer { get; set; }
	string ControlSystem { get; set; }

	string Description { get; set; }

	/// <summary>
	/// The read model returns groups as id-name pairs and adds an image that the input shape lacks.
	/// </summary>
	IdNameModel[] WorkCenterGroups { get; set; }

	FileViewModel Image { get; set; }
}
