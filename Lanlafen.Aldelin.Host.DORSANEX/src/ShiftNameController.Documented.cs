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
    public class ShiftNameController : Controller
    {
        #region fields

        /// <summary>
        /// One grid repository handles single reads, the list, create, update, delete and grid
        /// paging for shift names. Its write endpoints demand the same permission as the
        /// shift-break-name catalogue.
        /// </summary>
        private readonly IGridDtoRepository<ShiftNameViewModel, ShiftNameInputModel> repository;
        /// <summary>
        /// Used only to build the extra-field schema, always for the ShiftName owner type.
        /// </summary>
        private readonly IExtraFieldsService extraFieldsService;

        #endregion

        /// <summary>
        /// Получает объект по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Возвращает объекта <see cref="ShiftNameViewModel"/></returns>
        [HttpGet("{id}/get")]
        public ShiftNameViewModel Get(long id) => repository.Get(id);

        /// <summary>
        /// Получить список 
        /// </summary>
        /// <returns>Возвращает класс <see cref="ShiftNameBaseViewModel"/> базового справочника </returns>
        [HttpGet("list")]
        public ShiftNameBaseViewModel[] GetList() => repository.Get().ToArray();

        /// <summary>
        /// Создание объекта.
        /// </summary>
        /// <param name="model">Входной параметр</param>
        /// <returns>Возвращает объекта <see cref="ShiftNameViewModel"/></returns>
        [HttpPost("create"), Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ShiftNameViewModel Create([FromBody] ShiftNameInputModel model) => repository.Add(model);

        /// <summary>
        /// Обновление объекта.
        /// </summary>
        /// <param name="model">Входной параметр</param>
        /// <returns>Возвращает объекта <see cref="ShiftNameViewModel"/></returns>
        [HttpPost("update"), Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ShiftNameViewModel Update([FromBody] ShiftNameInputModel model) => repository.Update(model);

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
            => ExtraFieldSchemaHelper.GetExtraFieldSchema( extraFieldsService, Lanlafen.DORSANEX.Host.Contracts.ExtraFieldOwnerType.ShiftName);

        /// <summary>
        /// Получить Grid
        /// </summary>
        /// <param name="gridRequestOptions">Входной параметр</param>
        /// <returns> Возвращает <see cref="GridRequestResult{T}"/> list выходных параметров</returns>
        [HttpPost("grid")]
        public GridRequestResult<ShiftNameViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
            => repository.GetGrid(gridRequestOptions, null, null);

        /// <summary>
        /// Конструктор для <see cref="Controller"/> справочника доступных объектов.
        /// </summary>
        /// <param name="repository">Репозиторий.</param>
        /// <param name="extraFieldsService">Сервис доп. полей.</param>
        public ShiftNameController(IGridDtoRepository<ShiftNameViewModel, ShiftNameInputModel> repository, IExtraFieldsService extraFieldsService)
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
