/*
 * Manages the dashboards stored through the Lanlafen.Orm Query API: reading them as AutoMapper
 * projections, listing those a user may see, saving with name and permission checks, and deleting.
 * Save is the only public entry for writes; it validates, then routes to Create or Update, and
 * Create itself ends in Update, so all field copying lives in one place. The user store resolves
 * SIDs to users, the permission service guards global dashboards, and the localizer supplies the
 * exception messages.
 */
using AutoMapper.QueryableExtensions;
using System;
using System.Linq;
using System.Security;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dashboard;
using DORSANEX.Core.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DashboardDataService : IDashboardDataService
    {
        #region Fields
        private readonly Host.Security.IUserStore userStore;
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly global::DORSANEX.Core.Localization.ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> localizer;
        private readonly IDashboardMapper mapper;
        #endregion

        #region Private methods
        /// <summary>
        /// Every by-id path goes through here, so an unknown id always surfaces as
        /// DashboardNotFoundException rather than null.
        /// </summary>
        private Dashboard GetEntity(long id) => Query.SingleOrDefault<Dashboard>(id) ?? throw new DashboardNotFoundException();
        #endregion

        #region Public methods
        /// <summary>
        /// ProjectTo applies the mapper's configuration inside the query, so only the columns T
        /// needs are selected, while Get&lt;T&gt;(long) maps an already loaded entity in memory.
        /// </summary>
        public IQueryable<T> Get<T>() => Query.All<Dashboard>().ProjectTo<T>(mapper.GetMapConfiguration());
        public T Get<T>(long id) => mapper.Map<Dashboard, T>(GetEntity(id));

        /// <summary>
        /// Union of the dashboards the user is directly attached to and the global dashboards that
        /// are open to everyone or share at least one of the user's groups; Union drops a dashboard
        /// that matches both halves.
        /// </summary>
        public IQueryable<T> GetUserDashboards<T>(string userSid)
        {
            var user = userStore.GetUserBySid<User>(userSid);
            var userGroups = user.Groups;
            return Query.All<Dashboard>().Where(x => x.Users.Contains(user))
                .Union(Query.All<Dashboard>().Where(d => d.IsGlobal && (d.AvailableToAll || d.Groups.Any(gr => userGroups.Contains(gr)))))
                .ProjectTo<T>(mapper.GetMapConfiguration());
        }

        public DashboardModel Save(DashboardModel dashboard, string userSid)
        {
            // The duplicate-name check ignores the dashboard's own row when editing (Id != 0), so
            // saving "Sales" again under the same name does not collide with itself.
            var dashboards = Query.All<Dashboard>().WhereOnCondition(dashboard.Id != 0, x => x.Id != dashboard.Id);
            if (dashboard.IsGlobal)
            {
                // Global names must be unique among all global dashboards, compared
                // case-insensitively, so "sales" clashes with an existing "Sales".
                dashboards = dashboards.Where(x => x.IsGlobal && x.Name.ToLower() == dashboard.Name.ToLower());
            }
            else
            {
                // Personal names are only unique per user: another user's personal "Sales" does
                // not block this one.
                dashboards = dashboards.Where(x => !x.IsGlobal && x.Users.Any(y => y.SID == userSid) && x.Name.ToLower() == dashboard.Name.ToLower());
            }

            if (dashboards.Any())
            {
                throw new Exception(localizer.Translate("dashboardXAlreadyExists", dashboard.Name));
            }

            if (dashboard.Id == 0)
            {
                if (dashboard.IsGlobal && !securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageGlobalDashboards))
                {
                    throw new SecurityException(localizer.Translate("youCantCreateGlobalDashboards"));
                }

                dashboard = Create(dashboard, userSid);
            }
            else
            {
                var existing = GetEntity(dashboard.Id);
                // A personal dashboard that belongs to someone else is reported as not found, not
                // as forbidden.
                if (!existing.IsGlobal && !existing.Users.Any(u => u.SID == userSid))
                {
                    throw new DashboardNotFoundException();
                }

                // The permission is needed when either the new or the stored state is global, so
                // turning a global dashboard into a personal one, or the reverse, needs it too.
                if ((dashboard.IsGlobal || existing.IsGlobal) && !securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageGlobalDashboards))
                {
                    throw new SecurityException(localizer.Translate("youCantEditGlobalDashboards"));
                }

                dashboard = Update(dashboard, userSid);
            }
            return dashboard;
        }

        private DashboardModel Create(DashboardModel model, string userSid)
        {
            var dashboard = new Dashboard();
            // Copies the new entity's id into the model so that Update loads that same entity
            // through GetEntity.
            model.Id = dashboard.Id;
            return Update(model, userSid);
        }
        private DashboardModel Update(DashboardModel model, string userSid)
        {
            var user = userStore.GetUserBySid<User>(userSid);
            var dashboard = GetEntity(model.Id);

            dashboard.Name = model.Name;
            dashboard.Options = model.Options;
            dashboard.IsGlobal = model.IsGlobal;
            dashboard.IsSingle = model.IsSingle;
            dashboard.AvailableToAll = model.AvailableToAll;

            // The saving user is attached only to personal dashboards, and existing user links are
            // never removed here.
            if (!model.IsGlobal && !dashboard.Users.Contains(user))
            {
                dashboard.Users.Add(user);
            }

            // Widgets are replaced wholesale; ToArray takes a copy so the loop does not enumerate
            // the collection it is removing from.
            foreach (var widget in dashboard.Widgets.ToArray())
            {
                widget.Remove();
            }

            foreach (var widget in model.Widgets)
            {
                dashboard.Widgets.Add(new Widget
                {
                    X = widget.X,
                    Y = widget.Y,
                    Width = widget.Width,
                    Height = widget.Height,
                    Options = widget.Options,
                    Name = widget.Name,
                    ShouldUseScrollbar = widget.ShouldUseScrollbar,
                });
            }

            // Group access is rebuilt only for global dashboards; for personal ones the stored
            // groups are left as they are, and AvailableToAll clears them entirely.
            if (dashboard.IsGlobal)
            {
                dashboard.Groups.Clear();
                dashboard.AvailableToAll = model.AvailableToAll;
                if (!dashboard.AvailableToAll)
                {
                    dashboard.Groups.AddRange(model.AccessGroupIds.Select(g => Query.Single<Group>(g)));
                }
            }

            return mapper.Map<Dashboard, DashboardModel>(dashboard);
        }
        /// <summary>
        /// Throws DashboardNotFoundException for an unknown id; no permission check happens here.
        /// </summary>
        public void Remove(long id) => GetEntity(id).Remove();
        #endregion

        public DashboardDataService(IDashboardMapper mapper, Host.Security.IUserStore userStore, Host.Security.ISecurityPermissionService securityPermissionService, global::DORSANEX.Core.Localization.ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> localizer)
        {
            this.mapper = mapper;
            this.userStore = userStore;
            this.securityPermissionService = securityPermissionService;
            this.localizer = localizer;
        }
    }
}
