/*
 * Contract that tracks storage operations by exposing running ids and accepting notifications when
 * an operation is added or removed.
 */
using System.Threading.Tasks;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services
{
	public interface IStorageOperationService
	{
		public long[] RunningOperationsId { get; }  

		Task OperationAddedAsync(StorageOperation operation);

		Task OperationRemovedAsync(long operationId);
	}
}
