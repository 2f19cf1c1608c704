/*
 * CRUD contract for threshold descriptors, where Add and Update both take the base model and
 * return the full view model, and reads return a single item, a list or a grid.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IThresholdDescriptorService
	{
		ThresholdDescriptorViewModel Get(long id);

		ThresholdDescriptorViewModel[] GetList();

		GridRequestResult<ThresholdDescriptorGridModel> GetGrid(GridRequestOptions options);

		ThresholdDescriptorViewModel Add(ThresholdDescriptorBaseModel model);

		ThresholdDescriptorViewModel Update(ThresholdDescriptorBaseModel model);

		void Remove(long id);
	}
}
