/*
 * Builds a point-in-time view of indicator values per piece of equipment. GetIndicatorsSnapshot
 * loads the requested equipment through the equipment data service. For each piece of equipment
 * and each requested state/field pair, it looks up the matching indicator and takes that
 * indicator's last value at the given time point. Pairs with no indicator for that equipment are
 * left out, so an array can be shorter than the request or even empty, while every returned piece
 * of equipment still gets an entry.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public class IndicatorIdentInfo
{
    public string StateName { get; set; }
    public string StateFieldName { get; set; }
}

public class IndicatorSnapshotService
{
    private readonly IEquipmentDataService equipmentDataService;
    private readonly IIndicatorDataService indicatorDataService;
    private readonly IIndicatorContext indicatorContext;

    public Dictionary<EquipmentThinModel, (IndicatorIdentInfo, IndicatorValue)[]> GetIndicatorsSnapshot(
        long[] equipmentIdList,
        DateTimeOffset timePoint,
        IndicatorIdentInfo[] indicators)
    {
        var result = new Dictionary<EquipmentThinModel, (IndicatorIdentInfo, IndicatorValue)[]>();

        // An empty second id list is passed, and the equipment this call returns decides the
        // dictionary keys rather than equipmentIdList directly.
        var equipments = equipmentDataService
            .GetAvailableEquipments<EquipmentThinModel>(equipmentIdList, Array.Empty<long>())
            .ToArray();

        foreach (var equipment in equipments)
        {
            var indicatorInfoList = new List<(IndicatorIdentInfo, IndicatorValue)>();

            foreach (var indicatorInfo in indicators)
            {
                var indicator = indicatorDataService.GetFor(
                    equipment.Id,
                    indicatorInfo.StateName,
                    indicatorInfo.StateFieldName);

                if (indicator == null)
                    continue;

                var indicatorValue = indicatorContext.GetLastValue(indicator, timePoint);
                indicatorInfoList.Add((indicatorInfo, indicatorValue));
            }

            result.Add(equipment, indicatorInfoList.ToArray());
        }

        return result;
    }

    public IndicatorSnapshotService(
        IEquipmentDataService equipmentDataService,
        IIndicatorDataService indicatorDataService,
        IIndicatorContext indicatorContext)
    {
        this.equipmentDataService = equipmentDataService;
        this.indicatorDataService = indicatorDataService;
        this.indicatorContext = indicatorContext;
    }
}
