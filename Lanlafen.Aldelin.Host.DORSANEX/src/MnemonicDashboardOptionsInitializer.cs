using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Перевод настроек мнемонических дэшбоардов в новый формат
    /// </summary>
    [DataInitializer("MnemonicDashboardOptions-180e9a6f04bd")]
    public class MnemonicDashboardOptionsInitializer : IDataInitializer
    {
        #region Члены

        private readonly ILogger<MnemonicDashboardOptionsInitializer> logger;

        #endregion

        #region Логика

        private void InitializeData()
        {
            // Only dashboards whose stored JSON contains the exact text
            // "widget":"mnemonicDashboard" are picked up; a different spacing or key order after
            // the colon would not match, so such rows are left as they are.
            var dashboards = Query.All<Dashboard>()
                .Where(dashboard => dashboard.Options.Contains("\"widget\":\"mnemonicDashboard\""))
                .ToArray();

            foreach (var dashboard in dashboards)
            {
                try
                {
                    // The error handler marks every deserialization error as handled, so malformed
                    // or mistyped members are skipped and keep their class defaults instead of
                    // throwing; a dashboard with partly broken options still gets converted.
                    var oldOptions = JsonConvert.DeserializeObject<DashboardOld>(dashboard.Options, new JsonSerializerSettings
                    {
                        Error = (sender, errorArgs) => errorArgs.ErrorContext.Handled = true
                    });
                    // Rows without an Equipments array are treated as not in the old format and
                    // are left unchanged. This also makes a second run skip dashboards that were
                    // already converted, because the new layout keeps its work centers under
                    // CommonOptions.WorkCenters.
                    if (oldOptions?.MnemonicDashboardOptions?.Equipments == null)
                    {
                        continue;
                    }

                    // The new object starts from the class defaults, with empty Params and a full
                    // set of option sections, so every field that the old data does not supply
                    // keeps the default of the new layout.
                    var newOptions = new DashboardNew { Widget = oldOptions.Widget };
                    var mnemonicOptions = newOptions.MnemonicDashboardOptions;
                    // Each handler copies only the old values it can find and leaves the other
                    // fields at their defaults, so the order of these calls does not matter.
                    HandleCommonOptions(mnemonicOptions.CommonOptions, oldOptions);
                    HandleStateFrameOptions(mnemonicOptions.StateFrameOptions, oldOptions);
                    HandleLoadingOptions(mnemonicOptions.LoadingOptions, oldOptions);
                    HandleInfoPanelOptions(mnemonicOptions.InfoPanelOptions, oldOptions);

                    // Camel-case names are used so that the saved JSON keeps the lower-case keys
                    // that the selection filter above and the stored options use, for example
                    // "widget" and not "Widget".
                    dashboard.Options = JsonConvert.SerializeObject(newOptions, new JsonSerializerSettings
                    {
                        ContractResolver = new CamelCasePropertyNamesContractResolver()
                    });
                }
                catch (Exception exception)
                {
                    // A failure only logs the error and moves on to the next dashboard; the
                    // failing dashboard keeps its old options, and the remaining dashboards are
                    // still converted.
                    logger.LogError(exception, "Mnemonic dashboard options initializer error");
                }
            }
        }

        /// <summary>
        /// Copies the department, scene size, light intensity, background image and equipment
        /// placement into the common options of the new layout.
        /// </summary>
        private static void HandleCommonOptions(DashboardCommonOptionsNew commonOptions, DashboardOld oldOptions)
        {
            commonOptions.DepartmentId = oldOptions.Params?.Department;
            var mnemonicOptions = oldOptions.MnemonicDashboardOptions;
            if (mnemonicOptions == null)
            {
                return;
            }

            // 1200 by 800 and a light intensity of 85 are the defaults of the new layout; they are
            // used when the old JSON has no scene or no intensity.
            commonOptions.Width = mnemonicOptions.Scene?.Width ?? 1200;
            commonOptions.Height = mnemonicOptions.Scene?.Height ?? 800;
            commonOptions.LightIntensity = mnemonicOptions.LightIntensity ?? 85;

            // The background image is carried over only when it has image data; a file name
            // without DataUrl leaves BackgroundImage null.
            if (mnemonicOptions.Image?.DataUrl != null)
            {
                commonOptions.BackgroundImage = new DashboardCommonOptionsBackgroundImageNew
                {
                    FileName = mnemonicOptions.Image.FileName,
                    DataUrl = mnemonicOptions.Image.DataUrl,
                    Width = mnemonicOptions.Image.Width,
                    Height = mnemonicOptions.Image.Height,
                };
            }

            if (mnemonicOptions.Equipments != null)
            {
                // Each old equipment entry becomes a work center with the same id, name, position,
                // size, rotation and cylinder side; EquipmentId maps to Id and EquipmentName to
                // Name.
                commonOptions.WorkCenters = mnemonicOptions.Equipments
                    .Select(equipment => new DashboardCommonOptionsBackgroundWorkCenterNew
                    {
                        Id = equipment.EquipmentId,
                        Name = equipment.EquipmentName,
                        Top = equipment.Top,
                        Left = equipment.Left,
                        Width = equipment.Width,
                        Height = equipment.Height,
                        RotationAngle = equipment.RotationAngle,
                        CylinderSide = equipment.CylinderSide,
                    })
                    .ToArray();
            }
        }

        private static void HandleStateFrameOptions(DashboardStateFrameOptionsNew stateFrameOptions, DashboardOld oldOptions)
        {
            var mnemonicOptions = oldOptions.Params?.MnemonicOptions;
            if (mnemonicOptions != null)
            {
                stateFrameOptions.ShowMachineStateFrame = mnemonicOptions.ShowMachineStateFrame;
                stateFrameOptions.ShowJobStateFrame = mnemonicOptions.ShowJobStateFrame;
            }
        }

        /// <summary>
        /// Filter values come from the old Params, the cylinder flags from Params.MnemonicOptions,
        /// and the font and cylinder size from MnemonicDashboardOptions; any missing source leaves
        /// the new defaults in place.
        /// </summary>
        private static void HandleLoadingOptions(DashboardLoadingOptionsNew loadingOptions, DashboardOld oldOptions)
        {
            var oldParams = oldOptions.Params;
            if (oldParams != null)
            {
                loadingOptions.Filter.SelectedShifts = oldParams.Shifts;
                loadingOptions.Filter.ConsiderWholeShift = oldParams.ConsiderWholeShift;
                loadingOptions.Filter.JobTypes = oldParams.ShowJobTypes;
                loadingOptions.Filter.AutoUpdate = oldParams.EnableAutoUpdate;
                loadingOptions.Filter.AutoUpdateTimeout = oldParams.AutoUpdatePeriod;
            }

            var mnemonicOptions = oldParams?.MnemonicOptions;
            if (mnemonicOptions != null)
            {
                loadingOptions.ShowLoadingCylinder = mnemonicOptions.ShowLoadingCylinder;
                loadingOptions.ShowLegend = mnemonicOptions.ShowLegend;
                loadingOptions.ShowLoadingCylinderLabel = mnemonicOptions.ShowLoadingCylinderLabel;
            }

            var dashboardOptions = oldOptions.MnemonicDashboardOptions;
            if (dashboardOptions != null)
            {
                loadingOptions.FontSize = dashboardOptions.FontSize;
                loadingOptions.FontColor = dashboardOptions.FontColor;
                if (dashboardOptions.Cylinder != null)
                {
                    // The new layout stores half of the old cylinder size. The old defaults of
                    // height 100 and radius 7 become 50 and 3.5, which are the new defaults.
                    // Height uses integer division, so an odd height of 75 becomes 37, while the
                    // radius is divided as a decimal, so 7 becomes 3.5.
                    loadingOptions.Height = dashboardOptions.Cylinder.Height / 2;
                    loadingOptions.Radius = dashboardOptions.Cylinder.Radius / 2M;
                }
            }
        }

        /// <summary>
        /// Copies the info panel flags and output types from Params.MnemonicOptions and the font
        /// and foreground colours from the dashboard options; UseCustomTemplate and CustomTemplate
        /// always keep their defaults here.
        /// </summary>
        private static void HandleInfoPanelOptions(DashboardInfoPanelOptionsNew infoPanelOptions, DashboardOld oldOptions)
        {
            var mnemonicOptions = oldOptions.Params?.MnemonicOptions;
            if (mnemonicOptions != null)
            {
                infoPanelOptions.ShowWorkCenter = mnemonicOptions.ShowWorkCenter;
                infoPanelOptions.ShowDescription = mnemonicOptions.ShowDescription;
                infoPanelOptions.ShowModel = mnemonicOptions.ShowModel;
                infoPanelOptions.ShowInventoryNumber = mnemonicOptions.ShowInventoryNumber;
                infoPanelOptions.ShowPlannedJobs = mnemonicOptions.ShowPlannedJobs;
                infoPanelOptions.ShowActiveJob = mnemonicOptions.ShowActiveJob;
                infoPanelOptions.ShowActiveJobStatus = mnemonicOptions.ShowActiveJobStatus;
                infoPanelOptions.ShowActiveOperation = mnemonicOptions.ShowActiveOperation;
                infoPanelOptions.ShowJobOutput = mnemonicOptions.ShowJobOutput;
                infoPanelOptions.ShowOperator = mnemonicOptions.ShowOperator;
                infoPanelOptions.ShowOutputCurrentShift = mnemonicOptions.ShowOutputCurrentShift;
                infoPanelOptions.ActiveJobOutputType = mnemonicOptions.ActiveJobOutputType;
                infoPanelOptions.CurrentShiftOutputType = mnemonicOptions.CurrentShiftOutputType;
            }

            var dashboardOptions = oldOptions.MnemonicDashboardOptions;
            if (dashboardOptions != null)
            {
                infoPanelOptions.FontSize = dashboardOptions.FontSize;
                infoPanelOptions.FontColor = dashboardOptions.FontColor;
                infoPanelOptions.ForegroundColor = dashboardOptions.ForegroundColor;
            }
        }

        #endregion

        #region Реализация IDataInitializer

        /// <inheritdoc />
        public void OnInitialize()
        {
            InitializeData();
        }

        /// <inheritdoc />
        public void OnStart()
        {
        }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public MnemonicDashboardOptionsInitializer(ILogger<MnemonicDashboardOptionsInitializer> logger)
        {
            this.logger = logger;
        }
    }

    /// <summary>
    /// Данные о дэшбоарде
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardOld
    {
        /// <summary>
        /// Гуид дэшбоарда
        /// </summary>
        public String Widget { get; set; }

        /// <summary>
        /// Параметры дэшбоарда
        /// </summary>
        public DashboardParamsOld Params { get; set; }

        /// <summary>
        /// Данные о настройках дэшбоарда
        /// </summary>
        public DashboardMnemonicDashboardOptionsOld MnemonicDashboardOptions { get; set; }
    }

    /// <summary>
    /// Параметры, которые используются при отображении виджета/форматирования отчета
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardParamsOld
    {
        /// <summary>
        /// Параметры мнемонического виджета
        /// </summary>
        public DashboardParamsMnemonicOptionsOld MnemonicOptions { get; set; }
        
        /// <summary>
        /// Идентификатор подразделения
        /// </summary>
        public Int64? Department { get; set; }

        /// <summary>
        /// Выбранные сменные интервалы (если равен пустоте – то нет даже никаких выбранных сменных интервалов.)
        /// </summary>
        public Int64[] Shifts { get; set; } = Array.Empty<Int64>();

        /// <summary>
        /// Учитывать полную смену
        /// </summary>
        public Boolean ConsiderWholeShift { get; set; }

        /// <summary>
        /// Выбранные типы работ (если равен пустоте – то нет даже никаких выбранных типов работ.)
        /// </summary>
        public Int64[] ShowJobTypes { get; set; } = Array.Empty<Int64>();

        /// <summary>
        /// Признак использования автообновления
        /// </summary>
        public Boolean EnableAutoUpdate { get; set; } = true;

        /// <summary>
        /// Период таймаута для автообновления
        /// </summary>
        public Int64 AutoUpdatePeriod { get; set; } = 60;
    }

    /// <summary>
    /// Данные о параметрах мнемонического виджета
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardParamsMnemonicOptionsOld
    {
        /// <summary>
        /// Признак: отображать круг статуса рабочего центра в информационном фрейме
        /// </summary>
        public Boolean ShowMachineStateFrame { get; set; }

        /// <summary>
        /// Признак: отображать круг статуса работы в информационном фрейме
        /// </summary>
        public Boolean ShowJobStateFrame { get; set; }

        /// <summary>
        /// Признак: отображать цилиндр загрузки рабочего центра
        /// </summary>
        public Boolean ShowLoadingCylinder { get; set; }

        /// <summary>
        /// Признак: отображать наименование цилиндра
        /// </summary>
        public Boolean ShowLoadingCylinderLabel { get; set; }

        /// <summary>
        /// Признак: отображать легенду
        /// </summary>
        public Boolean ShowLegend { get; set; }

        /// <summary>
        /// Признак: отображать информацию о рабочем центре
        /// </summary>
        public Boolean ShowWorkCenter { get; set; }

        /// <summary>
        /// Признак: отображать информацию описание рабочего центра
        /// </summary>
        public Boolean ShowDescription { get; set; }

        /// <summary>
        /// Признак: отображать информацию о модели
        /// </summary>
        public Boolean ShowModel { get; set; }

        /// <summary>
        /// Признак: отображать инвентарный номер
        /// </summary>
        public Boolean ShowInventoryNumber { get; set; }

        /// <summary>
        /// Признак: отображать информацию о текущей работе
        /// </summary>
        public Boolean ShowActiveJob { get; set; }

        /// <summary>
        /// Признак: отображать информацию о состоянии текущей работы
        /// </summary>
        public Boolean ShowActiveJobStatus { get; set; }

        /// <summary>
        /// Признак: отображать информацию о текущей операции
        /// </summary>
        public Boolean ShowActiveOperation { get; set; }

        /// <summary>
        /// Признак: отображать информацию выход по работе
        /// </summary>
        public Boolean ShowJobOutput { get; set; }

        /// <summary>
        /// Признак: отображать информацию об операторе
        /// </summary>
        public Boolean ShowOperator { get; set; }

        /// <summary>
        /// Признак: отображать данные выпуска за смену
        /// </summary>
        public Boolean ShowOutputCurrentShift { get; set; }

        /// <summary>
        /// Значение типа выхода для активной работы
        /// </summary>
        public Int64 ActiveJobOutputType { get; set; } = 1;

        /// <summary>
        /// Значение типа выхода для текущей смены
        /// </summary>
        public Int64 CurrentShiftOutputType { get; set; } = 1;

        /// <summary>
        /// Признак: отображать наряд-задание
        /// </summary>
        public Boolean ShowPlannedJobs { get; set; }
    }

    /// <summary>
    /// Данные о настройках мнемонического дэшбоарда
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardMnemonicDashboardOptionsOld
    {
        #region Свойства

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public Int64 FontSize { get; set; } = 24;

        /// <summary>
        /// Цвет шрифта
        /// </summary>
        public String FontColor { get; set; } = "#202124";

        /// <summary>
        /// Цвет подоложки легенды и информационного фрейма
        /// </summary>
        public String ForegroundColor { get; set; } = "rgba(0, 0, 0, 0.2)";

        /// <summary>
        /// Данные о фоновом изображении
        /// </summary>
        public DashboardMnemonicDashboardOptionsImageOld Image { get; set; }

        /// <summary>
        /// Данные о сцене
        /// </summary>
        public DashboardMnemonicDashboardOptionsSceneOld Scene { get; set; }

        /// <summary>
        /// Данные о настройках цилиндра
        /// </summary>
        public DashboardMnemonicDashboardOptionsCylinderOld Cylinder { get; set; }

        /// <summary>
        /// Данные об оборудовании на фоновом изображении мнемойкой
        /// </summary>
        public DashboardMnemonicDashboardOptionsEquipmentOld[] Equipments { get; set; }

        /// <summary>
        /// Интенсивность освещённости
        /// </summary>
        public Int64? LightIntensity { get; set; }

        #endregion
    }

    /// <summary>
    /// Данные о фоновом изображении
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardMnemonicDashboardOptionsImageOld
    {
        /// <summary>
        /// Имя файла
        /// </summary>
        public String FileName { get; set; }

        /// <summary>
        /// Данные изображения в текстовом формате
        /// </summary>
        public String DataUrl { get; set; }

        /// <summary>
        /// Ширина
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; }
    }

    /// <summary>
    /// Данные о сцене
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardMnemonicDashboardOptionsSceneOld
    {
        /// <summary>
        /// Ширина
        /// </summary>
        public Int64 Width { get; set; } = 1200;

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; } = 800;
    }

    /// <summary>
    /// Данные о настройках цилиндра
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardMnemonicDashboardOptionsCylinderOld
    {
        /// <summary>
        /// Радиус
        /// </summary>
        public Int64 Radius { get; set; } = 7;

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; } = 100;
    }

    /// <summary>
    /// Данные об оборудовании на фоновом изображении мнемойкой
    /// </summary>
    /// <remarks>Класс оставлен, чтоб было проще определить, что есть ошибка в данных</remarks>
    internal class DashboardMnemonicDashboardOptionsEquipmentOld
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public Int64 EquipmentId { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public String EquipmentName { get; set; }

        /// <summary>
        /// Левая координата
        /// </summary>
        public Int64 Left { get; set; }

        /// <summary>
        /// Верхняя координата
        /// </summary>
        public Int64 Top { get; set; }

        /// <summary>
        /// Ширина
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; }

        /// <summary>
        /// Угол поворота
        /// </summary>
        public Int64 RotationAngle { get; set; }

        /// <summary>
        /// Сторона, на которую повёрнут цилиндр
        /// </summary>
        public String CylinderSide { get; set; }
    }

    /// <summary>
    /// Новые данные о дэшбоарде
    /// </summary>
    internal class DashboardNew
    {
        /// <summary>
        /// Гуид дэшбоарда
        /// </summary>
        public String Widget { get; set; }
        
        /// <summary>
        /// Параметры дэшбоарда
        /// </summary>
        public DashboardParamsNew Params { get; set; } = new DashboardParamsNew();

        /// <summary>
        /// Данные о настройках дэшбоарда
        /// </summary>
        public DashboardMnemonicDashboardOptionsNew MnemonicDashboardOptions { get; set; } = new DashboardMnemonicDashboardOptionsNew();
    }

    /// <summary>
    /// Параметры, которые используются при отображении виджета/форматирования отчета
    /// </summary>
    internal class DashboardParamsNew
    {
    }

    /// <summary>
    /// Данные о настройках дэшбоарда
    /// </summary>
    internal class DashboardMnemonicDashboardOptionsNew
    {
        /// <summary>
        /// Общие настройки для всех дэшбоардов
        /// </summary>
        public DashboardCommonOptionsNew CommonOptions { get; set; } = new DashboardCommonOptionsNew();

        /// <summary>
        /// Настройки индикаторов статусов рабочего центра и операции
        /// </summary>
        public DashboardStateFrameOptionsNew StateFrameOptions { get; set; } = new DashboardStateFrameOptionsNew();

        /// <summary>
        /// Цвет загруженности рабочего центра
        /// </summary>
        public DashboardLoadingOptionsNew LoadingOptions { get; set; } = new DashboardLoadingOptionsNew();

        /// <summary>
        /// Настройки информационного блока рабочего центра
        /// </summary>
        public DashboardInfoPanelOptionsNew InfoPanelOptions { get; set; } = new DashboardInfoPanelOptionsNew();
    }

    /// <summary>
    /// Общие настройки для всех дэшбоардов
    /// </summary>
    internal class DashboardCommonOptionsNew
    {
        #region Свойства

        /// <summary>
        /// Ширина сцены
        /// </summary>
        public Int64 Width { get; set; } = 1200;

        /// <summary>
        /// Высота сцены
        /// </summary>
        public Int64 Height { get; set; } = 800;

        /// <summary>
        /// Цвет фоновой подложки мнемонического дэшбоарда в шестнадцатеричном коде
        /// </summary>
        public String BackgroundColor { get; set; } = "#cce0ff";

        /// <summary>
        /// Интенсивность освещённости (от 0% до 100%)
        /// </summary>
        public Int64 LightIntensity { get; set; } = 85;

        /// <summary>
        /// Данные о фоновом изображении
        /// </summary>
        public DashboardCommonOptionsBackgroundImageNew BackgroundImage { get; set; }

        /// <summary>
        /// Данные о РЦ
        /// </summary>
        public DashboardCommonOptionsBackgroundWorkCenterNew[] WorkCenters = Array.Empty<DashboardCommonOptionsBackgroundWorkCenterNew>();

        /// <summary>
        /// Идентификатор подразделения (null — подразделение не задано)
        /// </summary>
        public Int64? DepartmentId { get; set; }

        #endregion
    }

    /// <summary>
    /// Данные о фоновом изображении
    /// </summary>
    internal class DashboardCommonOptionsBackgroundImageNew
    {
        /// <summary>
        /// Имя файла
        /// </summary>
        public String FileName { get; set; }

        /// <summary>
        /// Данные изображения в текстовом формате
        /// </summary>
        public String DataUrl { get; set; }

        /// <summary>
        /// Ширина
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; }
    }

    /// <summary>
    /// Данные о рабочих центрах, отображаемых на мнемонической схеме
    /// </summary>
    internal class DashboardCommonOptionsBackgroundWorkCenterNew
    {
        /// <summary>
        /// Идентификатор рабочего центра
        /// </summary>
        public Int64 Id { get; set; }

        /// <summary>
        /// Наименование рабочего центра
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Верхняя координата
        /// </summary>
        public Int64 Top { get; set; }

        /// <summary>
        /// Левая координата
        /// </summary>
        public Int64 Left { get; set; }

        /// <summary>
        /// Ширина
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; }

        /// <summary>
        /// Угол поворота
        /// </summary>
        public Int64 RotationAngle { get; set; }

        /// <summary>
        /// Сторона, на которую повёрнут цилиндр
        /// </summary>
        public String CylinderSide { get; set; }
    }

    /// <summary>
    /// Настройки индикаторов статусов рабочего центра и операции
    /// </summary>
    internal class DashboardStateFrameOptionsNew
    {
        #region Свойства

        /// <summary>
        /// Показывать индикатор статуса рабочего центра
        /// </summary>
        public Boolean ShowMachineStateFrame { get; set; } = true;

        /// <summary>
        /// Показывать индикатор статуса операции
        /// </summary>
        public Boolean ShowJobStateFrame { get; set; }

        #endregion
    }

    /// <summary>
    /// Настройки цвета загруженности рабочего центра
    /// </summary>
    internal class DashboardLoadingOptionsNew
    {
        #region Свойства

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public Int64 FontSize { get; set; } = 24;

        /// <summary>
        /// Цвет шрифта
        /// </summary>
        public String FontColor { get; set; } = "#202124";

        /// <summary>
        /// Высота
        /// </summary>
        public Int64 Height { get; set; } = 50;

        /// <summary>
        /// Радиус
        /// </summary>
        public Decimal Radius { get; set; } = 3.5M;

        /// <summary>
        /// Показывать цилиндр загрузки
        /// </summary>
        public Boolean ShowLoadingCylinder { get; set; }

        /// <summary>
        /// Показывать легенду загруженности
        /// </summary>
        public Boolean ShowLegend { get; set; }

        /// <summary>
        /// Показывать наименование цилиндра
        /// </summary>
        public Boolean ShowLoadingCylinderLabel { get; set; }

        /// <summary>
        /// Фильтр
        /// </summary>
        public DashboardLoadingOptionsFilterNew Filter { get; set; } = new DashboardLoadingOptionsFilterNew();

        #endregion
    }

    /// <summary>
    /// Фильтр для загруженности рабочего центра
    /// </summary>
    internal class DashboardLoadingOptionsFilterNew
    {
        #region Свойства

        /// <summary>
        /// Выбранные сменные интервалы
        /// </summary>
        public Int64[] SelectedShifts { get; set; } = Array.Empty<Int64>();

        /// <summary>
        /// Выбранные типы нарядов
        /// </summary>
        public Int64[] JobTypes { get; set; } = Array.Empty<Int64>();

        /// <summary>
        /// Учитывать полный сменный интервал
        /// </summary>
        public Boolean ConsiderWholeShift { get; set; }

        /// <summary>
        /// Признак автоматического обновления
        /// </summary>
        public Boolean AutoUpdate { get; set; } = true;

        /// <summary>
        /// Время автоматического обновления (в секундах)
        /// </summary>
        public Int64 AutoUpdateTimeout { get; set; } = 60;

        /// <summary>
        /// Выбранный период
        /// </summary>
        public DashboardLoadingOptionsFilterPeriodNew SelectedPeriod { get; set; } = new DashboardLoadingOptionsFilterPeriodNew();

        #endregion
    }

    /// <summary>
    /// Период для загруженности рабочего центра
    /// </summary>
    internal class DashboardLoadingOptionsFilterPeriodNew
    {
        #region Свойства

        /// <summary>
        /// Тип периода
        /// </summary>
        public Int64 Type { get; set; } = 8;

        /// <summary>
        /// Идентификатор сменного интервала
        /// </summary>
        public Int64 ShiftId { get; set; }

        /// <summary>
        /// Идентификатор расписания
        /// </summary>
        public Int64 ScheduleId { get; set; }

        /// <summary>
        /// Интервал
        /// </summary>
        public DashboardLoadingOptionsFilterPeriodRangeNew Range { get; set; } = new DashboardLoadingOptionsFilterPeriodRangeNew();

        /// <summary>
        /// Количество интервалов
        /// </summary>
        public Int64 IntervalsCount { get; set; }

        #endregion
    }

    /// <summary>
    /// Период для загруженности рабочего центра
    /// </summary>
    internal class DashboardLoadingOptionsFilterPeriodRangeNew
    {
        #region Свойства

        /// <summary>
        /// Начало
        /// </summary>
        public DateTimeOffset Start { get; set; } = DateTimeOffset.Now;

        /// <summary>
        /// Окончание
        /// </summary>
        public DateTimeOffset End { get; set; } = DateTimeOffset.Now;

        #endregion
    }

    /// <summary>
    /// Настройки информационного блока рабочего центра
    /// </summary>
    internal class DashboardInfoPanelOptionsNew
    {
        #region Свойства

        /// <summary>
        /// Показывать номер рабочего центра
        /// </summary>
        public Boolean ShowWorkCenter { get; set; }

        /// <summary>
        /// Показывать описание рабочего центра
        /// </summary>
        public Boolean ShowDescription { get; set; }

        /// <summary>
        /// Показывать модель рабочего центра
        /// </summary>
        public Boolean ShowModel { get; set; }

        /// <summary>
        /// Показывать инвентарный номер рабочего центра
        /// </summary>
        public Boolean ShowInventoryNumber { get; set; }

        /// <summary>
        /// Показывать плановые наряды
        /// </summary>
        public Boolean ShowPlannedJobs { get; set; }

        /// <summary>
        /// Показывать активный наряд
        /// </summary>
        public Boolean ShowActiveJob { get; set; }

        /// <summary>
        /// Показывать состояние активного наряда
        /// </summary>
        public Boolean ShowActiveJobStatus { get; set; }

        /// <summary>
        /// Показывать активную операцию
        /// </summary>
        public Boolean ShowActiveOperation { get; set; }

        /// <summary>
        /// Показывать выпуск по наряду
        /// </summary>
        public Boolean ShowJobOutput { get; set; }

        /// <summary>
        /// Показывать оператора
        /// </summary>
        public Boolean ShowOperator { get; set; }

        /// <summary>
        /// Показывать выпуск за текущую смену
        /// </summary>
        public Boolean ShowOutputCurrentShift { get; set; }

        /// <summary>
        /// Значение типа выхода для активного наряда в процентах
        /// </summary>
        public Int64 ActiveJobOutputType { get; set; } = 1;

        /// <summary>
        /// Значение типа выхода для текущей смены в процентах
        /// </summary>
        public Int64 CurrentShiftOutputType { get; set; } = 1;

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public Int64 FontSize { get; set; } = 24;

        /// <summary>
        /// Цвет шрифта
        /// </summary>
        public String FontColor { get; set; } = "#202124";

        /// <summary>
        /// Цвет подоложки легенды и информационного фрейма
        /// </summary>
        public String ForegroundColor { get; set; } = "rgba(0, 0, 0, 0.2)";

        /// <summary>
        /// Использовать настраиваемый шаблон информационной панели
        /// </summary>
        public Boolean UseCustomTemplate { get; set; }

        /// <summary>
        /// Настраиваемый шаблон информационной панели
        /// </summary>
        public String CustomTemplate { get; set; } = String.Empty;

        #endregion
    }
}
