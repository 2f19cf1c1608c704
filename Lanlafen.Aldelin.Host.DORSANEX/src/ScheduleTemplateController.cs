using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>API контроллер для работы с шаблонами расписаний</summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ScheduleTemplateController : Controller
    {
        private readonly IExtraFieldsService extraFieldsService;
        private readonly IScheduleTemplateService scheduleTemplateService;

        /// <summary>Конструктор класса ScheduleTemplateController</summary>
        /// <param name="extraFieldsService">Сервис организации карточки</param>
        /// <param name="scheduleTemplateService">Сервис шаблонов расписаний</param>
        public ScheduleTemplateController(IExtraFieldsService extraFieldsService,
            IScheduleTemplateService scheduleTemplateService)
        {
            this.extraFieldsService = extraFieldsService;
            this.scheduleTemplateService = scheduleTemplateService;
        }

        /// <summary>Возвращает объект шаблона расписания по идентификатору</summary>
        /// <param name="id">Идентификатор шаблона расписания</param>
        /// <returns>Найденный шаблон расписания</returns>
        [HttpGet("{id}/get")]
        public ScheduleTemplateViewModel Get(long id)
        {
            return scheduleTemplateService.Get(id);
        }

        /// <summary>Возвращает список объектов ScheduleTemplateBaseModel</summary>
        /// <returns>Массив объектов ScheduleTemplateBaseModel</returns>
        [HttpGet("list")]
        public ScheduleTemplateBaseModel[] GetList()
        {
            // Get() is materialised here, so the whole list is read before the response is
            // written.
            return scheduleTemplateService.Get().ToArray();
        }

        /// <summary>Создает новый объект шаблона расписания</summary>
        /// <param name="model">Объект, представляющий новый шаблон расписания. Поле Name обязательно к заполнению</param>
        /// <returns>Созданный шаблон расписания</returns>
        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ScheduleTemplateViewModel Create([FromBody] ScheduleTemplateViewModel model)
        {
            // Create, Update and Delete share one Demand id, while the read actions need only
            // authentication.
            return scheduleTemplateService.Create(model);
        }

        /// <summary>Обновляет шаблон расписания по ID</summary>
        /// <param name="model">Объект, представляющий шаблон расписания</param>
        /// <returns>Обновлённый шаблон расписания</returns>
        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ScheduleTemplateViewModel Update([FromBody] ScheduleTemplateViewModel model)
        {
            return scheduleTemplateService.Update(model);
        }

        /// <summary>Удаление целевого шаблона расписания</summary>
        /// <param name="id">Идентификатор шаблона расписания для удаления</param>
        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id)
        {
            scheduleTemplateService.Delete(id);
        }

        /// <summary>Возвращает схему дополнительных полей</summary>
        /// <returns>Схема дополнительных полей</returns>
        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            // The schema is limited to extra fields whose owner type is ScheduleTemplate.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ScheduleTemplate);
        }

        /// <summary>Возвращает грид шаблонов расписаний</summary>
        /// <param name="gridRequestOptions">Данные для отображения грида шаблонов расписаний</param>
        /// <returns>GridRequestResult со значением ScheduleTemplateBaseModel</returns>
        [HttpPost("grid")]
        public GridRequestResult<ScheduleTemplateBaseModel> GetGrid(
            [FromBody] GridRequestOptions gridRequestOptions)
        {
            // Unlike GetList, this path pages and filters in the service with the grid options.
            return scheduleTemplateService.GetGrid(gridRequestOptions);
        }
    }
}
