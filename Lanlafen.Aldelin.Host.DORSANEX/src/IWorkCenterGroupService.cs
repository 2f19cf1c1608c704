/*
 * Work center group shapes: the input takes member work centers as plain ids, while the read model
 * returns them as nullable id-name pairs.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IWorkCenterGroupInputModel : global::DORSANEX.Core.Contracts.IIdContainer, IExtraFieldsModel
{
	string Name { get; set; }

	IEnumerable<long> WorkCenters { get; set; }
}

public interface IWorkCenterGroupModel : IModelWithId
{
	string Name { get; set; }

	IdNameModel[]? WorkCenters { get; set; }
}
