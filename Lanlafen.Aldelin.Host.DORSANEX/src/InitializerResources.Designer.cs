namespace Lanlafen.Aldelin.Host.DORSANEX {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str, выполните команду "ResGen /str Resources.resx" или
    // перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class InitializerResources {
        /// <summary>
        /// Разрешение переносить между рабочими центрами инструмент, который закреплен за сервисным центром других рабочих центров
        /// </summary>
        public const string Permission_ManageTool = "Permission_ManageTool";
        /// <summary>
        /// Изменение технологий и кодов операций
        /// </summary>
        public const string Permission_ManageTechnology = "Permission_ManageTechnology";
        /// <summary>
        /// План производства
        /// </summary>
        public const string Module_Planning = "Module_Planning";
        /// <summary>
        /// Запись подпрограмм
        /// </summary>
        public const string Permission_WriteToDriver = "Permission_WriteToDriver";
        /// <summary>
        /// Управление шаблонами отчетов
        /// </summary>
        public const string Permission_ManageReportTemplates = "Permission_ManageReportTemplates";
        /// <summary>
        /// Состояния станка
        /// </summary>
        public const string Category_EquipmentState4 = "Category_EquipmentState4";
        /// <summary>
        /// Мастер
        /// </summary>
        public const string Module_Master = "Module_Master";
        /// <summary>
        /// Действия с журналом запросов
        /// </summary>
        public const string Permission_ApproveOperatorRequests = "Permission_ApproveOperatorRequests";
        /// <summary>
        /// Работа от имени технолога
        /// </summary>
        public const string Permission_ActAsTechnican = "Permission_ActAsTechnican";
        /// <summary>
        /// Оператор АРМ
        /// </summary>
        public const string Module_OperatorNew = "Module_OperatorNew";
        /// <summary>
        /// Управление дашбордами
        /// </summary>
        public const string Permission_ManageDashboards = "Permission_ManageDashboards";
        /// <summary>
        /// Диспетчеризация
        /// </summary>
        public const string Module_Dispatching = "Module_Dispatching";
        /// <summary>
        /// Управление пользовательскими полями
        /// </summary>
        public const string Permission_ManageExtraFields = "Permission_ManageExtraFields";
        /// <summary>
        /// Просмотр технологий
        /// </summary>
        public const string Module_Technology = "Module_Technology";
        /// <summary>
        /// Управление профилем рабочего центра и подразделениями
        /// </summary>
        public const string Permission_ManageSystemProfileWorkCenterAndDepartments = "Permission_ManageSystemProfileWorkCenterAndDepartments";
        /// <summary>
        /// Эксплуатация и ремонт
        /// </summary>
        public const string Module_Maintenance = "Module_Maintenance";
        /// <summary>
        /// Отчеты
        /// </summary>
        public const string Module_Reports = "Module_Reports";
        /// <summary>
        /// Управление аналитическими отчетами
        /// </summary>
        public const string Permission_ManageAnalytics = "Permission_ManageAnalytics";
        /// <summary>
        /// Управление графиками работоспособности и расписаниями
        /// </summary>
        public const string Permission_ManageSchedule = "Permission_ManageSchedule";
        /// <summary>
        /// Операции
        /// </summary>
        public const string Category_Operations = "Category_Operations";
        /// <summary>
        /// Производственная структура
        /// </summary>
        public const string Module_EnterpriseStructure = "Module_EnterpriseStructure";
        /// <summary>
        /// API
        /// </summary>
        public const string Module_API = "Module_API";
        /// <summary>
        /// Управление статистическими отчетами
        /// </summary>
        public const string Permission_ManageStatistics = "Permission_ManageStatistics";
        /// <summary>
        /// Настройка дополнительных полей
        /// </summary>
        public const string Module_ExtraFields = "Module_ExtraFields";
        /// <summary>
        /// Управление технологией  производства (DORSANEX)
        /// </summary>
        public const string PermissionGroup_DORSANEX = "PermissionGroup_DORSANEX";
        /// <summary>
        /// Подпрограммы
        /// </summary>
        public const string Module_Subprograms = "Module_Subprograms";
        /// <summary>
        /// Управление инструментом
        /// </summary>
        public const string Module_ToolSettings = "Module_ToolSettings";
        /// <summary>
        /// Продукты
        /// </summary>
        public const string Module_Products = "Module_Products";
        /// <summary>
        /// Графики KPI
        /// </summary>
        public const string Module_Kpi = "Module_Kpi";
        /// <summary>
        /// Состояние станка
        /// </summary>
        public const string Module_EquipmentState = "Module_EquipmentState";
        /// <summary>
        /// Рабочие центры
        /// </summary>
        public const string Category_WorkCenter = "Category_WorkCenter";
        /// <summary>
        /// Настройка справочников
        /// </summary>
        public const string Module_ReferenceBooks = "Module_ReferenceBooks";
        /// <summary>
        /// Управление сменами персонала
        /// </summary>
        public const string Permission_ManagePersonalShifts = "Permission_ManagePersonalShifts";
        /// <summary>
        /// Работа от имени механика
        /// </summary>
        public const string Permission_ActAsMechanic = "Permission_ActAsMechanic";
        /// <summary>
        /// Версии приложения
        /// </summary>
        public const string Versions = "Versions";
        /// <summary>
        /// Чтение подпрограмм
        /// </summary>
        public const string Permission_ReadProgramText = "Permission_ReadProgramText";
        /// <summary>
        /// Управление сигналами и триггерами
        /// </summary>
        public const string Permission_ManageSignals = "Permission_ManageSignals";
        /// <summary>
        /// Управление планом производства
        /// </summary>
        public const string Permission_ManagePlanning = "Permission_ManagePlanning";
        /// <summary>
        /// Микросервисы
        /// </summary>
        public const string Module_Microservices = "Module_Microservices";
        /// <summary>
        /// Управляющие программы
        /// </summary>
        public const string Module_ControlPrograms = "Module_ControlPrograms";
        /// <summary>
        /// Через мастера
        /// </summary>
        public const string Masters = "Masters";
        /// <summary>
        /// Управление простоями
        /// </summary>
        public const string Permission_ManageDowntimes = "Permission_ManageDowntimes";
        /// <summary>
        /// Состояния оборудования
        /// </summary>
        public const string Category_EquipmentState = "Category_EquipmentState";
        /// <summary>
        /// Очистка базы данных
        /// </summary>
        public const string Permission_ManageClearDatabase = "Permission_ManageClearDatabase";
        /// <summary>
        /// Управление группами рабочих центров
        /// </summary>
        public const string Permission_ManageWorkCenterGroups = "Permission_ManageWorkCenterGroups";
        /// <summary>
        /// Дашборды
        /// </summary>
        public const string Module_Dashboards = "Module_Dashboards";
        /// <summary>
        /// Просмотр производственной структуры
        /// </summary>
        public const string Permission_ViewEnterpriseStructure = "Permission_ViewEnterpriseStructure";
        /// <summary>
        /// Управление SCADA-монитором
        /// </summary>
        public const string Permission_ManageMonitoring = "Permission_ManageMonitoring";
        /// <summary>
        /// Управление производственной структурой
        /// </summary>
        public const string Permission_ManageEnterpriseStructure = "Permission_ManageEnterpriseStructure";
        /// <summary>
        /// Управление профилем рабочего центра и подразделениями
        /// </summary>
        public const string Permission_ManageProfileWorkCenterAndDepartments = "Permission_ManageProfileWorkCenterAndDepartments";
        /// <summary>
        /// Операторы
        /// </summary>
        public const string Operators = "Operators";
        /// <summary>
        /// Оператор
        /// </summary>
        public const string Module_Operator = "Module_Operator";
        /// <summary>
        /// Управление журналами
        /// </summary>
        public const string Permission_ManageJournals = "Permission_ManageJournals";
        /// <summary>
        /// Загрузка партий управляющих программ
        /// </summary>
        public const string Permission_UploadPrograms = "Permission_UploadPrograms";
        /// <summary>
        /// Управление пользовательскими данными рабочих центров
        /// </summary>
        public const string Permission_ManageWorkCenterCustomData = "Permission_ManageWorkCenterCustomData";
        /// <summary>
        /// Технологическая база данных
        /// </summary>
        public const string Module_ClearDatabase = "Module_ClearDatabase";
        /// <summary>
        /// Настойка корректировок заявок
        /// </summary>
        public const string Permission_AdjustJobs = "Permission_AdjustJobs";
        /// <summary>
        /// Управление настройками VNC
        /// </summary>
        public const string Permission_ManageVncSettings = "Permission_ManageVncSettings";
        /// <summary>
        /// Менеджеры
        /// </summary>
        public const string ControlProgramManagers = "ControlProgramManagers";
        /// <summary>
        /// Сообщения
        /// </summary>
        public const string Module_Messenger = "Module_Messenger";
        /// <summary>
        /// Простои
        /// </summary>
        public const string Category_Downtimes = "Category_Downtimes";
        /// <summary>
        /// Работа от имени тех. персонала
        /// </summary>
        public const string Module_Technican = "Module_Technican";
        /// <summary>
        /// Настройка экспорта
        /// </summary>
        public const string Module_TicketsSetup = "Module_TicketsSetup";
        /// <summary>
        /// Управление настройками вибродатчиков
        /// </summary>
        public const string Permission_ManageVibration = "Permission_ManageVibration";
        /// <summary>
        /// Инструмент
        /// </summary>
        public const string PermissionGroup_Tool = "PermissionGroup_Tool";
        /// <summary>
        /// Excel
        /// </summary>
        public const string PermissionGroup_Excel = "PermissionGroup_Excel";
        /// <summary>
        /// SCADA-монитор
        /// </summary>
        public const string Module_Monitoring = "Module_Monitoring";
        /// <summary>
        /// Работа от имени мастера
        /// </summary>
        public const string Permission_ActAsMaster = "Permission_ActAsMaster";
        /// <summary>
        /// Управление микросервисами
        /// </summary>
        public const string Permission_ManageMicroservices = "Permission_ManageMicroservices";
        /// <summary>
        /// Управление совместными профилями таблиц
        /// </summary>
        public const string Permission_ManageGlobalGridProfiles = "Permission_ManageGlobalGridProfiles";
        /// <summary>
        /// Заявки
        /// </summary>
        public const string Category_Orders = "Category_Orders";
        /// <summary>
        /// Технологи
        /// </summary>
        public const string Technologists = "Technologists";
        /// <summary>
        /// Управление настройками инструмента
        /// </summary>
        public const string Permission_ManageToolSettings = "Permission_ManageToolSettings";
        /// <summary>
        /// Назначение мастеров
        /// </summary>
        public const string Permission_AssignMaster = "Permission_AssignMaster";
        /// <summary>
        /// Журналы
        /// </summary>
        public const string Module_Journals = "Module_Journals";
        /// <summary>
        /// Управление настройками управляющих программ
        /// </summary>
        public const string Permission_ManageControlPrograms = "Permission_ManageControlPrograms";
        /// <summary>
        /// Управление настройками DORSANEX
        /// </summary>
        public const string Permission_ManageSettings = "Permission_ManageSettings";
        /// <summary>
        /// Настройки системы
        /// </summary>
        public const string Module_SystemSettings = "Module_SystemSettings";
        /// <summary>
        /// Шаблоны отчетов
        /// </summary>
        public const string Category_ReportTemplates = "Category_ReportTemplates";
        /// <summary>
        /// Управление справочниками
        /// </summary>
        public const string Permission_ManageReferenceBooks = "Permission_ManageReferenceBooks";
        /// <summary>
        /// Лицензия КПП
        /// </summary>
        public const string Module_License = "Module_License";
        /// <summary>
        /// Аналитические отчеты
        /// </summary>
        public const string Module_Analytic = "Module_Analytic";
        /// <summary>
        /// Работа от имени оператора
        /// </summary>
        public const string Permission_ActAsOperator = "Permission_ActAsOperator";
        /// <summary>
        /// Сигналы и триггеры
        /// </summary>
        public const string Module_Signals = "Module_Signals";
        /// <summary>
        /// Программа-загрузчик
        /// </summary>
        public const string Module_ProgramLoader = "Module_ProgramLoader";
        /// <summary>
        /// Вибророзагрузка
        /// </summary>
        public const string Module_Vibration = "Module_Vibration";
        /// <summary>
        /// Назначение диспетчеров на заявки
        /// </summary>
        public const string Permission_AssignTickets = "Permission_AssignTickets";
        /// <summary>
        /// Управление совместными дашбордами
        /// </summary>
        public const string Permission_ManageGlobalDashboards = "Permission_ManageGlobalDashboards";
        /// <summary>
        /// Встроенный загрузчик в АРМ
        /// </summary>
        public const string Permission_UploadProgramsFromOperatorWS = "Permission_UploadProgramsFromOperatorWS";
        /// <summary>
        /// Управление драйверами
        /// </summary>
        public const string Permission_ManageDrivers = "Permission_ManageDrivers";
        /// <summary>
        /// Управление заявками, экспорт заявок в Excel
        /// </summary>
        public const string Module_Tool = "Module_Tool";
        /// <summary>
        /// Управление отчетами
        /// </summary>
        public const string Permission_ManageReports = "Permission_ManageReports";
        /// <summary>
        /// Техобслуживание
        /// </summary>
        public const string Category_Service = "Category_Service";
    }
}
