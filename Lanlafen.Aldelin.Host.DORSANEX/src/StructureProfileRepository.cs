/*
 * Adds permission checks to the base grid repository for structure selector templates, run before
 * add, update and delete. Each public method takes the caller's SID and checks the permissions it
 * needs through the security permission service. Only after the checks pass does it hand the DTO
 * or id to the base class member that takes no SID. A system profile needs either of the two
 * profile management permissions. Changing a profile whose stored author is another subject needs
 * the general management permission. A refused call throws SecurityException with the translated
 * "blockedStatus" text before anything reaches the base class.
 */
using DORSANEX.Core.Contracts;
using System.Security;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Notification;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StructureProfileRepository<TViewDto, TInputDto> 
        : GridDtoWithExtraFieldsRepository<StructureSelectorTemplate, TViewDto, TInputDto>, IStructureProfileRepository<TViewDto, TInputDto>
        where TViewDto : IIdContainer, IExtraFieldsModel
        where TInputDto: IIdContainer, IStructureProfileInputModel
    {
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly ILocalizationService<LocalizationResources> localizationService;

        public StructureProfileRepository(IEntityFactory<StructureSelectorTemplate, TInputDto> entityFactory,
            IDatabaseContext dbContext,
            IMapperBase<StructureSelectorTemplate, TViewDto> entityMapper,
            IExtraFieldsService extraFieldsService,
            ISecurityPermissionService securityPermissionService,
            ILocalizationService<LocalizationResources> localizationService,
            INotificationService<TViewDto> notificationService) 
            : base(dbContext, entityFactory, entityMapper, extraFieldsService, notificationService)
        {
            this.securityPermissionService = securityPermissionService;
            this.localizationService = localizationService;
        }

        /// <inheritdoc/>
        public TViewDto Add(TInputDto dto, string userSid)
        {
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }

            // A new profile has no stored entity yet, so only the requested system flag is checked
            // and there is no author check.
            ThrowIfProfileIsSystemAndUserNotHasManageProfile(dto.IsSystem, userSid);
            // Calls the inherited single-argument Add, so the permission check always runs before
            // the write.
            return Add(dto);
        }

        /// <inheritdoc/>
        public TViewDto Update(TInputDto dto, string userSid)
        {
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }
            // The stored entity is loaded before the base update so the checks use the persisted
            // author and both the persisted and the requested system flag.
            var entity = dbContext.Session.Query.Single<StructureSelectorTemplate>(dto.Id);
            // ORing the two flags blocks two things for a user without either permission: editing
            // a stored system profile, and turning an ordinary profile into one. Example: stored
            // false and requested true gives true, so a user with neither permission gets a
            // SecurityException.
            ThrowIfProfileIsSystemAndUserNotHasManageProfile(entity.IsSystem || dto.IsSystem, userSid);
            // A user holding only the system profile permission passes the check above on someone
            // else's profile but fails here, because a non-author needs
            // ManageProfileWorkCenterAndDepartments.
            ThrowIfDifferentSIDAndUserNotHasManageProfile(((Subject) entity.Author).SID, userSid);

            return Update(dto);
        }

        /// <inheritdoc/>
        public void Delete(long id, string userSid)
        {
            // Loads the stored entity, so the checks use its persisted system flag and author
            // rather than anything the caller sends.
            var entity = dbContext.Session.Query.Single<StructureSelectorTemplate>(id);
            this.ThrowIfProfileIsSystemAndUserNotHasManageProfile(entity.IsSystem, userSid);
            this.ThrowIfDifferentSIDAndUserNotHasManageProfile(((Subject) entity.Author).SID, userSid);
            base.Delete(id);
        }

        private bool CanEditProfile(string userSid)
        {
            return this.securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageProfileWorkCenterAndDepartments);
        }

        private bool CanEditSystemProfile(string userSid)
        {
            return this.securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageSystemProfileWorkCenterAndDepartments);
        }

        private void ThrowIfProfileIsSystemAndUserNotHasManageProfile(bool isSystem, string userSid)
        {
            // Because of short-circuiting, the permission service is not queried at all for
            // non-system profiles. CanEditSystemProfile is queried only when CanEditProfile
            // returns false.
            if (isSystem && !this.CanEditProfile(userSid) && !this.CanEditSystemProfile(userSid)) {
                throw new SecurityException(this.localizationService.Translate("blockedStatus"));
            }
        }

        private void ThrowIfDifferentSIDAndUserNotHasManageProfile(string authorSid, string userSid)
        {
            // This is plain string equality, so SIDs must match exactly, case included. An author
            // changing their own profile needs no permission here.
            if (authorSid != userSid && !this.CanEditProfile(userSid)) {
                throw new SecurityException(this.localizationService.Translate("blockedStatus"));
            }
        }
    }
}
