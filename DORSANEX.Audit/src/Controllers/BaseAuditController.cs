using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Microservice.Permissions;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Audit.Services;

namespace DORSANEX.Audit.Controllers;

/// <summary>
/// Базовый класс для контроллеров поступающих моделей.
/// </summary>
/// <typeparam name="T">Контракт совместимый с <see cref="IIdContainer"/>.</typeparam>
public abstract class BaseAuditController<T> : ControllerBase
    where T : IIdContainer
{
    #region Public methods

    /// <summary>Добавление записей в аудит.</summary>
    /// <param name="model">Действие пользователя, полученное из системы.</param>
    /// <param name="repository">Сервис сохранения моделей.</param>
    [HttpPost]
    [Demand(DORSANEX.Audit.Permissions.AppendEvents)]
    public IActionResult Post([FromBody] T model, [FromServices] ISaveService<T> repository)
    {
        // Invalid bodies are rejected before anything is handed to the save service.
        if (!ModelState.IsValid)
        {
            return BadRequest();
        }

        // Add returns nothing, so Created only confirms the record was handed over.
        repository.Add(model);

        return Created();
    }

    /// <summary>Получения действий из аудита с исгользованием грид запроса.</summary>
    /// <param name="gridOptions">Опции, которые используются для трансформации запроса.</param>
    /// <param name="repository">Репозиторий для моделей.</param>
    [HttpPost("grid")]
    [Demand(DORSANEX.Audit.Permissions.ViewEvents)]
    public GridRequestResult<T> Grid(
        [FromBody] GridRequestOptions gridOptions,
        [FromServices] IRepositoryBase<T, T> repository)
    {
        // Paging, sorting and filtering are applied to the full query by ToGridRequestResult.
        var query = repository.Get();

        return query.ToGridRequestResult(gridOptions);
    }

    #endregion
}
