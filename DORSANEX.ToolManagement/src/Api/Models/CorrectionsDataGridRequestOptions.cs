/*
 * Grid request options extended with correction-data criteria: the instance ids to examine and an
 * equipment-and-time location.
 */
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Core.Models;

namespace DORSANEX.ToolManagement.Api.Models;

public class CorrectionsDataGridRequestOptions : GridRequestOptions
{
    public CorrectionsDataRequest CorrectionsData;
}

public class CorrectionsDataRequest
{
    public long[] InstanceIds;
    public EquipmentAndTimeDto LocationDto;
}
