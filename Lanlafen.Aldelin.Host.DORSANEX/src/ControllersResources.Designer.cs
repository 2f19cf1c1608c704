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
    public class ControllersResources {
        /// <summary>
        /// Данная версия программы уже существует у станка {0}, программа {1}, версия {2}
        /// </summary>
        public const string ExistedProgramVersion = "ExistedProgramVersion";
        /// <summary>
        /// мин
        /// </summary>
        public const string min = "min";
        /// <summary>
        /// Данная программа уже существует у станка{0} , программа {1}
        /// </summary>
        public const string ExistedProgram = "ExistedProgram";
        /// <summary>
        /// Нельзя удалить оборудование {0}, так как на него есть внешняя ссылка в технологии: {1}, стадия: {2}
        /// </summary>
        public const string CantRemoveEquipmentXBecouseItlinkedToTechnologyYStageZ = "CantRemoveEquipmentXBecouseItlinkedToTechnologyYStageZ";
        /// <summary>
        /// УП "{0}": не найдена
        /// </summary>
        public const string ProgramNotFound = "ProgramNotFound";
        /// <summary>
        /// Доступ запрещен
        /// </summary>
        public const string AccessDeny = "AccessDeny";
        /// <summary>
        /// сек
        /// </summary>
        public const string sec = "sec";
        /// <summary>
        /// Файл {0} для операции {1} не найден
        /// </summary>
        public const string MediaFileXForOperationYNotFound = "MediaFileXForOperationYNotFound";
        /// <summary>
        /// Версия
        /// </summary>
        public const string VersionShort = "VersionShort";
        /// <summary>
        /// Нагрузка шпинделя
        /// </summary>
        public const string SpindleLoad = "SpindleLoad";
        /// <summary>
        /// Журнал {0} не найден
        /// </summary>
        public const string JournalXNotFound = "JournalXNotFound";
        /// <summary>
        /// Обороты шпинделя
        /// </summary>
        public const string SpindleSpeed = "SpindleSpeed";
        /// <summary>
        /// Неверный формат условия: {0}
        /// </summary>
        public const string WrongRuleFormat = "WrongRuleFormat";
        /// <summary>
        /// Оборудование
        /// </summary>
        public const string Equipment = "Equipment";
        /// <summary>
        /// Объект {0} не существует
        /// </summary>
        public const string ObjectXRemoved = "ObjectXRemoved";
        /// <summary>
        /// Новая программа
        /// </summary>
        public const string NewProgram = "NewProgram";
        /// <summary>
        /// Количество запусков: {0}
        /// </summary>
        public const string ReleaseCountX = "ReleaseCountX";
        /// <summary>
        /// Есть влияющие объекты: {0}
        /// </summary>
        public const string OtherElementsLinkedToThisEquipment = "OtherElementsLinkedToThisEquipment";
        /// <summary>
        /// Новая версия программы
        /// </summary>
        public const string NewProgramVersion = "NewProgramVersion";
        /// <summary>
        /// Программа с именем {0} уже существует. Проверьте другие номера программ для данного станка, т.к. программы не могут иметь одинаковые имена!
        /// </summary>
        public const string ProgramWithNameXAlreadyExists = "ProgramWithNameXAlreadyExists";
        /// <summary>
        /// Не удалось взять данные из файла
        /// </summary>
        public const string GetDataFailed = "GetDataFailed";
        /// <summary>
        /// Изображение загружено
        /// </summary>
        public const string ImageUploaded = "ImageUploaded";
        /// <summary>
        /// Группы рабочих центров
        /// </summary>
        public const string WorkCentersGroups = "WorkCentersGroups";
        /// <summary>
        /// Триггер с именем {0} уже существует 
        /// </summary>
        public const string SignalTriggerWithNameXAlreadyExists = "SignalTriggerWithNameXAlreadyExists";
        /// <summary>
        /// Ошибка импорта настроек логгирования оборудования. Файл с настройками sharelist.json не найден: {0}
        /// </summary>
        public const string CantImportLoggingOptions_optionsFileNotFound = "CantImportLoggingOptions_optionsFileNotFound";
        /// <summary>
        /// Ошибка импорта настроек логгирования оборудования. Станок не найден: {0}
        /// </summary>
        public const string CantImportLoggingOptions_equipmentNotFound = "CantImportLoggingOptions_equipmentNotFound";
        /// <summary>
        /// Настройки выбранного станка обновлены
        /// </summary>
        public const string Updated = "Updated";
        /// <summary>
        /// Операции завершены с ошибкой: неверное количество параметров версии программы
        /// </summary>
        public const string WrongProgramVersionParameters = "WrongProgramVersionParameters";
        /// <summary>
        /// Зоны хранения
        /// </summary>
        public const string StorageZones = "StorageZones";
        /// <summary>
        /// Показатель не найден
        /// </summary>
        public const string IndicatorNotFound = "IndicatorNotFound";
        /// <summary>
        /// Новый продукт
        /// </summary>
        public const string NewProduct = "NewProduct";
        /// <summary>
        /// У вас нет прав на редактирование глобального дашборда
        /// </summary>
        public const string YouCantEditGlobalDashboards = "YouCantEditGlobalDashboards";
        /// <summary>
        /// Данный продукт {0} уже существует, версия {1}
        /// </summary>
        public const string ExistedProductVersion = "ExistedProductVersion";
        /// <summary>
        /// Неподдерживаемый формат файла: {0}
        /// </summary>
        public const string FileFormatX = "FileFormatX";
        /// <summary>
        /// Текущая смена не найдена
        /// </summary>
        public const string CurrentShiftNotFound = "CurrentShiftNotFound";
        /// <summary>
        /// Сервер будет перезапущен. Пожалуйста, подождите пару минут
        /// </summary>
        public const string ServerRestart = "ServerRestart";
        /// <summary>
        /// Оборудование
        /// </summary>
        public const string Equipments = "Equipments";
        /// <summary>
        /// Для операции {0} не задано [кол./дет.]
        /// </summary>
        public const string ProgramForOperationXNotFound = "ProgramForOperationXNotFound";
        /// <summary>
        /// УП №{0} - новая версия программы (версия {1})
        /// </summary>
        public const string NewProductVersion = "NewProductVersion";
        /// <summary>
        /// Интервал слишком велик для данного типа графика
        /// </summary>
        public const string IntervalIsTooLong = "IntervalIsTooLong";
        /// <summary>
        /// Скорость подачи
        /// </summary>
        public const string FeedRate = "FeedRate";
        /// <summary>
        /// Файл {0}
        /// </summary>
        public const string FileX = "FileX";
        /// <summary>
        /// Настройки сохранены
        /// </summary>
        public const string SettingsSaved = "SettingsSaved";
        /// <summary>
        /// К данному станку привязаны операции {0} из других технологий. Это может повлиять на формирование плана производства. 
        /// </summary>
        public const string OtherElementsLinkedToThisEquipmentModule = "OtherElementsLinkedToThisEquipmentModule";
        /// <summary>
        /// Предыдущая смена не найдена
        /// </summary>
        public const string PreviousShiftNotFound = "PreviousShiftNotFound";
        /// <summary>
        /// ч
        /// </summary>
        public const string h = "h";
        /// <summary>
        /// Канал {0}
        /// </summary>
        public const string Channel = "Channel";
        /// <summary>
        /// У вас нет прав на создание глобального дашборда
        /// </summary>
        public const string YouCantCreateGlobalDashboards = "YouCantCreateGlobalDashboards";
        /// <summary>
        /// Данный продукт {0} уже существует
        /// </summary>
        public const string ExistedProduct = "ExistedProduct";
        /// <summary>
        /// Возможно выбирать только один показатель
        /// </summary>
        public const string MoreThanOneIndicatorsFound = "MoreThanOneIndicatorsFound";
        /// <summary>
        /// Название файла: {0}, номер УП {1}, УП с именем {2} для заявки {3} удалены
        /// </summary>
        public const string FileNameXNumberYProgramZ = "FileNameXNumberYProgramZ";
        /// <summary>
        /// Нельзя удалить программу {0}, так как есть привязки к запуску работ
        /// </summary>
        public const string CantRemoveProgramWithJobTechnologyOperationRunLink = "CantRemoveProgramWithJobTechnologyOperationRunLink";
        /// <summary>
        /// Не поддерживаемый интервал времени
        /// </summary>
        public const string UnsupportedTimePeriod = "UnsupportedTimePeriod";
        /// <summary>
        /// Продукт с кодом {0} уже существует
        /// </summary>
        public const string ProductWithCodeXAlreadyExists = "ProductWithCodeXAlreadyExists";
        /// <summary>
        /// Выбранный файл не найден
        /// </summary>
        public const string FileNotFound = "FileNotFound";
        /// <summary>
        /// Поле {0} справочника {1} должно быть уникальным
        /// </summary>
        public const string FieldXOfReferenceBookYMustBeUnique = "FieldXOfReferenceBookYMustBeUnique";
    }
}
