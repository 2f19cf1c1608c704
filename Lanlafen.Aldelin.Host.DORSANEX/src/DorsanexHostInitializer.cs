/*
 * Wires the DORSANEX module into the Aldelin host: it registers the web client's routes and menu
 * entries, makes sure four default security groups exist, declares three permission groups with
 * their default holders, and starts and stops the host's background services. Route titles and
 * permission titles are passed as delegates, so Translate runs only when something invokes them.
 * Group names, by contrast, are translated at once. Start brings the services up in a fixed
 * sequence on the caller's thread and blocks on the scheduler's asynchronous initialization, while
 * Stop touches only the server manager. Every collaborator arrives through the constructor and is
 * kept in a readonly field.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;





namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Exposes the setup steps (routes, security, service start) plus Stop. None of its methods
    /// call one another, so the order between them is up to the caller. Inside
    /// EnsureSubjectPermission, the groups are ensured before the permission chains that name their
    /// SIDs.
    /// </summary>
    public class DorsanexHostInitializer
    {
        /// <summary>
        /// Permission registry, used only by EnsureSubjectPermission. Each AddDefaultPermission
        /// there is called on the value returned by AddGroup or by the previous
        /// AddDefaultPermission, so one chain belongs to one AddGroup call.
        /// </summary>
        private readonly ISecurityWrapper securityInitializer;
        /// <summary>
        /// Initialized in Start after the performance counters and the indicator validation
        /// subscription, and before the event log service.
        /// </summary>
        private readonly EntityTriggerInitializer entityTriggerInitializer;
        private readonly IEventLogService eventLogService;
        /// <summary>
        /// The only service that both Start and Stop use.
        /// </summary>
        private readonly ServerManager serverManager;
        /// <summary>
        /// Its initialization is asynchronous, and Start blocks on it before the gRPC service
        /// starts.
        /// </summary>
        private readonly ISignals2Scheduler signals2Scheduler;
        private readonly GrpcEventService grpcEventService;
        /// <summary>
        /// Typed localizer that supplies every route title, default group name and permission title
        /// in this class.
        /// </summary>
        private readonly ILocalizationService<LocalizationResources> localizer;
        /// <summary>
        /// Produces no text here. Start only installs it as ResourceManager.DefaultLocalizer.
        /// </summary>
        private readonly ILocalizationService commonLocalizer;
        /// <summary>
        /// Writes just the begin and end lines of Start. A failed start therefore logs the begin
        /// line without the end line.
        /// </summary>
        private readonly ILogger<DorsanexHostInitializer> logger;
        /// <summary>
        /// This field and the next two are the first things Start initializes, in field order.
        /// </summary>
        private readonly FileIndicatorPerformanceCounters fileIndicatorPerformanceCounters;
        private readonly SignalRSubscriptionsPerformanceCounters signalRSubscriptionsPerformanceCounters;
        private readonly IndicatorValidationSubscriptionService indicatorValidationSubscriptionService;

        /// <summary>
        /// Builds one RouteInfo per screen, from a permission rule, a URL pattern, a client module
        /// path and a title delegate, then sets the menu properties in an object initializer.
        /// Routes from host monitoring through license pass a fifth argument of true and reuse
        /// MenuGroup/MenuOrder numbers already taken by earlier routes. For example, reportSettings
        /// has group 1, order 1, the same pair as analytics. The root, userNotifications and
        /// kpiContext routes set neither IsModule nor menu numbers, so those keep RouteInfo's
        /// defaults.
        /// </summary>
        public void RegisterRoutes(IRouteManager routeManager)
        {
            // Menu group 1 runs from analytics through reports, dashboards, signals, signals 2.0
            // and KPI to tool, as orders 1 to 7.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageAnalytics),
                "analytics(/:id*detail)",
                "modules/analytics/shell",
                () => localizer.Translate("moduleAnalytic"))
            {
                Url = "analytics",
                Css = FontAwesomeIcon.Analysis.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 1
            });
            // Requires ManageReports and uses the same ExcelReport icon as the reportSettings
            // route registered further down.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageReports),
                "excelReportGenerator(/:id)",
                "modules/excelReportGenerator/shell",
                () => localizer.Translate("moduleReports"))
            { 
                Url = "excelReportGenerator",
                Css = FontAwesomeIcon.ExcelReport.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 2 });

            // Passes both dashboard permissions to a single RouteRule.Has call. Whether one or
            // both are needed is decided by RouteRule, not here.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageGlobalDashboards, DORSANEXPermission.ManageDashboards),
                "dashboards(/:id*detail)",
                "modules/dashboards/shell",
                () => localizer.Translate("moduleDashboards"))
            {
                Url = "dashboards",
                Css = FontAwesomeIcon.Dashboard.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 3
            });

            // Its module path sits under dorsanex/ rather than modules/, as do the enterprise,
            // monitoring and statistic routes.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSignals),
                "signals",
                "dorsanex/signals/index",
                () => localizer.Translate("moduleSignals"))
            {
                Url = "signals",
                Css = FontAwesomeIcon.Signals.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 4, 
            });

            // Shares its permission and icon with the signals route. The title is that route's
            // translation with " 2.0" appended, so a translation of "Signals" shows as "Signals
            // 2.0". Url points at the triggers sub-path rather than the pattern's root.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSignals),
                "signals2(/:id*detail)",
                "modules/signals2/shell",
                () => localizer.Translate("moduleSignals") + " 2.0")
            {
                Url = "signals2/triggers",
                Css = FontAwesomeIcon.Signals.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 5
            });

            // Takes the same two-permission rule and icon as the kpi/kpiContext route registered
            // at the end of this method.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSettings, DORSANEXPermission.KPI.ManageKPI),
                "kpi",
                "modules/kpi/index",
                () => localizer.Translate("moduleKpi"))
            {
                Url = "kpi",
                Css = FontAwesomeIcon.Kpi.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 6
            });

            // ManageTool comes from the ToolManagement permission group declared at the end of
            // EnsureSubjectPermission, not from the DORSANEX group.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageTool),
                "tool(/*detail)",
                "modules/tool/shell",
                () => localizer.Translate("moduleTool"))
            {
                Url = "tool",
                Css = FontAwesomeIcon.ToolExecutor.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 7
            });



            // Menu group 2 covers loader, control programs, products, technology, planning and
            // maintenance, as orders 1 to 6. Loader requires UploadPrograms, which by default only
            // the control program managers group holds.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.UploadPrograms),
                "loader",
                "modules/programLoader/shell",
                () => localizer.Translate("moduleProgramLoader"))
            {
                Url = "loader",
                Css = FontAwesomeIcon.ProgramLoader.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 1
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageControlPrograms),
                "controlPrograms(/*detail)",
                "modules/controlPrograms/shell",
                () => localizer.Translate("moduleControlPrograms"))
            {
                Url = "controlPrograms",
                Css = FontAwesomeIcon.ControlPrograms.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 2
            });

            // Guarded by ManageReferenceBooks, the same permission as maintenance. The
            // referenceBooks route itself needs only an authenticated user.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageReferenceBooks),
                "products(/*detail)",
                "modules/products/shell",
                () => localizer.Translate("moduleProducts"))
            {
                Url = "products",
                Css = FontAwesomeIcon.Products.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 3
            });

            // ManageTechnology is granted by default to both Administrators and the technologist
            // group ensured in EnsureSubjectPermission.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageTechnology),
                "technology(/:id*detail)",
                "modules/technology/shell",
                () => localizer.Translate("moduleTechnology"))
            {
                Url = "technology",
                Css = FontAwesomeIcon.Technology.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 4
            });

            // Url opens the jobs sub-path, while the pattern's root is planning.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManagePlanning),
                "planning(/*detail)",
                "modules/planning/shell",
                () => localizer.Translate("modulePlanning"))
            {
                Url = "planning/jobs",
                Css = FontAwesomeIcon.PlanningJobs.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 5
            });


            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageReferenceBooks),
                "maintenance(/*detail)",
                "modules/maintenance/shell",
                () => localizer.Translate("moduleMaintenance"))
            {
                Url = "maintenance",
                Css = FontAwesomeIcon.Maintenance.GetFullClass(),
                IsModule = true,
                MenuGroup = 2,
                MenuOrder = 6
            });



            // Menu group 3 holds journals (order 1) and referenceBooks (order 2).
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageJournals),
                "journals(/*details)",
                "modules/journals/shell",
                () => localizer.Translate("moduleJournals"))
            {
                Url = "journals",
                Css = FontAwesomeIcon.Journals.GetFullClass(),
                IsModule = true,
                MenuGroup = 3,
                MenuOrder = 1
            });

            // RouteRule.Authorized means no specific permission is required, unlike the products
            // and maintenance routes, which need ManageReferenceBooks.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "referenceBooks(/*detail)",
                "modules/referenceBooks/shell",
                () => localizer.Translate("moduleReferenceBooks"))
            {
                Url = "referenceBooks",
                Css = FontAwesomeIcon.ReferenceBooks.GetFullClass(),
                IsModule = true,
                MenuGroup = 3,
                MenuOrder = 2
            });




            // Menu group 4 holds three workstation entries. All three register the same pattern
            // and module, "arm", and set IsOutside. They differ only in title, icon and the
            // fragment after '#' in Url.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "arm",
                "arm",
                () => localizer.Translate("moduleOperator"))
            {
                Url = "arm#/operator",
                Css = FontAwesomeIcon.ArmOperator.GetFullClass(),
                IsModule = true,
                IsOutside = true,
                MenuGroup = 4,
                MenuOrder = 1
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "arm",
                "arm",
                () => localizer.Translate("moduleForeman"))
            {
                Url = "arm#/foreman",
                Css = FontAwesomeIcon.ArmForeman.GetFullClass(),
                IsModule = true,
                IsOutside = true,
                MenuGroup = 4,
                MenuOrder = 2
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "arm",
                "arm",
                () => localizer.Translate("moduleArmMaintenance"))
            {
                Url = "arm#/maintenance",
                Css = FontAwesomeIcon.ArmMaintenace.GetFullClass(),
                IsModule = true,
                IsOutside = true,
                MenuGroup = 4,
                MenuOrder = 3
            });

            // The only route in menu group 5. It sets no Url, so its Url is whatever RouteInfo
            // defaults to.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageVibration),
                "vibration",
                "modules/vibration/shell",
                () => localizer.Translate("moduleVibration"))
            {
                Css = FontAwesomeIcon.ModuleVibration.GetFullClass(),
                IsModule = true,
                MenuGroup = 5,
                MenuOrder = 1
            });

            // First route to pass true as the fifth constructor argument; every route through
            // license does the same. Its group 0, order 1 pair is also used by the monitoring
            // route registered later.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageDrivers),
                "host(/*detail)",
                "modules/dorsanexServers/index",
                () => localizer.Translate("moduleMonitoring"),
                true)
            {
                Url = "host",
                Css = FontAwesomeIcon.Host.GetFullClass(),
                IsModule = true,
                MenuGroup = 0,
                MenuOrder = 1
            });

            // Passes the view and the manage permission for the enterprise structure to one rule.
            // It takes order 3 in group 0, and no route here takes order 2.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure),
                "enterprise",
                "dorsanex/enterprise/index",
                () => localizer.Translate("moduleEnterpriseStructure"),
                true)
            {
                Url = "enterprise",
                Css = FontAwesomeIcon.Monitoring.GetFullClass(),
                IsModule = true,
                MenuGroup = 0,
                MenuOrder = 3
            });

            // Guarded by ExcelReportPermission.ManageReportTemplates, which the Excel permission
            // group declares. The routes from here to toolSettings fill group 1 orders 1 to 7
            // again.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(ExcelReportPermission.ManageReportTemplates),
                "reportSettings(/:id)",
                "modules/reportSettings/shell",
                () => localizer.Translate("categoryReportSettings"),
                true)
            {
                Url = "reportSettings",
                Css = FontAwesomeIcon.ExcelReport.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 1
            });

            // Uses the same permission as reportSettings, so both report template screens open to
            // the same holders.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(ExcelReportPermission.ManageReportTemplates),
                "excelReportTemplates(/*detail)",
                "modules/excelReportTemplates/shell",
                () => localizer.Translate("categoryReportTemplates"),
                true)
            {
                Url = "excelReportTemplates",
                Css = FontAwesomeIcon.Excel.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 2
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageExtraFields),
                "extraFields(/:id)",
                "modules/extraFields/shell",
                () => localizer.Translate("moduleExtraFields"),
                true)
            {
                Url = "extraFields",
                Css = FontAwesomeIcon.ExtraFields.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 3
            });


            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageMicroservices),
                "microserviceSettings(/*detail)",
                "modules/microserviceSettings/shell",
                () => localizer.Translate("moduleMicroservices"),
                true)
            {
                Url = "microserviceSettings",
                Css = FontAwesomeIcon.Microservices.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 4
            });

            // Guarded by ManageSettings, like the messenger and system settings routes that
            // follow.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSettings),
                "ticketsSetup",
                "modules/ticketsSetup/index",
                () => localizer.Translate("moduleTicketsSetup"),
                true)
            {
                Url = "ticketsSetup",
                Css = FontAwesomeIcon.TicketsSetup.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 5
            });


            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSettings),
                "messenger",
                "modules/messenger/index",
                () => localizer.Translate("moduleMessenger"),
                true)
            {
                Url = "messenger",
                Css = FontAwesomeIcon.Messenger.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 6
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageToolSettings),
                "toolSettings(/*detail)",
                "modules/toolSettings/shell",
                () => localizer.Translate("moduleToolSettings"),
                true)
            {
                Url = "toolSettings",
                Css = FontAwesomeIcon.ToolExecutor.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 7
            });

            // Menu group 6 starts at order 2, and no route in this method takes order 1 there.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSettings),
                "settings(/*detail)",
                "modules/settings/shell",
                () => localizer.Translate("moduleSystemSettings"),
                true)
            {
                Url = "settings",
                Css = FontAwesomeIcon.Settings.GetFullClass(),
                IsModule = true,
                MenuGroup = 6,
                MenuOrder = 2
            });

            // Url opens the host sub-path of the clearing pattern.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageClearDatabase),
                "clearing(/*detail)",
                "modules/clearDatabase/shell",
                () => localizer.Translate("moduleClearDatabase"),
                true)
            {
                Url = "clearing/host",
                Css = FontAwesomeIcon.ClearDatabase.GetFullClass(),
                IsModule = true,
                MenuGroup = 6,
                MenuOrder = 3
            });

            // Menu group 7 holds this route and license, as orders 2 and 3. Both need only an
            // authenticated user.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "apiSpecifications(/*detail)",
                "modules/apiSpecifications/index",
                () => localizer.Translate("moduleApi"),
                true)
            {
                Url = "apiSpecifications",
                Css = FontAwesomeIcon.ApiSpecifications.GetFullClass(),
                IsModule = true,
                MenuGroup = 7,
                MenuOrder = 2
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "license(/*detail)",
                "modules/license/shell",
                () => localizer.Translate("moduleLicense"),
                true)
            {
                Url = "license",
                Css = FontAwesomeIcon.License.GetFullClass(),
                IsModule = true,
                MenuGroup = 7,
                MenuOrder = 3
            });



            // Root route: empty pattern and Url, and a fixed title "DORSANEX" that is not
            // translated. It sets no icon, IsModule or menu numbers.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "",
                "index",
                () => "DORSANEX")
            {
                Url = ""
            });

            // Sets a menu position (group 0, order 1) but neither IsModule nor Css, unlike the
            // host route that shares that pair.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageMonitoring),
                "monitoring",
                "dorsanex/monitoring/index",
                () => localizer.Translate("moduleMonitoring"))
            {
                Url = "monitoring",
                MenuGroup = 0,
                MenuOrder = 1
            });
            // Sets IsModule to false explicitly and nests two child routes. The parent requires
            // ManageStatistics, while each child is built with only RouteRule.Authorized. The
            // parent and the envStat child point at the same module path.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageStatistics),
                "statistic",
                "dorsanex/statistic/equipmentState",
                () => localizer.Translate("moduleEquipmentState"))
            {
                IsModule = false,
                ChildRoutes = new() {
                    new RouteInfo(RouteRule.Authorized,
                        "envStat(/*details)",
                        "dorsanex/statistic/equipmentState",
                        () => localizer.Translate("categoryEquipmentState")),
                    new RouteInfo(RouteRule.Authorized,
                        "envStat4(/*details)",
                        "dorsanex/statistic/equipmentState4",
                        () => localizer.Translate("categoryEquipmentState4")),
                },

            });

            // Css is a literal class string rather than a FontAwesomeIcon value, and no menu
            // position is set.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "userNotifications",
                "modules/userNotifications/shell",
                () => localizer.Translate("myNotifications"))
            {
                Url = "userNotifications",
                Css = "fa fa-bell-o"
            });

            // Second KPI entry, for the kpiContext sub-path, with the same rule, icon and title
            // key as the kpi route.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has(DORSANEXPermission.ManageSettings, DORSANEXPermission.KPI.ManageKPI),
                "kpi/kpiContext(/:id)",
                "modules/kpi/kpiContext",
                () => localizer.Translate("moduleKpi"))
            {
                Url = "kpi/kpiContext",
                Css = FontAwesomeIcon.Kpi.GetFullClass()
            });
        }






        /// <summary>
        /// First makes sure four default groups exist, one check per SID. Then it declares the
        /// DORSANEX, Excel and ToolManagement permission groups. Each check calls SingleOrDefault
        /// on Query.All&lt;Group&gt;() filtered by SID. A null result leads to constructing a Group
        /// with that SID and a translated name. Two groups with the same SID make SingleOrDefault
        /// throw InvalidOperationException, which ends the method before any permission is
        /// declared. In the DORSANEX chain, DorsanexServerManage and ManageDrivers share the title
        /// key permissionManageDrivers. ManageGlobalGridProfiles,
        /// ManageSystemProfileWorkCenterAndDepartments and ManageWorkCenterCustomData also get no
        /// default holder.
        /// </summary>
        public void EnsureSubjectPermission()
        {
            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.Operators) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.Operators)
                {
                    // Translated right away, once, rather than through a delegate like the
                    // permission titles below.
                    Name = localizer.Translate("operators")
                };
            }

            // Same check-then-construct step for the control program managers SID. The chain below
            // makes that SID the only default holder of UploadPrograms and one of the holders of
            // ReadProgramText.
            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.ControlProgramManagers) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.ControlProgramManagers)
                {
                    Name = localizer.Translate("controlProgramManagers")
                };
            }

            // This is the TechnologistGroup SID to which the chain below grants ManageTechnology
            // alongside Administrators.
            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.TechnologistGroup) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.TechnologistGroup)
                {
                    Name = localizer.Translate("technologists")
                };
            }

            // Last of the four checks. Together they are independent, so any subset of the groups
            // may be constructed on one call.
            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.Foremen) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.Foremen)
                {
                    Name = localizer.Translate("foremen")
                };
            }

            // Each AddDefaultPermission takes an id, a title delegate, and then zero or more
            // further id strings. Group.Administrators is passed to most of
            // them. Some pass one of the default group SIDs created above. Entries with no
            // trailing id, such as dashboards, adjust jobs and write to driver, are registered
            // without one.
            securityInitializer.AddGroup(DORSANEXPermissionGroup.DORSANEX,
                    () => localizer.Translate("permissionGroupDorsanex"))
                .AddDefaultPermission(DORSANEXPermission.DorsanexServerManage,
                    () => localizer.Translate("permissionManageDrivers"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.AdjustJobs,
                    () => localizer.Translate("permissionAdjustJobs"))
                .AddDefaultPermission(DORSANEXPermission.ManageAnalytics,
                    () => localizer.Translate("permissionManageAnalytics"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageClearDatabase,
                    () => localizer.Translate("permissionManageClearDatabase"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageControlPrograms,
                    () => localizer.Translate("permissionManageControlPrograms"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageDashboards,
                    () => localizer.Translate("permissionManageDashboards"))
                .AddDefaultPermission(DORSANEXPermission.ManageDowntimes,
                    () => localizer.Translate("permissionManageDowntimes"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageDrivers,
                    () => localizer.Translate("permissionManageDrivers"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageEnterpriseStructure,
                    () => localizer.Translate("permissionManageEnterpriseStructure"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageExtraFields,
                    () => localizer.Translate("permissionManageExtraFields"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageGlobalDashboards,
                    () => localizer.Translate("permissionManageGlobalDashboards"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageGlobalGridProfiles,
                    () => localizer.Translate("permissionManageGlobalGridProfiles"))
                .AddDefaultPermission(DORSANEXPermission.ManageJournals,
                    () => localizer.Translate("permissionManageJournals"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageMicroservices,
                    () => localizer.Translate("permissionManageMicroservices"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageMonitoring,
                    () => localizer.Translate("permissionManageMonitoring"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManagePlanning,
                    () => localizer.Translate("permissionManagePlanning"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageProfileWorkCenterAndDepartments,
                    () => localizer.Translate("permissionManageProfileWorkCenterAndDepartments"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageReferenceBooks,
                    () => localizer.Translate("permissionManageReferenceBooks"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageReports,
                    () => localizer.Translate("permissionManageReports"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageSchedule,
                    () => localizer.Translate("permissionManageSchedule"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageSettings,
                    () => localizer.Translate("permissionManageSettings"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageSignals,
                    () => localizer.Translate("permissionManageSignals"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageStatistics,
                    () => localizer.Translate("permissionManageStatistics"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageSystemProfileWorkCenterAndDepartments,
                    () => localizer.Translate("permissionManageSystemProfileWorkCenterAndDepartments"))
                .AddDefaultPermission(DORSANEXPermission.ManageTechnology,
                    () => localizer.Translate("permissionManageTechnology"),
                    Group.Administrators,
                    DORSANEXDefaultSecurityGroups.TechnologistGroup)
                .AddDefaultPermission(DORSANEXPermission.ManageVibration,
                    () => localizer.Translate("permissionManageVibration"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageVncSettings,
                    () => localizer.Translate("permissionManageVncSettings"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageWorkCenterCustomData,
                    () => localizer.Translate("permissionManageWorkCenterCustomData"))
                .AddDefaultPermission(DORSANEXPermission.ManageWorkCenterGroups,
                    () => localizer.Translate("permissionManageWorkCenterGroups"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ReadProgramText,
                    () => localizer.Translate("permissionReadProgramText"),
                    Group.Administrators,
                    DORSANEXDefaultSecurityGroups.ControlProgramManagers,
                    Group.TechnologistGroup)
                .AddDefaultPermission(DORSANEXPermission.UploadPrograms,
                    () => localizer.Translate("permissionUploadPrograms"),
                    DORSANEXDefaultSecurityGroups.ControlProgramManagers)
                .AddDefaultPermission(DORSANEXPermission.UploadProgramsFromOperatorWS,
                    () => localizer.Translate("permissionUploadProgramsFromOperatorWs"),
                    DORSANEXDefaultSecurityGroups.Operators)
                .AddDefaultPermission(DORSANEXPermission.ViewEnterpriseStructure,
                    () => localizer.Translate("permissionViewEnterpriseStructure"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.WriteToDriver,
                    () => localizer.Translate("permissionWriteToDriver"))
                // The workplace permissions of the operator API (api/OperatorV5Job) and the media
                // viewer: the whole operator workplace, reading its jobs, runs and media, and two
                // that read the job list only (the code tells these two apart by nothing else).
                .AddDefaultPermission("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9",
                    () => localizer.Translate("permissionOperatorWorkplace"),
                    Group.Administrators,
                    DORSANEXDefaultSecurityGroups.Operators)
                .AddDefaultPermission("F8F33864-0BBB-471A-8536-0811232B8D7D",
                    () => localizer.Translate("permissionViewWorkplaceJobs"),
                    Group.Administrators)
                .AddDefaultPermission("F9DEA333-1D8D-408C-B853-548EBF649D56",
                    () => localizer.Translate("permissionViewWorkplaceJobList1"),
                    Group.Administrators)
                .AddDefaultPermission("71921D66-1993-443B-947E-142182C18C0F",
                    () => localizer.Translate("permissionViewWorkplaceJobList2"),
                    Group.Administrators);

            // Excel permission group with a single permission, ManageReportTemplates, which guards
            // both the reportSettings and excelReportTemplates routes.
            securityInitializer.AddGroup(DORSANEXPermissionGroup.Excel,
                    () => localizer.Translate("permissionGroupExcel"))
                .AddDefaultPermission(ExcelReportPermission.ManageReportTemplates,
                    () => localizer.Translate("permissionManageReportTemplates"),
                    Group.Administrators);

            // ManageTool guards the tool route and ManageToolSettings guards toolSettings. Both go
            // to Administrators by default.
            securityInitializer.AddGroup(DORSANEXPermissionGroup.ToolManagement,
                    () => localizer.Translate("permissionGroupTool"))
                .AddDefaultPermission(DORSANEXPermission.ManageTool,
                    () => localizer.Translate("permissionManageTool"),
                    Group.Administrators)
                .AddDefaultPermission(DORSANEXPermission.ManageToolSettings,
                    () => localizer.Translate("permissionManageToolSettings"),
                    Group.Administrators);
        }

        /// <summary>
        /// Runs every start-up step synchronously on the caller's thread. An exception from any
        /// step propagates out, skips all later steps and the end log line, and leaves the earlier
        /// steps done.
        /// </summary>
        public void Start()
        {
            logger.LogInformation("DORSANEX Host initialization begin");

            // Assigned before any service starts, so anything that reads
            // ResourceManager.DefaultLocalizer during the steps below already sees the common
            // localizer.
            ResourceManager.DefaultLocalizer = commonLocalizer;

            // The two performance counter sets and the indicator validation subscription are
            // initialized before the server manager starts.
            fileIndicatorPerformanceCounters.Initialize();
            signalRSubscriptionsPerformanceCounters.Initialize();
            indicatorValidationSubscriptionService.Initialize();
            entityTriggerInitializer.Initialize();
            eventLogService.Initialize();
            serverManager.Start();
            // Wait blocks until the scheduler's initialization completes. If the task faults, Wait
            // throws an AggregateException and the gRPC service below never starts.
            signals2Scheduler.InitializeAsync().Wait();
            // Started last, after the scheduler is ready.
            grpcEventService.Start();

            logger.LogInformation("DORSANEX Host initialization end");
        }

        

        /// <summary>
        /// Undoes only the serverManager.Start call. Nothing else begun in Start is stopped here,
        /// and the method doesn't check whether Start ran.
        /// </summary>
        public void Stop()
        {
            serverManager.Stop();
        }

        /// <summary>
        /// Stores each dependency unchanged, with no null checks. A null argument only shows up
        /// when the method using that field runs. For example, a null grpcEventService fails at the
        /// last step of Start, after every other service has already started.
        /// </summary>
        public 
            DorsanexHostInitializer(ISecurityWrapper securityInitializer, 
			EntityTriggerInitializer entityTriggerInitializer, 
			IEventLogService eventLogService,
			ServerManager serverManager,
			ISignals2Scheduler signals2Scheduler,
			GrpcEventService grpcEventService,
			ILocalizationService<LocalizationResources> localizer,
			ILocalizationService commonLocalizer,
			FileIndicatorPerformanceCounters fileIndicatorPerformanceCounters,
			SignalRSubscriptionsPerformanceCounters signalRSubscriptionsPerformanceCounters,
			IndicatorValidationSubscriptionService indicatorValidationSubscriptionService,
			ILogger<DorsanexHostInitializer> logger)
        {
            this.securityInitializer = securityInitializer;
            this.entityTriggerInitializer = entityTriggerInitializer;
            this.eventLogService = eventLogService;
            this.serverManager = serverManager;
            this.signals2Scheduler = signals2Scheduler;
            this.grpcEventService = grpcEventService;
            this.localizer = localizer;
			this.commonLocalizer = commonLocalizer;
            this.logger = logger;
            this.fileIndicatorPerformanceCounters = fileIndicatorPerformanceCounters;
            this.signalRSubscriptionsPerformanceCounters = signalRSubscriptionsPerformanceCounters;
            this.indicatorValidationSubscriptionService = indicatorValidationSubscriptionService;
		}
    }
}
