using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>Контроллер разрешений</summary>
    [Authorize]
    [Demand("0734AC4E-345B-47E8-AA3E-F073149F629B", "c687562E-c743-425f-8168-5bb0945af4b3")]
    [Route("api/[controller]")]
    public class PermissionController : Controller
    {
        /// <summary>
        /// The Demand on the class applies to every action, so even the read actions need the
        /// listed permissions.
        /// </summary>
        private readonly IPermissionRepository repository;
        private readonly ISecurityWrapper securityWrapper;
        private readonly IPermissionEditService permissionEditService;

        /// <summary>Конструктор класса PermissionController</summary>
        /// <param name="repository">Репозиторий разрешений</param>
        /// <param name="securityWrapper">Обертка безопасности</param>
        /// <param name="permissionEditService">Сервис редактирования разрешения</param>
        public PermissionController(IPermissionRepository repository, ISecurityWrapper securityWrapper,
            IPermissionEditService permissionEditService)
        {
            this.repository = repository;
            this.securityWrapper = securityWrapper;
            this.permissionEditService = permissionEditService;
        }

        /// <summary>Возвращает модель разрешения по идентификатору</summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Модель разрешения</returns>
        [HttpGet("{id}/get")]
        public PermissionViewModel Get(long id)
        {
            return repository.Get(id);
        }

        /// <summary>Возвращает список групп</summary>
        /// <returns>Список групп</returns>
        [HttpGet("groups")]
        public IEnumerable<IdNameModel> Groups()
        {
            // Groups without permissions are left out, and the rest are sorted by name and
            // projected to id and name.
            return securityWrapper.GetGroups().Where(g => g.Permissions.Any()).OrderBy(g => g.GroupName).Select(g => new IdNameModel { Id = g.Id, Name = g.GroupName }).ToList();
        }

        /// <summary>Возвращает список разрешений</summary>
        /// <returns>Список разрешений</returns>
        [HttpGet("group/{groupId}/list")]
        public IEnumerable<PermissionViewModel> List(long groupId)
        {
            return repository.GetByGroupId(groupId);
        }

        /// <summary>Возвращает модель текстового разрешения по идентификатору</summary>
        /// <param name="id">Идентификатор разрешения</param>
        /// <returns>Найденная модель текстового разрешения</returns>
        [HttpGet("{id}/textPermission")]
        public TextPermissionModel TextPermission(long id)
        {
            return repository.GetTextPermission(id);
        }

        /// <summary>Возвращает модель числового разрешения по идентификатору</summary>
        /// <param name="id">Идентификатор разрешения</param>
        /// <returns>Найденная модель числового разрешения</returns>
        [HttpGet("{id}/numericPermission")]
        public NumericPermissionModel NumericPermission(long id)
        {
            return repository.GetNumericPermission(id);
        }

        /// <summary>Возвращает модель логического разрешения по идентификатору</summary>
        /// <param name="id">Идентификатор разрешения</param>
        /// <returns>Найденная модель логического разрешения</returns>
        [HttpGet("{id}/logicalPermission")]
        public LogicalPermissionModel LogicalPermission(long id)
        {
            return repository.GetLogicalPermission(id);
        }

        /// <summary>Возвращает модель разрешения для подраздела по идентификатору</summary>
        /// <param name="id">Идентификатор разрешения</param>
        /// <returns>Найденная модель разрешения для подраздела</returns>
        [HttpGet("{id}/subjectPermission")]
        public SubjectPermissionViewModel SubjectPermission(long id)
        {
            return repository.GetSubjectPermission(id);
        }

        /// <summary>Редактирует разрешение в случае, если родительское разрешение является текстовым</summary>
        /// <param name="model">Модель редактирования текстового разрешения</param>
        /// <returns>Идентификатор записи</returns>
        [HttpPost("textPermission/edit")]
        public string EditTextPermission([FromBody] TextPermissionEditModel model)
        {
            return permissionEditService.EditTextPermission(model);
        }

        /// <summary>Редактирует разрешение в случае, если родительское разрешение является числовым</summary>
        /// <param name="model">Модель редактирования числового разрешения</param>
        /// <returns>Идентификатор записи</returns>
        [HttpPost("numericPermission/edit")]
        public string EditNumericPermission([FromBody] NumericPermissionEditModel model)
        {
            return permissionEditService.EditNumericPermission(model);
        }

        /// <summary>Редактирует разрешение в случае, если родительское разрешение является логическим</summary>
        /// <param name="model">Модель редактирования логического разрешения</param>
        /// <returns>Идентификатор записи</returns>
        [HttpPost("logicalPermission/edit")]
        public string EditLogicalPermission([FromBody] LogicalPermissionEditModel model)
        {
            return permissionEditService.EditLogicalPermission(model);
        }

        /// <summary>Редактирует разрешение в случае, если родительское разрешение не является ни логическим, ни численным, ни текстовым, т.е. является разделом приложения</summary>
        /// <param name="model">Модель редактирования разрешения</param>
        /// <returns>Если при обновлении были изменены права или группа -> вернет true, иначе false</returns>
        [HttpPost("subjectPermission/edit")]
        public bool EditSubjectPermission([FromBody] SubjectPermissionEditModel model)
        {
            // This returns a bool telling whether rights or group changed, while the other edit
            // actions return the record id as a string.
            return permissionEditService.EditSubjectPermission(model);
        }
    }
}
