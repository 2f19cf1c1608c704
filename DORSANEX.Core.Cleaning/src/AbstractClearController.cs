/*
 * Exposes HTTP endpoints to read and change cleaning settings and to start a clean by setting id.
 * Each action gets its dependency from the request's services and passes the work to the settings
 * repository or the clear service. Enable and disable rewrite a whole setting with only the flag
 * changed. Clear returns at once while the clean runs in the background.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Cleaning;

public abstract class AbstractClearController : Controller
{
    /// <summary>
    /// Update <see cref="ClearSetting" />.
    /// </summary>
    /// <param name="model"><see cref="ClearSetting" /> update data.</param>
    /// <param name="repository">Repository</param>
    /// <returns><see cref="ClearSettingViewModel" />.</returns>
    [HttpPut("update")]
    public ClearSettingViewModel Update([FromBody] ClearSettingInputModel model,
        [FromServices] IClearSettingRepository repository)
    {
        return repository.Update(model);
    }

    [HttpPost("{id}/disable")]
    public void Disable(long id, [FromServices] IClearSettingRepository repository)
    {
        // The update writes Days, MaxRecordCount and Enabled together, so the stored values are
        // copied across; leaving them out would overwrite them with zero and null. EntityName is
        // not in the input model and stays as stored.
        var existingEntity = repository.Get(id);
        repository.Update(new ClearSettingInputModel
        {
            Id = existingEntity.Id,
            Days = existingEntity.Days,
            MaxRecordCount = existingEntity.MaxRecordCount,
            Enabled = false
        });
    }

    [HttpPost("{id}/enable")]
    public void Enable(long id, [FromServices] IClearSettingRepository repository)
    {
        var existingEntity = repository.Get(id);
        repository.Update(new ClearSettingInputModel
        {
            Id = existingEntity.Id,
            Days = existingEntity.Days,
            MaxRecordCount = existingEntity.MaxRecordCount,
            Enabled = true
        });
    }

    /// <summary>
    /// Get grid.
    /// </summary>
    /// <param name="gridOptions">Grid options.</param>
    /// <param name="repository">Repository</param>
    /// <returns>GridRequestResult with ClearSettingViewModel.</returns>
    [HttpPost("grid")]
    public GridRequestResult<ClearSettingViewModel> GetGrid([FromBody] GridRequestOptions gridOptions,
        [FromServices] IClearSettingRepository repository)
    {
        return repository.GetGrid(gridOptions);
    }

    [HttpGet("{id}/clear")]
    public void Clear(long id, [FromServices] IClearService clearService)
    {
        Task.Run(() => { clearService.Clear(id); });
    }
}
