/*
 * Queries output production data over a time range, filtered by arrays of work center and product
 * ids; the operator-machine and actual variants also take operator ids.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IOutputProductionService
{
  IReadOnlyCollection<OutputProductionDataModel> GetOperatorMachineData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] operatorIds, long[] productIds);
  IReadOnlyCollection<OutputProductionDataModel> GetMachineData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] productIds);
  IReadOnlyCollection<OutputProductionDataModel> GetActualData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] operatorIds, long[] productIds);
}
