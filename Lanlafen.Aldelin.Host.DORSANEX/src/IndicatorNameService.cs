/*
 * Produces a localized display name for an indicator in each supported language. For each culture,
 * the name comes from the culture's value in the XML if there is one, then from a built-in table
 * of format templates keyed by the raw name, and last from a caller-given fallback template or the
 * name itself. Template results are filled with the XML name parameters through string.Format. A
 * missing template only writes a warning to the optional logger and never stops the lookup.
 */
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Holds no state apart from the logger and the shared static template table.
    /// </summary>
    public class IndicatorNameService
    {
        /// <summary>
        /// The field is nullable and every use goes through ?., so a null logger only silences the
        /// warnings.
        /// </summary>
        private readonly ILogger? logger;

        /// <summary>
        /// Built-in templates keyed by the raw indicator name and matched case-sensitively by the
        /// default comparer; each value holds a Russian and an English form of the same template.
        /// Keys that contain {0} need at least one parameter when formatted. Keys must be unique:
        /// the initializer calls Add, so a duplicate throws when the type is first used and the
        /// whole class becomes unusable. A key with {0} and the same text without it are separate
        /// entries.
        /// </summary>
        private static readonly Dictionary<string, LanguageValuesModel> nameTemplates = new()
        {
            // Позиция (ЧПУ)
            { "Feedrate {0}, mm/min", new ("Скорость подачи {0}, мм/мин", "Feedrate {0}, mm/min") },
            { "Feedrate override {0}, %", new ("Коррекция скорости подачи {0}, %", "Feedrate override {0}, %") },
            { "Spindle speed {0}, rpm", new ("Скорость вращения шпинделя {0}, об/мин", "Spindle speed {0}, rpm") },
            { "Spindle load {0}, %", new ("Нагрузка на шпиндель {0}, %", "Spindle load {0}, %") },
            { "Spindle override {0}, %", new ("Коррекция скорости вращения шпинделя {0}, %", "Spindle override {0}, %") },
            { "Axis load {0}, %", new ("Нагрузка на ось {0}, %", "Axis load {0}, %") },
            { "Axis position {0}", new ("Позиция оси {0}", "Axis position {0}") },
            { "Rapid traverse override {0}, %", new ("Коррекция ускоренного хода {0}, %", "Rapid traverse override {0}, %") },
            // Мотор (ЧПУ)
            { "Motor speed {0}, rpm", new ("Скорость мотора {0}, об/мин", "Motor speed {0}, rpm") },
            { "Motor gear {0}", new ("Передача мотора {0}", "Motor gear {0}") },
            { "Motor input gear {0}", new ("Входная передача мотора {0}", "Motor input gear {0}") },
            { "Motor output gear {0}", new ("Выходная передача мотора {0}", "Motor output gear {0}") },
            { "Motor temperature {0}, °C", new ("Температура мотора {0}, °C", "Motor temperature {0}, °C") },
            // Выполнение программы (ЧПУ)
            { "Parts per cycle {0}", new ("Деталей за цикл {0}", "Parts per cycle {0}") },
            // Кадр программы (ЧПУ)
            { "Current frame number {0}", new ("Номер текущего кадра {0}", "Current frame number {0}") },
            { "Current frame text {0}", new ("Текст текущего кадра {0}", "Current frame text {0}") },
            { "Laser power {0}", new ("Мощность лазера {0}", "Laser power {0}") },
            { "Gas pressure {0}", new ("Давление газа {0}", "Gas pressure {0}") },
            { "TeachIn {0}", new ("Обучение {0}", "TeachIn {0}") },
            { "DryRun {0}", new ("Холостой прогон {0}", "DryRun {0}") },
            { "SingleBlock {0}", new ("Покадровый {0}", "SingleBlock {0}") },
            // Позиция (ЧПУ)
            { "Feedrate, mm/min", new ("Скорость подачи, мм/мин", "Feedrate, mm/min") },
            { "Feedrate override, %", new ("Коррекция скорости подачи, %", "Feedrate override, %") },
            { "Spindle speed, rpm", new ("Скорость вращения шпинделя, об/мин", "Spindle speed, rpm") },
            { "Spindle load, %", new ("Нагрузка на шпиндель, %", "Spindle load, %") },
            { "Spindle override, %", new ("Коррекция скорости вращения шпинделя, %", "Spindle override, %") },
            { "Axis load, %", new ("Нагрузка на ось, %", "Axis load, %") },
            { "Rapid traverse override, %", new ("Коррекция ускоренного хода, %", "Rapid traverse override, %") },
            // Кадр программы (ЧПУ)
            { "Current frame number", new ("Номер текущего кадра", "Current frame number") },
            { "Current frame text", new ("Текст текущего кадра", "Current frame text") },
            { "IsStopActive", new ("Активен ли останов", "Is stop active") },
            { "IsPedalDown", new ("Нажата ли педаль", "Is pedal down") },
            { "MainMotorState", new ("Состояние главного двигателя", "Main motor state") },
            { "FinalBendAngle", new ("Конечный угол изгиба", "Final bend angle") },
            { "NominalFinalBendAngle", new ("Номинальный конечный угол изгиба", "Nominal final bend angle") },
            { "PedalTime", new ("Время нажатия педали", "Pedal time") },
            { "Cutting", new ("Резка", "Cutting") },
            { "HandTerminal", new ("Ручной терминал", "Hand terminal") },
            { "ManualOperation", new ("Ручная операция", "ManualOperation") },
            { "CuttingInverse", new ("Обратная резка", "Cutting inverse") },
            { "PrepareShutDown", new ("Подготовка к отключению", "Prepare shutdown") },
            { "ShutDown", new ("Отключение", "Shutdown") },
            { "AliveStore", new ("Запас", "Alive store") },
            { "AliveCnc", new ("ЧПУ", "Alive сnc") },
            { "AliveLaser", new ("Лазер", "Alive laser") },
            { "Working", new ("В работе", "Working") },
            { "StopShow", new ("Остановка показа", "Stop show") },
            { "SystemStateNumber", new ("Номер системного состояния", "System state number") },
            { "TechnologyStateNumber", new ("Номер технологического состояния", "Technology state number") },
            { "Single_Active", new ("Единственность активирована", "Single active") },
            { "Single_Enabled", new ("Единственность доступна", "Single enabled") },
            { "Auto_Active", new ("Автоматический режим активирован", "Auto active") },
            { "Auto_Enabled", new ("Автоматический режим доступен", "Auto enabled") },
            { "StopWork_Active", new ("Остановка работы активирована", "Stop work active") },
            { "StopWork_Enabled", new ("Остановка работы доступна", "Stop work enabled") },
            { "StopPart_Active", new ("Остановка части активирована", "Stop part active") },
            { "StopPart_Enabled", new ("Остановка части доступна", "Stop part enabled") },
            { "StopCycle_Active", new ("Остановка цикла активирована", "Stop cycle active") },
            { "StopCycle_Enabled", new ("Остановка цикла доступна", "Stop cycle enabled") },
            { "ActJob_JobNumber", new ("Номер заказа в акте", "Act job number") },
            { "CurrentShiftNumber", new ("Номер смены", "Shift number") },
            { "PieceLengthMeasuring", new ("Длина куска", "Piece length") },
            { "PieceCounter", new ("Количество кусков", "Piece count") },
            { "WeaveOutLength", new ("Длина узора", "Weave out length") },
            { "SeparationPieceAfterPieceLength", new ("До достижения длины", "Separation piece after piece length") },
            { "SeparationPieceAfterPieceCount", new ("До достижения количества", "Separation piece after piece count") },
            { "RepeatLengthMeasuring", new ("Длина раппорта", "Repeat length") },
            { "ShiftEfficiency", new ("Эффективность смены", "Shift efficiency") },
            { "Density", new ("Плотность", "Density") },
            { "WarpRemain", new ("Основа", "Warp remain") },
            { "ActiveTool {0}", new ("Номер инструмента {0}", "Tool number {0}") },
            { "Lock {0}", new ("Заблокирован {0}", "Lock {0}") },
            { "Speed, rpm", new ("Скорость, об/мин", "Speed, rpm") },
            { "Speed override, %", new ("Коррекция скорости, %", "Speed override, %") },
            { "Shift", new ("Смена", "Shift") },
            { "Shift counter", new ("Счётчик смены", "Shift counter") },
            { "Custom mode {0}, %", new ("Пользовательский режим {0}, %", "Custom mode {0}, %") },
            { "Custom program status {0}, %", new ("Статус УП {0}, %", "Custom program status {0}, %") },
            { "Temperature {0}, °C", new ("Температура {0}, °C", "Temperature {0}, °C") },
            { "mode {0}", new ("mode {0}", "mode {0}") },
            { "sts {0}", new ("sts {0}", "sts {0}") },
            { "Laser power", new ("Мощность лазера", "Laser power" ) },
            { "Laser focus line", new ("Линия фокусировки лазера", "Laser focus line" ) },
            { "Laser pressure", new ("Давление лазера", "Laser pressure" ) },
            { "Laser shutter", new ("Затвор лазера", "Laser shutter" ) },
            { "Tool number {0}", new ("Номер инструмента {0}", "Tool number {0}") },
            { "Tool identifier {0}", new ("Идентификатор инструмента {0}", "Tool identifier {0}") },
            { "Tool R {0}", new ("Радиус инструмента {0}", "Tool R {0}") },
            { "Tool Length1 {0}", new ("Длина1 инструмента {0}", "Tool Length1 {0}") },
            { "Tool Length2 {0}", new ("Длина2 инструмента {0}", "Tool Length2 {0}") },
            { "Tool Length3 {0}", new ("Длина3 инструмента {0}", "Tool Length3 {0}") },
            { "Additional mode (Auto) {0}", new ("Дополнительный режим (Автоматический) {0}", "Additional mode (Auto) {0}") },
            { "Additional mode (Manual) {0}", new ("Дополнительный режим (Ручной) {0}", "Additional mode (Manual) {0}") },
            { "Additional mode (JOG) {0}", new ("Дополнительный режим (JOG) {0}", "Additional mode (JOG) {0}") },
            { "Additional mode (MDI) {0}", new ("Дополнительный режим (MDI) {0}", "Additional mode (MDI) {0}") },
            { "Program run status {0}", new ("Статус программы ({0})", "Program run status ({0})") },
            { "Program {0}", new ("Программа ({0})", "Program ({0})") },
            { "Program O {0}", new ("Программа O ({0})", "Program O ({0})") },
            { "Program N {0}", new ("Программа N ({0})", "Program N ({0})") },
            { "Program B {0}", new ("Программа B ({0})", "Program B ({0})") },
            { "SubProgram {0}", new ("Подпрограмма ({0})", "SubProgram ({0})") },
            { "SubProgram O {0}", new ("Подпрограмма O ({0})", "SubProgram O ({0})") },
            { "SubProgram N {0}", new ("Подпрограмма N ({0})", "SubProgram N ({0})") },
            { "SubProgram B {0}", new ("Подпрограмма B ({0})", "SubProgram B ({0})") },
            { "CurrentFrame {0}", new ("Текущий кадр ({0})", "Current frame ({0})") },
            { "Load", new ("Нагрузка", "Load") },
        };

        public IndicatorNameService(ILogger<IndicatorNameService> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Builds one value per supported language. Only template-based results go through
        /// string.Format; an XML value is used exactly as written, braces included.
        /// </summary>
        public LanguageValuesModel GetNames(
            XmlIndicatorName[]? xmlNodeNames,
            string name,
            string? indicatorNameTemplateIfNotFound,
            XmlIndicatorNameParameter[]? xmlNodeNameParameters)
        {
            // Parameters keep their XML order, so the first one fills {0}. A null array gives no
            // parameters, and any template containing {0} then throws FormatException.
            var nameParameters = xmlNodeNameParameters?.Select(c => c.Value).ToArray() ?? [];
            // Keys are the XML culture strings and are matched against the current culture's Name,
            // so the spelling must agree exactly; ToDictionary throws if two entries share a
            // culture.
            var nameDictionary = xmlNodeNames?.ToDictionary(c => c.Culture, c => c.Value) ?? new Dictionary<string, string>();
            // Starts with no values; each run of the callback below adds the text for one culture.
            var result = new LanguageValuesModel(null, null);

            // The callback runs through ExecuteForSupportedLanguages and reads CurrentCulture on
            // every run, so each run resolves the name for one language.
            LocalizationManager.ExecuteForSupportedLanguages(() =>
            {
                var currentCulture = LocalizationManager.CurrentCulture;

                // A missing culture leaves localizedValue null, and an empty XML value is treated
                // the same way.
                nameDictionary.TryGetValue(currentCulture.Name, out var localizedValue);
                if (string.IsNullOrEmpty(localizedValue))
                {
                    // The template chosen below is formatted with the parameters. When the raw
                    // name is used as the template, any braces in it are read as placeholders.
                    string templateName;
                    // Example: name "Axis load {0}, %" with parameters ["X"] and no XML values
                    // takes the table's template for the culture, giving "Axis load X, %" in
                    // English.
                    if (nameTemplates.TryGetValue(name, out var defaultModel))
                    {
                        // The entry exists but has no form for this culture, so the code warns
                        // with the culture name and falls back as it does for an unknown name.
                        if (!defaultModel.TryGetLocalizedValue(currentCulture, out templateName!))
                        {
                            logger?.LogWarning("Indicator name template '{name}' for culture '{culture}' not found",
                                name, currentCulture.Name);
                            templateName = !string.IsNullOrEmpty(indicatorNameTemplateIfNotFound)
                                ? indicatorNameTemplateIfNotFound
                                : name;
                        }
                    }
                    else
                    {
                        logger?.LogWarning("Indicator name template '{name}' not found", name);
                        // An empty fallback template counts as absent, so the raw name becomes the
                        // template.
                        templateName = !string.IsNullOrEmpty(indicatorNameTemplateIfNotFound)
                            ? indicatorNameTemplateIfNotFound
                            : name;
                    }

                    // в шаблоне используются параметры формата {0}, {1} .. {N}.
                    localizedValue = string.Format(templateName, nameParameters);
                }

                // Every culture receives a value, even when only the raw name was available.
                result.AddLocalizedValue(currentCulture, localizedValue);
            });

            return result;
        }
    }
}
