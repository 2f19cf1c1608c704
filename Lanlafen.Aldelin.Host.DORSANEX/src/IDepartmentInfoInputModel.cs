/*
 * Id-bearing input carrying a department's name and description.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDepartmentInfoInputModel: IIdContainer
{
	public string Name { get; set; }
	public string Description { get; set; }
}
