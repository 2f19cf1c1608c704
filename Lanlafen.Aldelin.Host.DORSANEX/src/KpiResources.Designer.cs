// ReSharper disable InheritdocConsiderUsage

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
    public class KpiResources {
        /// <summary>
        /// Фактическое время выполнения рабочих операций
        /// </summary>
        public const string KpiSource_actualOperationDowntime = "KpiSource_actualOperationDowntime";
        /// <summary>
        /// Рабочее время смены без простоев и перерывов
        /// </summary>
        public const string KpiSource_Description_shiftWorkingTime = "KpiSource_Description_shiftWorkingTime";
        /// <summary>
        /// Период простоя по различным причинам. Все простои, кроме: «Профилактика, «Эксплуатация», «Короткая наладка» и «Перерыв». Так же, в этот период не входит виртуальный простой, когда станок выключен, на нем не было запуска работ или персональной смены.
        /// </summary>
        public const string KpiSource_adjustmentDowntimes = "KpiSource_adjustmentDowntimes";
        /// <summary>
        /// Период простоя по причине «Профилактика» («Эксплуатация малой длительности»). 
        /// </summary>
        public const string KpiSource_maintenanceDowntimes = "KpiSource_maintenanceDowntimes";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту выдачи бригадой стопроцентного результата за период запуска
        /// </summary>
        public const string KpiSource_Description_actualGoodProgress = "KpiSource_Description_actualGoodProgress";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту незавершенности произведенного рабочей бригадой результата за данный период запуска
        /// </summary>
        public const string KpiSource_Description_actualUndefinedProgress = "KpiSource_Description_actualUndefinedProgress";
        /// <summary>
        /// Период всех коротких наладок. Список видов коротких наладок задается в ручном режиме в настройках DORSANEX.
        /// </summary>
        public const string KpiSource_shortAdjustmentDowntimes = "KpiSource_shortAdjustmentDowntimes";
        /// <summary>
        /// Период простоя по причине «Перерыв» («Отдых»).
        /// </summary>
        public const string KpiSource_restDowntimes = "KpiSource_restDowntimes";
        /// <summary>
        /// Период простоя между сменами... Состоит из трех факторов: 
        /// 1) длительность простоя в случае незавершенных запущенных работ
        /// 2)  длительность простоя из-за периодов, когда время выполнения не попало в плановую смену, ввиду некорректного задания является  больше разницы между окончанием предыдущей смены и началом последующей
        /// 3) – период с момента закрытия заявки до довыставки последующей партии
        /// Данный простой составляет небольшой процент от всех простоев(за исключением случаев слишком длительных простоев станков по техническим причинам). В КПП время занесения всех данных за период:- занесение информации о закрытии заявки;- довыставление партии
        /// </summary>
        public const string KpiSource_Description_restBetweenShiftsDowntimes = "KpiSource_Description_restBetweenShiftsDowntimes";
        /// <summary>
        /// Рабочее время смены без простоев и перерывов
        /// </summary>
        public const string KpiSource_Description_shiftWorkingTimeTag = "KpiSource_Description_shiftWorkingTimeTag";
        /// <summary>
        /// Все простои, у которых установлен признак «Технологический перерыв»
        /// </summary>
        public const string KpiSource_Description_restDowntimes = "KpiSource_Description_restDowntimes";
        /// <summary>
        /// Индикатор режима работы станка: смена персонала
        /// </summary>
        public const string KpiSource_Description_personalShiftTag = "KpiSource_Description_personalShiftTag";
        /// <summary>
        /// Заполняется значением из поля «Тип простоя» («Категория простоя»).
        /// </summary>
        public const string KpiSource_Description_downtimeType = "KpiSource_Description_downtimeType";
        /// <summary>
        /// Период между завершением и открытием смен
        /// </summary>
        public const string KpiSource_restBetweenShiftsDowntimes = "KpiSource_restBetweenShiftsDowntimes";
        /// <summary>
        /// Период простоя, когда время не попало в плановую смену, ввиду некорректного ее задания или ввиду некорректного задания времени выполнения. Составляет 0,03 – 0,06% от всех простоев
        /// </summary>
        public const string OutOfProduction = "OutOfProduction";
        /// <summary>
        /// Суммарное количество выданной годной(по не отбракованным по цвету карты маршрута (карты сдельного учета и т.п.) стадиям – изготовленной) продукции всеми исполнителями по операции станка. Считается одновременно с запланированным объемом продукции.
        /// </summary>
        public const string KpiSource_productionQuantity = "KpiSource_productionQuantity";
        /// <summary>
        /// Период простоя, связанного с нажатием на кнопку аварийного отключения станка.
        /// </summary>
        public const string KpiSource_emergencyStopTime = "KpiSource_emergencyStopTime";
        /// <summary>
        /// Период простоя по причине «Короткая наладка».
        /// </summary>
        public const string KpiSource_Description_shortAdjustmentDowntimes = "KpiSource_Description_shortAdjustmentDowntimes";
        /// <summary>
        /// Суммарное фактическое время производства
        /// </summary>
        public const string KpiSource_productionTime = "KpiSource_productionTime";
        /// <summary>
        /// Показывает выставлены ли работы оператором, или нет. Так же в карточке работы определяется Filtration = 2, корректировки Filtration = 3.
        /// </summary>
        public const string KpiSource_Description_operatorStartedJobTag = "KpiSource_Description_operatorStartedJobTag";
        /// <summary>
        /// Фактическое количество годной продукции 
        /// </summary>
        public const string KpiSource_actualGoodQuantity = "KpiSource_actualGoodQuantity";
        /// <summary>
        /// Сумма принятых(проинспектированных технологом или оператором) годной продукции всеми исполнителями по операции
        /// </summary>
        public const string KpiSource_Description_actualGoodQuantity = "KpiSource_Description_actualGoodQuantity";
        /// <summary>
        /// Период всех коротких простоев. Определяется согласно их длительности и ручным меткам времени длинных простоев. Критериями определения является длинный или короткий простой датчик рабочего центра. Или по умолчанию, КПП автоматически определяет, что период длительностью более 5 минут является длинным простоем, через 2 минуты после начала длинного простоя (в случае, когда метка времени его завершения установлена ручной, или есть последующий простой), начинается отсчет последующего короткого простоя, который будет действовать до момента начала следующего длинного простоя.
        /// </summary>
        public const string KpiSource_shortDowntimeDowntimes = "KpiSource_shortDowntimeDowntimes";
        /// <summary>
        /// Период от момента включения до выключения станка. В КПП ему соответствует метка завершения последнего режима работы станка(в т.ч. - «Выключен»).
        /// </summary>
        public const string KpiSource_switchedOffTime = "KpiSource_switchedOffTime";
        /// <summary>
        /// Сумма периодов между фактическими запусками и выполнениями определенного объема работ
        /// </summary>
        public const string KpiSource_Description_productionTime = "KpiSource_Description_productionTime";
        /// <summary>
        /// Сумма ручных простоев и авто простоев для установленной причины в миллисекундах
        /// </summary>
        public const string KpiSource_customDowntimes = "KpiSource_customDowntimes";
        /// <summary>
        /// Период простоя для установленной причины
        /// </summary>
        public const string KpiSource_defaultDowntimes = "KpiSource_defaultDowntimes";
        /// <summary>
        /// Плановый объем выпускаемой продукции за выбранный период времени: количество + брак
        /// </summary>
        public const string KpiSource_Description_plannedQuantity2 = "KpiSource_Description_plannedQuantity2";
        /// <summary>
        /// Показывает выключен, включен или в соответствии со сменой работает станок. При необходимости мы используем значения датчиков рабочих центров, для более высокой точности определения состояния станка
        /// </summary>
        public const string KpiSource_Description_machineMode = "KpiSource_Description_machineMode";
        /// <summary>
        /// Тип простоя
        /// </summary>
        public const string KpiSource_downtimeType = "KpiSource_downtimeType";
        /// <summary>
        /// Сумма расчетных величин периодов между фактическими запусками работ, не получивших отрицательные окончания выполнения, а также не завершившимися вообще
        /// </summary>
        public const string KpiSource_Description_productionNcNormativeTimeValue = "KpiSource_Description_productionNcNormativeTimeValue";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту признания бригадой допустимости перехода к получению следующей (последующей) партии
        /// </summary>
        public const string KpiSource_actualGoodProgress = "KpiSource_actualGoodProgress";
        /// <summary>
        /// Суммарный объем выпускаемой продукции рабочей бригадой за выбранный период времени: количества + брака
        /// </summary>
        public const string KpiSource_Description_plannedQuantity = "KpiSource_Description_plannedQuantity";
        /// <summary>
        /// Интервал времени, включающий в себя короткие наладки, установку, переналадку и отладку. Используется для определения интервала времени между выполнением последующей и предыдущей работ. На интервал так же влияет: перерыв в работе станка, режима работы станка, длительный простой, конец рабочей смены, нажатие кнопки «Технологический перерыв».
        /// </summary>
        public const string KpiSource_Description_adjustmentTime = "KpiSource_Description_adjustmentTime";
        /// <summary>
        /// Заполнятся значением из выборки:  КПП, время обработки длинных и коротких простоев для связанных с вводом ручного простоя следующих периодов
        /// </summary>
        public const string KpiSource_Description_customDowntimes = "KpiSource_Description_customDowntimes";
        /// <summary>
        /// Индикатор режима работы станка: смена мастера
        /// </summary>
        public const string KpiSource_Description_masterShiftTag = "KpiSource_Description_masterShiftTag";
        /// <summary>
        /// Высчитывается по причине простоя и типу простоя
        /// </summary>
        public const string KpiSource_downtimeReasonTypeTag = "KpiSource_downtimeReasonTypeTag";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту выдачи бригадой результата работы на станке с наличием в выданных партиях нескольких цветов карт с признаками брака за данный период запуска.
        /// </summary>
        public const string KpiSource_actualRejectedProgress = "KpiSource_actualRejectedProgress";
        /// <summary>
        /// Суммарный объем выпускаемой продукции рабочей бригадой за выбранный период времени: количество + брак. Равно сумме из логов выставленных заявок
        /// </summary>
        public const string KpiSource_Description_plannedOperation = "KpiSource_Description_plannedOperation";
        /// <summary>
        /// Фактическое количество деталей, выполненных за указанный срок по указанной операции
        /// </summary>
        public const string KpiSource_actualOperation = "KpiSource_actualOperation";
        /// <summary>
        /// Период, когда фактическое состояние станка зафиксировано системой, но его режим не готов быть определенным, либо потерян сигнал со станка, по любым причинам. В КПП указываются: полощущие метки времени состояний станка, либо данные отключать от сигнала рабочего центра.
        /// </summary>
        public const string KpiSource_Description_undefinedTime = "KpiSource_Description_undefinedTime";
        /// <summary>
        /// Признак начала или завершения связанной с изготовлением продукции работы
        /// </summary>
        public const string KpiSource_Description_productManufacturingTag = "KpiSource_Description_productManufacturingTag";
        /// <summary>
        /// Признак начала или завершения работы с нормируемой ЧПУ(> 0 или > 0.0)
        /// </summary>
        public const string KpiSource_productManufacturingNcTag = "KpiSource_productManufacturingNcTag";
        /// <summary>
        /// Период простоя, связанного с аварийным отключением станка.
        /// </summary>
        public const string KpiSource_Description_emergencyStopTime = "KpiSource_Description_emergencyStopTime";
        /// <summary>
        /// Период, когда фактическое состояние станка характеризуется как «Вне персональной смены»
        /// </summary>
        public const string OutOfPersonalShift = "OutOfPersonalShift";
        public const string KpiSource_Description_defaultDowntimes = "KpiSource_Description_defaultDowntimes";
        public const string KpiSource_Description_downtimeReasonTypeTag = "KpiSource_Description_downtimeReasonTypeTag";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ, получившими явное отрицательное окончание выполнения и фактическими остановками работ по факту незавершения работы на станке
        /// </summary>
        public const string KpiSource_actualUndefinedProgress = "KpiSource_actualUndefinedProgress";
        /// <summary>
        /// Сумма расчетных величин периодов между фактическими запусками всех работ и фактическими остановками работ
        /// </summary>
        public const string KpiSource_productionNcNormativeTimeValue = "KpiSource_productionNcNormativeTimeValue";
        /// <summary>
        /// Период, когда фактическое состояние станка характеризуется как «Вне простоя». Отключение направлено с целью достижения более стабильной математической обработки. Ализ - отключается зона запланированного состояния «выключен, в наладке, на перерыве, авария и простоты».
        /// </summary>
        public const string OutOfDowntime = "OutOfDowntime";
        /// <summary>
        /// Тип простоя
        /// </summary>
        public const string DowntimeType = "DowntimeType";
        /// <summary>
        /// Фактическое время выполнения рабочих операций
        /// </summary>
        public const string KpiSource_Description_actualOperationDowntime = "KpiSource_Description_actualOperationDowntime";
        /// <summary>
        /// Время, когда станок работает в режиме производства(признаки микропростоя, перерыва, преждевременных наладки и недоработки, однако считается произведенный объем продукции), в том числе и недоработка до указанного фактического объема, и выпуск продукции неопределенного качества.
        /// </summary>
        public const string KpiSource_operatorStartedJobTag = "KpiSource_operatorStartedJobTag";
        /// <summary>
        /// Период простоя, связанного с не включением хота мастером или принятия решения, что остальные рабочие центры другой смены будут простаивать(не работать). По бизнес логике мастер, может решить, что бригада будет работать до окончания запланированной смены  режима работы остальных рабочих центров. (Например, первые три станка работают в первой смене, а остальные во второй).
        /// </summary>
        public const string KpiSource_Description_plannedDowntimes = "KpiSource_Description_plannedDowntimes";
        /// <summary>
        /// Время смены мастера
        /// </summary>
        public const string KpiSource_masterShiftTag = "KpiSource_masterShiftTag";
        /// <summary>
        /// Количество произведенных деталей рабочим центром за все время проведения работ.
        /// </summary>
        public const string KpiSource_actualAllQuantity = "KpiSource_actualAllQuantity";
        /// <summary>
        /// Метка всех неопределённых простоев
        /// </summary>
        public const string KpiSource_Description_unplannedDowntimes = "KpiSource_Description_unplannedDowntimes";
        /// <summary>
        /// Заполняется значением периода, когда на станке выставлены работы и его режим работы изменен на «в производстве».
        /// </summary>
        public const string KpiSource_Description_productionQuantity = "KpiSource_Description_productionQuantity";
        /// <summary>
        /// Период восстановления исправности станка после продлительных простоев из-за остановки в результате аварийного отключения станка, возникновения нештатной ситуации, потери исправности, изменения профиля задания и т.п. в результате перенастройке при запуске работ, смене инструмента, профиля детали
        /// </summary>
        public const string KpiSource_adjustmentTime = "KpiSource_adjustmentTime";
        /// <summary>
        /// Плановый объем продукции, полученный как общее количество выпущенной продукции за период с момента его включения до момента выключения станка
        /// </summary>
        public const string KpiSource_plannedQuantity = "KpiSource_plannedQuantity";
        /// <summary>
        /// Время от запланированного включения до запланированного выключения станка — рабочее время за исключением перерывов, простоев, наладки и эксплуатации
        /// </summary>
        public const string KpiSource_switchedOnTime = "KpiSource_switchedOnTime";
        /// <summary>
        /// Фактическое время выполнения рабочих операций
        /// </summary>
        public const string KpiSource_productManufacturingTag = "KpiSource_productManufacturingTag";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту выдачи бригадой результата работы на станке работы с карт(карты в производстве)  данный период запуска.
        /// </summary>
        public const string KpiSource_Description_actualRejectedProgress = "KpiSource_Description_actualRejectedProgress";
        /// <summary>
        /// Количество деталей, выполненных за указанный срок по указанной операции по операции(операция учитывается только в том рабочем центре, который выполняет и завершает ее, а не в том,  на котором работа начата) за выбранный период времени
        /// </summary>
        public const string KpiSource_operatorOutputTag = "KpiSource_operatorOutputTag";
        /// <summary>
        /// Индикатор режима работы станка
        /// </summary>
        public const string KpiSource_machineMode = "KpiSource_machineMode";
        /// <summary>
        /// Фактическое количество деталей, выполненных за указанный срок по указанной операции
        /// </summary>
        public const string KpiSource_Description_actualOperation = "KpiSource_Description_actualOperation";
        public const string KpiSource_undefinedTime = "KpiSource_undefinedTime";
        /// <summary>
        /// Сумма расчетных величин периодов между: фактическими запусками работ за выданные партии и фактическими остановками работ по факту выдачи бригадой неопределенного результата работы(, обрыв связи с приложением DORSANEX Client и т.д.) на станке за указанный для расчета период
        /// </summary>
        public const string KpiSource_actualTotalProgress = "KpiSource_actualTotalProgress";
        /// <summary>
        /// Период, когда фактическое состояние станка характеризуется как «Выключен». Даже при условии, когда станок может быть включен и при этом
        /// </summary>
        public const string KpiSource_Description_switchedOffTime = "KpiSource_Description_switchedOffTime";
        public const string KpiSource_shiftWorkingTime = "KpiSource_shiftWorkingTime";
        public const string KpiSource_Description_productManufacturingNcTag = "KpiSource_Description_productManufacturingNcTag";
        /// <summary>
        /// Период, когда фактическое состояние станка характеризуется как «Вне смены мастера». По бизнес логике, мастер может начать смену, позже персонала.  В результате этого действия в показатели KPI не попадает на время, пока не открылись ни смена мастера ни какая-то другая, либо пока предыдущая смена заканчивается, а последующая – начинается. Риск данные показатели проникновения между сменой, составляет 10% матрасной. При этом при работающем станке, фиксируется неоспоримый факт работы смена оператора станка и возникающие в процессе работы выполнения и простоя.
        /// </summary>
        public const string OutOfMasterShift = "OutOfMasterShift";
        /// <summary>
        /// Метка неопределенного простоя
        /// </summary>
        public const string KpiSource_unplannedDowntimes = "KpiSource_unplannedDowntimes";
        /// <summary>
        /// Заполняется значением из поля «Причина простоя».
        /// </summary>
        public const string KpiSource_Description_downtimeReasonTag = "KpiSource_Description_downtimeReasonTag";
        /// <summary>
        /// Причина простоя
        /// </summary>
        public const string KpiSource_downtimeReasonTag = "KpiSource_downtimeReasonTag";
        /// <summary>
        /// Время смены персонала
        /// </summary>
        public const string KpiSource_shiftWorkingTimeTag = "KpiSource_shiftWorkingTimeTag";
        /// <summary>
        /// Признак выполняемой в момент пребывания станка в производстве работы на соответствующей информации дополняется исполнителем
        /// </summary>
        public const string KpiSource_Description_operatorOutputTag = "KpiSource_Description_operatorOutputTag";
        /// <summary>
        /// Период эксплуатации («Эксплуатационные нужды») ТОС
        /// </summary>
        public const string KpiSource_Description_maintenanceDowntimes = "KpiSource_Description_maintenanceDowntimes";
        /// <summary>
        /// Плановый объем продукции за выбранный период времени (количество + брак)
        /// </summary>
        public const string KpiSource_plannedOperation = "KpiSource_plannedOperation";
        /// <summary>
        /// Период всех неопределенных простоев. Составляет от 2 до 4% времени работы оборудования. Метки окончания простоя присутствует в случае ручного простоя или последующего простоя. Состояния станка указывает только причину простоя, но не тип.
        /// </summary>
        public const string KpiSource_Description_undefinedDowntimes = "KpiSource_Description_undefinedDowntimes";
        /// <summary>
        /// Метки времени, когда станок выключается или включается, не занимается выполнением работ, простаивает(перерывы, отладочные работы, наладка и эксплуатация)
        /// </summary>
        public const string KpiSource_plannedDowntimes = "KpiSource_plannedDowntimes";
        /// <summary>
        /// Сумма принятых(проинспектированных технологом или оператором) годной продукции при контроле на любом этапе всеми специалистами по любой операций операции или без уточнения операции. Данные не предназначены для анализа, так как обусловлено не всегда полное их заполнение бригадой
        /// </summary>
        public const string KpiSource_Description_actualAllQuantity = "KpiSource_Description_actualAllQuantity";
        /// <summary>
        /// Период простоя, связанного с нажатием на кнопку аварийного отключения станка.
        /// </summary>
        public const string KpiSource_plannedQuantity2 = "KpiSource_plannedQuantity2";
        /// <summary>
        /// Период всех коротких простоев. Определяется согласно их длительности и ручным меткам времени длинных простоев. Критериями определения является длинный или короткий простой датчик рабочего центра. Или по умолчанию, КПП автоматически определяет, что период длительностью более 5 минут является длинным простоем, через 2 минуты после начала длинного простоя (в случае, когда метка времени его завершения установлена ручной, или есть последующий простой), начинается отсчет последующего короткого простоя, который будет действовать до момента начала следующего длинного простоя
        /// </summary>
        public const string KpiSource_Description_shortDowntimeDowntimes = "KpiSource_Description_shortDowntimeDowntimes";
        /// <summary>
        /// Период, когда фактическое состояние станка характеризуется как «Включен». Даже при условии, когда станок может быть включен и при этом
        /// </summary>
        public const string KpiSource_Description_switchedOnTime = "KpiSource_Description_switchedOnTime";
        /// <summary>
        /// Сумма ручных простоев и индикаторов простоев за период, когда станок простаивает(перерывы, отладочные работы, наладка и эксплуатация)
        /// </summary>
        public const string KpiSource_undefinedDowntimes = "KpiSource_undefinedDowntimes";
        /// <summary>
        /// Метка всех простоев по производственным причинам: «Профилактика», «Эксплуатация», «Короткая наладка» и «Отладка». Типы простоя: «Наладка», «Анализ работы станка», «Анализ программы» соответствуют нескольким вида «Коротких наладок», «Эксплуатация» и «Профилактика».
        /// </summary>
        public const string KpiSource_Description_adjustmentDowntimes = "KpiSource_Description_adjustmentDowntimes";
        /// <summary>
        /// Индикатор режима работы станка: смена персонала
        /// </summary>
        public const string KpiSource_personalShiftTag = "KpiSource_personalShiftTag";
        /// <summary>
        /// Заполняется значением из выборки: время выполнения фактически выставленного количества деталей
        /// </summary>
        public const string KpiSource_Description_actualTotalProgress = "KpiSource_Description_actualTotalProgress";
    }
}
