/*
 * Reads and saves tool settings for each piece of equipment, with records matched by EquipmentId
 * in the repository.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class EquipmentToolDataController(
    [FromServices]
    IRepositoryBase<EquipmentToolData, EquipmentToolData> equipmentToolDataRepository)
    : ControllerBase
{
    private IRepositoryBase<EquipmentToolData, EquipmentToolData> equipmentToolDataRepository = equipmentToolDataRepository;

    [HttpGet("{equipmentId}")]
    public EquipmentToolData Get(long equipmentId)
    {
        // Only the first match is used. When none exists, a new record is returned with no preset
        // and the OnlyToolId strategy, and it is not saved.
        var result = this.equipmentToolDataRepository.Get()
            .FirstOrDefault(x => x.EquipmentId == equipmentId);
        return result ?? new EquipmentToolData
        {
            EquipmentId = equipmentId,
            ToolEdgeTypesPresetId = null,
            ToolIdStrategy = ToolIdStrategyType.OnlyToolId,
        };
    }

    [HttpPut]
    public IActionResult Put([FromBody] EquipmentToolData toolData)
    {
        // The lookup only chooses between Update and Add, and the incoming object is what gets
        // stored. A second Put for the same EquipmentId therefore updates the record instead of
        // adding another.
        var result = equipmentToolDataRepository.Get()
            .FirstOrDefault(x => x.EquipmentId == toolData.EquipmentId);

        if (result != null)
        {
            equipmentToolDataRepository.Update(toolData);
        }
        else
        {
            equipmentToolDataRepository.Add(toolData);
        }

        return Ok();
    }
}
