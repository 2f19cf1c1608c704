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
    /// Registers the host's navigation modules, creates the default user groups and permission
    /// sets, and starts and stops the background services. Constructor arguments are stored without
    /// null checks, so a missing dependency only fails when the member that uses it runs.
    /// </summary>
    public class DorsanexHostInitializer
    {
        private readonly ISecurityWrapper securityInitializer;
        private readonly EntityTriggerInitializer entityTriggerInitializer;
        private readonly IEventLogService eventLogService;
        private readonly ServerManager serverManager;
        private readonly ISignals2Scheduler signals2Scheduler;
        private readonly GrpcEventService grpcEventService;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly ILocalizationService commonLocalizer;
        private readonly ILogger<DorsanexHostInitializer> logger;
        private readonly FileIndicatorPerformanceCounters fileIndicatorPerformanceCounters;
        private readonly SignalRSubscriptionsPerformanceCounters signalRSubscriptionsPerformanceCounters;
        private readonly IndicatorValidationSubscriptionService indicatorValidationSubscriptionService;

        /// <summary>
        /// Each route's RouteRule.Has ids are the same strings registered as permissions in
        /// EnsureSubjectPermission. A route whose id is changed or removed on one side and not the
        /// other stops matching its permission. Titles are passed as delegates, so the localizer is
        /// called when a title is requested, not once at registration.
        /// </summary>
        public void RegisterRoutes(IRouteManager routeManager)
        {
            // Menu position comes from MenuGroup, then MenuOrder within the group. Group 1 holds
            // the main work modules, numbered 1 to 7 in the order they are registered here.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("3D6745A6-F3CD-430A-B970-FB5543799F60"),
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
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("E2484798-9618-4D0D-BD3B-6FD660D24DF4"),
                "excelReportGenerator(/:id)",
                "modules/excelReportGenerator/shell",
                () => localizer.Translate("moduleReports"))
            { 
                Url = "excelReportGenerator",
                Css = FontAwesomeIcon.ExcelReport.GetFullClass(),
                IsModule = true,
                MenuGroup = 1,
                MenuOrder = 2 });

            // This rule lists two ids, and both are registered as separate permissions: global
            // dashboards and dashboards.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("A5096B19-1BB8-470C-8410-98B617675092", "FBF54796-2AE9-4CA1-9F61-8E7FFFA276D0"),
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

            // This legacy signals page uses the same rule id as "signals2" below. Granting that
            // one permission makes both menu entries available.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("C02DC6FF-5469-43E1-8DA3-BD22FC9A6013"),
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

            // The route pattern is "signals2", but the menu link opens the triggers sub-path
            // directly. The title reuses the signals text with " 2.0" appended, so the two entries
            // can be told apart.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("C02DC6FF-5469-43E1-8DA3-BD22FC9A6013"),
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

            // This uses the same two ids as the "kpi/kpiContext" route at the end of the method.
            // Keep them in step so the context page follows the same access as the module.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1", "08871044-F6F3-4BF7-AF85-EB02DA2D76BA"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("F91077AC-F433-479F-9DDE-34254300F826"),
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



            // Group 2 starts its own MenuOrder sequence at 1. Order numbers only need to be unique
            // within a group.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("AA8B83E9-623D-4BAF-ADE9-6BFAFF70EECF"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("783CD02F-A279-422F-9E2A-324150250C55"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("9375F292-0FD2-4A15-BE82-E0FD089D9870"),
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

            // Clicking the menu entry opens "planning/jobs", while the route pattern still accepts
            // any "planning" sub-path.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("B5BA136E-4E92-4B46-B65B-823FD5067C3D"),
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


            // This shares the rule id of the products route, which is registered as the
            // reference-books permission. One grant therefore controls both menu entries.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("783CD02F-A279-422F-9E2A-324150250C55"),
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



            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("D274ED06-0B19-45C7-B64C-31397BCC20CD"),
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

            // RouteRule.Authorized is used here and on the other routes without an id: any
            // signed-in user sees them, and no permission entry is involved.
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




            // The three operator-workstation entries share the pattern "arm" and differ only in
            // the fragment of Url. IsOutside is set on all three, unlike the in-shell modules.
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

            // No Url is set, unlike the other menu modules.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("4DDC9B94-3520-4FF7-9963-614A46390E32"),
                "vibration",
                "modules/vibration/shell",
                () => localizer.Translate("moduleVibration"))
            {
                Css = FontAwesomeIcon.ModuleVibration.GetFullClass(),
                IsModule = true,
                MenuGroup = 5,
                MenuOrder = 1
            });

            // From here on, routes pass true as the fifth constructor argument. Their MenuGroup
            // and MenuOrder values repeat numbers already used above: "host" is group 0 order 1,
            // and "reportSettings" is group 1 order 1 like analytics.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("BB0A1D6C-AD83-452A-8D55-13283F6477F0"),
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

            // Two ids: one is the view permission and the other the manage permission for the
            // enterprise structure.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("000F43D7-28EA-4EF4-8069-5E38BB9FE41A", "1583CACC-4B1C-4B5C-B091-064EAB2CD160"),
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

            // "reportSettings" and "excelReportTemplates" share one rule id, the only permission
            // in the Excel permission group below.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("A74765EA-D044-4692-A77F-A5957557AB11"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("A74765EA-D044-4692-A77F-A5957557AB11"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("3D93E957-F63C-4758-B9F3-5B87F7316B27"),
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


            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("5A54CA69-0B1D-4267-A81F-26F5E06870A4"),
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

            // "ticketsSetup", "messenger" and "settings" are all gated by the same settings
            // permission id, which also appears in both kpi rules.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1"),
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


            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("BAC9A02F-B717-43F5-AFB2-6949064B12C6"),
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

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1"),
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

            // The menu link goes straight to the "host" sub-page of the clearing module.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("EF5B88D5-FFBD-46A0-BBCD-CC7C427CE4D1"),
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



            // The empty pattern is the root route. It has no menu data, and its title is fixed
            // text rather than a translation.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "",
                "index",
                () => "DORSANEX")
            {
                Url = ""
            });

            // This is not marked as a module. It shares group 0 order 1 with "host" above.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("0B50EF64-2B60-45D7-9F3E-EBCCCF2BBE42"),
                "monitoring",
                "dorsanex/monitoring/index",
                () => localizer.Translate("moduleMonitoring"))
            {
                Url = "monitoring",
                MenuGroup = 0,
                MenuOrder = 1
            });
            // IsModule is false. The two child routes are open to any authorized user and point at
            // separate equipment-state views, but reaching them goes through this parent, which is
            // gated by the statistics permission.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("E49ACA35-95BD-42FB-A085-7E9C391EB9F5"),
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

            // A literal CSS class is used here instead of a FontAwesomeIcon entry, and no menu
            // position is set.
            routeManager.RegisterRoute(new RouteInfo(RouteRule.Authorized,
                "userNotifications",
                "modules/userNotifications/shell",
                () => localizer.Translate("myNotifications"))
            {
                Url = "userNotifications",
                Css = "fa fa-bell-o"
            });

            routeManager.RegisterRoute(new RouteInfo(RouteRule.Has("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1", "08871044-F6F3-4BF7-AF85-EB02DA2D76BA"),
                "kpi/kpiContext(/:id)",
                "modules/kpi/kpiContext",
                () => localizer.Translate("moduleKpi"))
            {
                Url = "kpi/kpiContext",
                Css = FontAwesomeIcon.Kpi.GetFullClass()
            });
        }






        /// <summary>
        /// Runs DataObjects.Net queries and entity constructors, so it needs an open session and
        /// transaction. Creating a Group only if none has its SID makes repeated runs add nothing
        /// new. SingleOrDefault throws if two groups already share a SID, rather than picking one.
        /// The four groups are created before the permission calls because those calls name these
        /// group SIDs.
        /// </summary>
        public void EnsureSubjectPermission()
        {
            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.Operators) == null)
            {
                // Constructing the entity is enough to add it to the current session. No explicit
                // save call follows here.
                new Group(DORSANEXDefaultSecurityGroups.Operators)
                {
                    // The name is translated only at creation. A group that already exists keeps
                    // its stored name, even if the localization or culture changes later.
                    Name = localizer.Translate("operators")
                };
            }

            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.ControlProgramManagers) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.ControlProgramManagers)
                {
                    Name = localizer.Translate("controlProgramManagers")
                };
            }

            if (Query
                .All<Group>()
                .SingleOrDefault(u => u.SID == DORSANEXDefaultSecurityGroups.TechnologistGroup) == null)
            {
                new Group(DORSANEXDefaultSecurityGroups.TechnologistGroup)
                {
                    Name = localizer.Translate("technologists")
                };
            }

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
            // further id strings. "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1" is passed to most of
            // them. Some pass one of the default group SIDs created above. Entries with no
            // trailing id, such as dashboards, adjust jobs and write to driver, are registered
            // without one.
            securityInitializer.AddGroup("9B74F471-CEA9-4D69-8AB3-E6AEA35E020D",
                    () => localizer.Translate("permissionGroupDorsanex"))
                .AddDefaultPermission("F19A1ECC-F4EF-49B5-8119-278CD62A3393",
                    () => localizer.Translate("permissionManageDrivers"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("AA6BA3E8-AC60-4999-B16A-0F480775AADF",
                    () => localizer.Translate("permissionAdjustJobs"))
                .AddDefaultPermission("3D6745A6-F3CD-430A-B970-FB5543799F60",
                    () => localizer.Translate("permissionManageAnalytics"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("EF5B88D5-FFBD-46A0-BBCD-CC7C427CE4D1",
                    () => localizer.Translate("permissionManageClearDatabase"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("AA8B83E9-623D-4BAF-ADE9-6BFAFF70EECF",
                    () => localizer.Translate("permissionManageControlPrograms"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("FBF54796-2AE9-4CA1-9F61-8E7FFFA276D0",
                    () => localizer.Translate("permissionManageDashboards"))
                .AddDefaultPermission("FFDBA228-DAA8-4E3F-8922-20EECBC53C3C",
                    () => localizer.Translate("permissionManageDowntimes"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("BB0A1D6C-AD83-452A-8D55-13283F6477F0",
                    () => localizer.Translate("permissionManageDrivers"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("1583CACC-4B1C-4B5C-B091-064EAB2CD160",
                    () => localizer.Translate("permissionManageEnterpriseStructure"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("3D93E957-F63C-4758-B9F3-5B87F7316B27",
                    () => localizer.Translate("permissionManageExtraFields"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("A5096B19-1BB8-470C-8410-98B617675092",
                    () => localizer.Translate("permissionManageGlobalDashboards"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("DDB4F413-7F38-4BDB-969E-E227720C0071",
                    () => localizer.Translate("permissionManageGlobalGridProfiles"))
                .AddDefaultPermission("D274ED06-0B19-45C7-B64C-31397BCC20CD",
                    () => localizer.Translate("permissionManageJournals"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("5A54CA69-0B1D-4267-A81F-26F5E06870A4",
                    () => localizer.Translate("permissionManageMicroservices"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("0B50EF64-2B60-45D7-9F3E-EBCCCF2BBE42",
                    () => localizer.Translate("permissionManageMonitoring"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("B5BA136E-4E92-4B46-B65B-823FD5067C3D",
                    () => localizer.Translate("permissionManagePlanning"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("755C530F-F418-4950-8910-E5D29DF5B861",
                    () => localizer.Translate("permissionManageProfileWorkCenterAndDepartments"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("783CD02F-A279-422F-9E2A-324150250C55",
                    () => localizer.Translate("permissionManageReferenceBooks"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("E2484798-9618-4D0D-BD3B-6FD660D24DF4",
                    () => localizer.Translate("permissionManageReports"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("3066CD38-76C6-4185-9808-C19F42954E02",
                    () => localizer.Translate("permissionManageSchedule"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1",
                    () => localizer.Translate("permissionManageSettings"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("C02DC6FF-5469-43E1-8DA3-BD22FC9A6013",
                    () => localizer.Translate("permissionManageSignals"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("E49ACA35-95BD-42FB-A085-7E9C391EB9F5",
                    () => localizer.Translate("permissionManageStatistics"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("E059E3B4-66CA-4E9D-B110-11D7EAEBD608",
                    () => localizer.Translate("permissionManageSystemProfileWorkCenterAndDepartments"))
                .AddDefaultPermission("9375F292-0FD2-4A15-BE82-E0FD089D9870",
                    () => localizer.Translate("permissionManageTechnology"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1",
                    DORSANEXDefaultSecurityGroups.TechnologistGroup)
                .AddDefaultPermission("4DDC9B94-3520-4FF7-9963-614A46390E32",
                    () => localizer.Translate("permissionManageVibration"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("B853B8C6-C0AD-4A65-BF31-111A0EEB93E9",
                    () => localizer.Translate("permissionManageVncSettings"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("AE32028A-C91D-40C0-B489-4F375901A8C7",
                    () => localizer.Translate("permissionManageWorkCenterCustomData"))
                .AddDefaultPermission("FA0DBAB1-7323-4218-A380-DE37BD364DC2",
                    () => localizer.Translate("permissionManageWorkCenterGroups"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("55D439FF-F5EE-45F8-9B05-22C7A7DB596B",
                    () => localizer.Translate("permissionReadProgramText"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1",
                    DORSANEXDefaultSecurityGroups.ControlProgramManagers,
                    "6B532006-9477-4E09-B5F3-933A6882640B")
                .AddDefaultPermission("F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63",
                    () => localizer.Translate("permissionUploadPrograms"),
                    DORSANEXDefaultSecurityGroups.ControlProgramManagers)
                .AddDefaultPermission("9C1A5F45-A350-4B5E-8F8E-15597C5C4E86",
                    () => localizer.Translate("permissionUploadProgramsFromOperatorWs"),
                    DORSANEXDefaultSecurityGroups.Operators)
                .AddDefaultPermission("000F43D7-28EA-4EF4-8069-5E38BB9FE41A",
                    () => localizer.Translate("permissionViewEnterpriseStructure"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("F242EEA5-6B12-493E-8F57-490252C9930E",
                    () => localizer.Translate("permissionWriteToDriver"))
                // The workplace permissions of the operator API (api/OperatorV5Job) and the media
                // viewer: the whole operator workplace, reading its jobs, runs and media, and two
                // that read the job list only (the code tells these two apart by nothing else).
                .AddDefaultPermission("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9",
                    () => localizer.Translate("permissionOperatorWorkplace"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1",
                    DORSANEXDefaultSecurityGroups.Operators)
                .AddDefaultPermission("F8F33864-0BBB-471A-8536-0811232B8D7D",
                    () => localizer.Translate("permissionViewWorkplaceJobs"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("F9DEA333-1D8D-408C-B853-548EBF649D56",
                    () => localizer.Translate("permissionViewWorkplaceJobList1"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("71921D66-1993-443B-947E-142182C18C0F",
                    () => localizer.Translate("permissionViewWorkplaceJobList2"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1");

            // This is a separate permission group holding the single id used by the
            // report-settings and report-template routes.
            securityInitializer.AddGroup("562B1ABF-CA56-4756-9179-D04312EFF114",
                    () => localizer.Translate("permissionGroupExcel"))
                .AddDefaultPermission("A74765EA-D044-4692-A77F-A5957557AB11",
                    () => localizer.Translate("permissionManageReportTemplates"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1");

            // The tool and tool-settings permissions match the "tool" and "toolSettings" route
            // ids.
            securityInitializer.AddGroup("28A8BADF-635D-44B4-975E-0509AEC2E2EE",
                    () => localizer.Translate("permissionGroupTool"))
                .AddDefaultPermission("F91077AC-F433-479F-9DDE-34254300F826",
                    () => localizer.Translate("permissionManageTool"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1")
                .AddDefaultPermission("BAC9A02F-B717-43F5-AFB2-6949064B12C6",
                    () => localizer.Translate("permissionManageToolSettings"),
                    "B4AFD427-206E-4CBF-B13A-FA109BC3F8D1");
        }

        /// <summary>
        /// Order matters. The default localizer is set before any service starts, so text produced
        /// during initialization uses it. The performance counters and subscription service are
        /// initialized before the servers and scheduler that report through them.
        /// </summary>
        public void Start()
        {
            logger.LogInformation("DORSANEX Host initialization begin");

            ResourceManager.DefaultLocalizer = commonLocalizer;

            fileIndicatorPerformanceCounters.Initialize();
            signalRSubscriptionsPerformanceCounters.Initialize();
            indicatorValidationSubscriptionService.Initialize();
            entityTriggerInitializer.Initialize();
            eventLogService.Initialize();
            serverManager.Start();
            // Wait() blocks startup until the scheduler finishes initializing. A failure surfaces
            // as an AggregateException and stops Start before the gRPC event service begins.
            signals2Scheduler.InitializeAsync().Wait();
            grpcEventService.Start();

            logger.LogInformation("DORSANEX Host initialization end");
        }

        

        /// <summary>
        /// Only the server manager is stopped. The other services started in Start are not shut
        /// down here.
        /// </summary>
        public void Stop()
        {
            serverManager.Stop();
        }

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
