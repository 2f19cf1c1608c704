/*
 * Reads, lists, creates and deletes saved grid profiles for the current user, whose SID is fetched
 * from ICurrentUserProvider on each call. A profile is visible when it is global or owned by that
 * SID. The three read methods apply this filter in the query, while Delete checks it after loading
 * the profile. Creating or deleting a global profile also needs the ManageGlobalGridProfiles
 * permission. Three mappers shape the results: the base model for lists and creation, the full
 * model with Data for one profile, and the grid model with the owner SID for grids.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Grid;
    using global::DORSANEX.Core.Security;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Linq;
    using Lanlafen.Orm;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.Aldelin.Host.Security;

    public class GridProfileService : IGridProfileService
    {
        private readonly GridProfileBaseMapper gridProfileBaseMapper;
        private readonly GridProfileMapper gridProfileMapper;
        private readonly GridProfileGridMapper gridProfileGridMapper;

        private readonly ISecurityWrapper securityWrapper;
        private readonly IUserStore userStore;
        private readonly ICurrentUserProvider userProvider;
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly ILogger<GridProfileService> logger;

        /// <summary>
        /// Any exception is logged and turned into null, so callers cannot tell a missing or hidden
        /// profile from a query failure; SingleOrDefault throwing on more than one match also ends
        /// as null.
        /// </summary>
        public GridProfileModel? Get(long id)
        {
            try
            {
                var userSid = userProvider.GetCurrentUserSid();

                return Query.All<GridProfile>()
                    .Where(x => x.Id == id && (x.Global == true || x.Owner.SID == userSid))
                    .Select(gridProfileMapper.Map)
                    .SingleOrDefault();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error getting grid profile with ID = '{id}'", id);
                return null;
            }
        }

        /// <summary>
        /// Unlike Get and GetGrid, errors here are not caught and reach the caller. Descending
        /// order on the bool puts global profiles (true) before personal ones (false), and each
        /// group is sorted by name.
        /// </summary>
        public GridProfileBaseModel[] GetList(string gridKey)
        {
            var userSid = userProvider.GetCurrentUserSid();

            return Query.All<GridProfile>()
                .Where(x => x.GridKey == gridKey && (x.Global == true || x.Owner.SID == userSid))
                .OrderByDescending(x => x.Global).ThenBy(state => state.Name)
                .Select(gridProfileBaseMapper.Map)
                .ToArray();
        }

        public GridRequestResult<GridProfileGridModel> GetGrid(string gridKey, GridRequestOptions options)
        {
            try
            {
                var userSid = userProvider.GetCurrentUserSid();

                var profiles = Query.All<GridProfile>()
                    .Where(x => x.GridKey == gridKey && (x.Global == true || x.Owner.SID == userSid))
                    .OrderByDescending(x => x.Global).ThenBy(state => state.Name)
                    .Select(gridProfileGridMapper.Map);

                // The filtered, ordered and mapped sequence is handed, together with the request
                // options, to GridRequestProcessor to build the result.
                return GridRequestProcessor.ToGridRequestResult<GridProfileGridModel>(profiles.AsQueryable(), options);
            }
            catch (Exception ex)
            {
                // On failure the grid gets an empty page with TotalCount 0 instead of an
                // exception.
                logger.LogError(ex, "Error getting grid profile data for key = '{key}'", gridKey);
                return new GridRequestResult<GridProfileGridModel>()
                {
                    Data = Array.Empty<GridProfileGridModel>(),
                    TotalCount = 0
                };
            }
        }

        public GridProfileBaseModel Create(GridProfileInputModel model)
        {
            var userSid = userProvider.GetCurrentUserSid();

            // A personal profile needs no permission; a global one is rejected before the user is
            // loaded or anything is created.
            if (model.Global && !securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageGlobalGridProfiles))
            {
                throw new InsufficientPermissionsException(securityWrapper.GetPermissionName(DORSANEXPermission.ManageGlobalGridProfiles));
            }

            var user = userStore.GetUserBySid<User>(userSid, false);

            // The current user becomes the owner, which is the value later visibility checks
            // compare against.
            var gridState = new GridProfile(model.GridKey, model.Name, model.Data, model.Global, user);

            return gridProfileBaseMapper.Map(gridState);
        }

        public void Delete(long id)
        {
            // Loads the entity together with its Global flag and owner SID in one projection, so
            // the checks below use those values and profile.profile is the entity that gets
            // removed.
            var profile = Query.All<GridProfile>()
                .Where(profile => profile.Id == id)
                .Select(profile => new { profile, profile.Global, OwnerSID = profile.Owner.SID })
                .SingleOrDefault();

            var userSid = userProvider.GetCurrentUserSid();

            // A missing profile and another user's personal profile raise the same exception, so
            // the caller cannot tell which case occurred.
            if (profile == null || (!profile.Global && profile.OwnerSID != userSid))
            {
                throw new InvalidOperationException($"Grid profile with ID = '{id}' is not found or not available for current user.");
            }

            // Deleting any global profile needs the permission, even one the current user owns.
            if (profile.Global && !securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageGlobalGridProfiles))
            {
                throw new InsufficientPermissionsException(securityWrapper.GetPermissionName(DORSANEXPermission.ManageGlobalGridProfiles));
            }

            profile.profile.Remove();
        }

        public GridProfileService(
            GridProfileBaseMapper gridProfileBaseMapper,
            GridProfileMapper gridProfileMapper,
            GridProfileGridMapper gridProfileGridMapper,
            ISecurityWrapper securityWrapper,
            IUserStore userStore,
            ICurrentUserProvider userProvider,
            ISecurityPermissionService securityPermissionService,
            ILogger<GridProfileService> logger)
        {
            this.gridProfileBaseMapper = gridProfileBaseMapper;
            this.gridProfileMapper = gridProfileMapper;
            this.gridProfileGridMapper = gridProfileGridMapper;
            this.securityWrapper = securityWrapper;
            this.userStore = userStore;
            this.userProvider = userProvider;
            this.securityPermissionService = securityPermissionService;
            this.logger = logger;
        }
    }
}
