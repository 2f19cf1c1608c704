/*
 * Model with an Id exposing a department's name and description.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDepartmentInfoModel: IModelWithId
{
	public string Name { get; set; }
	public string Description { get; set; }
}
