/*
 * Maps a group-of-work-centers reference book entry to whatever type the caller names.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IEquipmentGroupMapper : IMapperBase
{
	T Map<T>(ReferenceBookOfGroupOfWorkingCenters equipmentGroup);
}
