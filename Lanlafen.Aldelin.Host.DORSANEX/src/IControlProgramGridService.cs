/*
 * Answers grid requests for control programs, using options that can narrow the results by
 * equipment ids.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramGridService
    {
        GridRequestResult<ControlProgramsGridModel> GetControlProgramData(GridRequestOptionsWithEquipmentIds gridOptions);
    }
}
