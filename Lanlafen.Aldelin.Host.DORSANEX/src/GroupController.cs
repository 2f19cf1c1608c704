/*
 * Exposes HTTP endpoints for reading, creating, updating and deleting groups, and for changing
 * which subjects a group contains and which groups it belongs to. Reads of group view models go
 * through the injected read-only grid repository. Create, update, delete and membership changes
 * are handed to the security service. Those four actions carry a Demand attribute naming a
 * permission, and the class-level Authorize attribute applies to every action. SetInheritance and
 * GetExtension query entities directly through the database context session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>Контроллер групп</summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GroupController : Controller
    {
        /// <summary>
        /// All three dependencies arrive through the constructor; dbContext is used only by
        /// SetInheritance and GetExtension.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        private readonly ISecurityService securityService;
        private readonly IReadOnlyGridRepository<GroupViewModel> repository;

        public GroupController(IDatabaseContext dbContext, ISecurityService securityService, IReadOnlyGridRepository<GroupViewModel> repository)
        {
            this.dbContext = dbContext;
            this.securityService = securityService;
            this.repository = repository;
        }

        /// <summary>Возвращает объект группы по идентификатору</summary>
        /// <param name="id">Идентификатор группы</param>
        /// <returns>Найденная группа</returns>
        [HttpGet("{id}/get")]
        public GroupViewModel Get(long id)
        {
            return repository.Get(id);
        }

        /// <summary>Возвращает список всех групп</summary>
        /// <returns>Найденные группы</returns>
        [HttpGet("list")]
        public IEnumerable<GroupViewModel> GetList()
        {
            // ToArray runs any deferred query from the repository inside the action, not later
            // during response serialization.
            return repository.Get().ToArray();
        }

        /// <summary>Создает новую группу</summary>
        /// <param name="model">Объект, представляющий новую группу. Поле Name обязательно к заполнению</param>
        /// <returns>Идентификатор созданной записи</returns>
        [HttpPost("create")]
        [Demand(SubjectPermission.CreateGroup)]
        public long Create([FromBody] GroupModel model)
        {
            return securityService.CreateGroup(model);
        }

        /// <summary>Обновляет группу по ID</summary>
        /// <param name="model">Объект, представляющий группу</param>
        /// <returns>Идентификатор обновлённой записи</returns>
        [HttpPost("update")]
        [Demand(SubjectPermission.EditGroup)]
        public long Update([FromBody] GroupModel model)
        {
            // This endpoint always passes false as the second argument.
            return securityService.UpdateGroup(model, false);
        }

        /// <summary>Удаление целевой группы</summary>
        /// <param name="id">Идентификатор группы для удаления</param>
        [HttpPost("{id}/delete")]
        [Demand(SubjectPermission.DropGroup)]
        public void Delete(long id)
        {
            securityService.DropGroup(id);
        }

        /// <summary>Метод получения грида групп</summary>
        /// <param name="gridRequestOptions">Данные для отображения грида</param>
        [HttpPost("grid")]
        public GridRequestResult<GroupViewModel> GetGrid(
            [FromBody] GridRequestOptionsWithIds gridRequestOptions)
        {
            // The body is bound as GridRequestOptionsWithIds, so a client may send an Ids array
            // alongside the usual grid options; it is passed to the repository as is.
            return repository.GetGrid(gridRequestOptions);
        }

        /// <summary>Устанавливает наследование группы</summary>
        /// <param name="id">Идентификатор группы</param>
        /// <param name="groupPermissionModel">Модель наследования группы</param>
        [HttpPost("{id}/setInheritance")]
        [Demand(SubjectPermission.Inheritance)]
        public void SetInheritance(long id, [FromBody] GroupPermissionModel groupPermissionModel)
        {
            // The target group is loaded once, before any membership change, and reused in every
            // Include and Exclude call below.
            var group = dbContext.Session.Query.Single<Group>(id);
            // The model, each section and each list are optional; a null at any level skips only
            // that part. For example, a body with only MemberOf.Removed changes nothing else.
            if (groupPermissionModel != null)
            {
                if (groupPermissionModel.Memebers != null)
                {
                    // Memebers lists subjects put into or taken out of this group, so the group is
                    // the second argument to Include and Exclude.
                    if (groupPermissionModel.Memebers.Added != null)
                    {
                        // Ids are loaded and applied one at a time, in this fixed order:
                        // Memebers.Added, Memebers.Removed, MemberOf.Added, MemberOf.Removed.
                        foreach (var memeberId in groupPermissionModel.Memebers.Added)
                        {
                            var memeber = dbContext.Session.Query.Single<Subject>(memeberId);
                            securityService.Include(memeber, group);
                        }
                    }
                    if (groupPermissionModel.Memebers.Removed != null)
                    {
                        foreach (var memeberId in groupPermissionModel.Memebers.Removed)
                        {
                            var memeber = dbContext.Session.Query.Single<Subject>(memeberId);
                            securityService.Exclude(memeber, group);
                        }
                    }
                }
                // MemberOf reverses the roles: this group is the first argument, as the member,
                // and each listed group is the container.
                if (groupPermissionModel.MemberOf != null)
                {
                    if (groupPermissionModel.MemberOf.Added != null)
                    {
                        foreach (var memeberOfId in groupPermissionModel.MemberOf.Added)
                        {
                            var memeberOf = dbContext.Session.Query.Single<Group>(memeberOfId);
                            securityService.Include(group, memeberOf);
                        }
                    }
                    if (groupPermissionModel.MemberOf.Removed != null)
                    {
                        foreach (var memeberOfId in groupPermissionModel.MemberOf.Removed)
                        {
                            var memeberOf = dbContext.Session.Query.Single<Group>(memeberOfId);
                            securityService.Exclude(group, memeberOf);
                        }
                    }
                }
            }
        }

        /// <summary>Метод получения модели отображения расширения группы</summary>
        /// <param name="id">Идентификатор группы</param>
        [HttpGet("{id}/extension")]
        public GroupExtensionDto GetExtension(long id)
        {
            // Filters extensions by the owning group's id, projects each match into the DTO, and
            // takes the first. The provider name comes from the related IdentityProvider inside
            // the projection. If the group has no extension, the result is the type's default.
            return dbContext.Session.Query.All<GroupExtension>()
                .Where(x => x.Group.Id == id)
                .Select(x => new GroupExtensionDto
                {
                    Id = x.Id,
                    ExternalIdentifier = x.ExternalIdentifier,
                    IdentityProviderName = x.IdentityProvider.Name,
                    LastModified = x.LastModified,
                    Created = x.Created,
                }).FirstOrDefault();
        }
    }
}
