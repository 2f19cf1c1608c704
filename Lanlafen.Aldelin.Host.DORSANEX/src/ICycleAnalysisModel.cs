/*
 * Is the contract for cycle-analysis models with an id and a settable name.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ICycleAnalysisModel : IModelWithId
{
	string Name { get; set; }
}
