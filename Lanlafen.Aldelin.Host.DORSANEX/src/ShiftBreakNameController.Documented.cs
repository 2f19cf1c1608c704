using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.Security;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Контроллер
    /// </summary>
    [Authorize, Route("api/[controller]")]
    public class ShiftBreakNameController : Controller
    {
        #region fields

        /// <summary>
        /// One grid repository handles single reads, the list, create, update, delete and grid
        /// paging for this catalogue. Its write endpoints demand the same permission as the
        /// shift-name catalogue.
        /// </summary>
        private readonly IGridDtoRepository<ShiftBreakNameViewModel, ShiftBreakNameInputModel> repository;
        /// <summary>
        /// Used only to build the extra-field schema, always for the ShiftBreakName owner type.
        /// </summary>
        private readonly IExtraFieldsService extraFieldsService;

        #endregion

        /// <summary>
        /// Получает объект по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Возвращает объекта <see cref="ShiftBreakNameViewModel"/></returns>
        [HttpGet("{id}/get")]
        public ShiftBreakNameViewModel Get(long id) => repository.Get(id);

        /// <summary>
        /// Получить список 
        /// </summary>
        /// <returns>Возвращает класс <see cref="ShiftBreakNameBaseViewModel"/> базового справочника </returns>
        [HttpGet("list")]
        public ShiftBreakNameBaseViewModel[] GetList() => repository.Get().ToArray();

        /// <summary>
        /// Создание объекта.
        /// </summary>
        /// <param name="model">Входной параметр</param>
        /// <returns>Возвращает объекта <see cref="ShiftBreakNameViewModel"/></returns>
        [HttpPost("create"), Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ShiftBreakNameViewModel Create([FromBody] ShiftBreakNameInputModel model) => repository.Add(model);

        /// <summary>
        /// Обновление объекта.
        /// </summary>
        /// <param name="model">Входной параметр</param>
        /// <returns>Возвращает объекта <see cref="ShiftBreakNameViewModel"/></returns>
        [HttpPost("update"), Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ShiftBreakNameViewModel Update([FromBody] ShiftBreakNameInputModel model) => repository.Update(model);

        /// <summary>
        /// Удаляет объект по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        [HttpPost("{id}/delete"), Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => repository.Delete(id);

        /// <summary>
        /// Схемы доп. полей
        /// </summary>
        /// <returns> Возвращает список <see cref="ExtraFieldModel"/> перечень доп. полей </returns>
        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
            => ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, Lanlafen.DORSANEX.Host.Contracts.ExtraFieldOwnerType.ShiftBreakName);

        /// <summary>
        /// Получить Grid
        /// </summary>
        /// <param name="gridRequestOptions">Входной параметр</param>
        /// <returns> Возвращает <see cref="GridRequestResult{T}"/> list выходных параметров</returns>
        [HttpPost("grid")]
        public GridRequestResult<ShiftBreakNameViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
            => repository.GetGrid(gridRequestOptions, null, null);

        /// <summary>
        /// Конструктор для <see cref="Controller"/> справочника доступных объектов.
        /// </summary>
        /// <param name="repository">Репозиторий.</param>
        /// <param name="extraFieldsService">Сервис доп. полей.</param>
        public ShiftBreakNameController(IGridDtoRepository<ShiftBreakNameViewModel, ShiftBreakNameInputModel> repository, IExtraFieldsService extraFieldsService)
        {
            // Both dependencies come from the container. Nothing here checks them for null, so a
            // missing registration fails at the first call that uses them.
            this.repository = repository;
            // The schema endpoint passes this service on together with the fixed owner type.
            // Changing that owner type would return another catalogue's fields.
            this.extraFieldsService = extraFieldsService;
        }
    }
}
