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
    public class ControlProgramResources {
        /// <summary>
        /// Для станка {0} не настроен рабочий центр или не задана привязка параметра {1} к одному из показателей
        /// </summary>
        public const string MissingConfigurationWorkCenter0IsNotLinkedToParameterSet1 = "MissingConfigurationWorkCenter0IsNotLinkedToParameterSet1";
        /// <summary>
        /// Параметры соответствуют заданным условиям
        /// </summary>
        public const string ValidationIsOk = "ValidationIsOk";
        /// <summary>
        /// полученное значение {0} отличается от ожидаемого {1}
        /// </summary>
        public const string ValueIsDifferentFromExpected0 = "ValueIsDifferentFromExpected0";
        /// <summary>
        /// Невозможно найти указанный рабочий центр
        /// </summary>
        public const string UnableToFindSpecifiedWorkCenter = "UnableToFindSpecifiedWorkCenter";
        /// <summary>
        /// Параметры не соответствуют заданным условиям
        /// </summary>
        public const string ValidationFailed = "ValidationFailed";
        /// <summary>
        /// полученное значение {0} не больше или равно значению порога {1}
        /// </summary>
        public const string ValueIsLessThanOrEqualToThresholdValue0 = "ValueIsLessThanOrEqualToThresholdValue0";
        /// <summary>
        /// Нельзя убрать привязку набора параметров {0} к активной версии управляющей программы {1}, это приведет к удалению в параметрах версии
        /// </summary>
        public const string CannotRemoveLinkToParameterSetOfActiveControlProgramVersion = "CannotRemoveLinkToParameterSetOfActiveControlProgramVersion";
        /// <summary>
        /// Нельзя убрать привязку параметра {0} к активной версии управляющей программы {1}, это приведет к удалению в параметрах версии
        /// </summary>
        public const string CannotRemoveParameter0LinkedToActiveControlProgramVersion = "CannotRemoveParameter0LinkedToActiveControlProgramVersion";
        /// <summary>
        /// период
        /// </summary>
        public const string period = "period";
        /// <summary>
        /// УП {0} не имеет привязанных РЦ, для которых можно провести проверку параметров
        /// </summary>
        public const string ControlProgramDoesNotHaveLinkedWorkCentersToValidateParameters = "ControlProgramDoesNotHaveLinkedWorkCentersToValidateParameters";
        /// <summary>
        /// Ошибка: {0}{1}{2}
        /// </summary>
        public const string ExprParserErrorPosition = "ExprParserErrorPosition";
        /// <summary>
        /// открытый период
        /// </summary>
        public const string opened_period = "opened_period";
        /// <summary>
        /// Невозможно скопировать конфигурацию показателя: найдено несколько показателей с именем {0} для РЦ {1}
        /// </summary>
        public const string CannotCopyIndicatorConfigurationFoundSeveralIndicatorsNamed0ForWorkCenters1 = "CannotCopyIndicatorConfigurationFoundSeveralIndicatorsNamed0ForWorkCenters1";
        /// <summary>
        /// Нельзя убрать привязку набора параметров {0} к версии УП {1}, это приведет к удалению в параметрах версии
        /// </summary>
        public const string CannotRemoveParameterSet0LinkedToControlProgramVersion = "CannotRemoveParameterSet0LinkedToControlProgramVersion";
        /// <summary>
        /// В версии УП {0} отсутствуют наборы параметров подпрограмм
        /// </summary>
        public const string MissingParametersSetsForSubprograms0 = "MissingParametersSetsForSubprograms0";
        /// <summary>
        /// полученное значение {0} больше значения порога {1}
        /// </summary>
        public const string ValueIsGreaterThanThresholdValue0 = "ValueIsGreaterThanThresholdValue0";
        /// <summary>
        /// Параметр не настроен, ждём данные
        /// </summary>
        public const string ParameterIsNotConfiguredOrDataIsMissing = "ParameterIsNotConfiguredOrDataIsMissing";
        /// <summary>
        /// полученное значение {0} меньше порогового значения {1}
        /// </summary>
        public const string ValueIsLessThanThresholdValue0 = "ValueIsLessThanThresholdValue0";
        /// <summary>
        /// Любая подпрограмма
        /// </summary>
        public const string AnySubprogram = "AnySubprogram";
        /// <summary>
        /// Значение параметра не соответствует заданному типу данных
        /// </summary>
        public const string ValueIncorrect = "ValueIncorrect";
        /// <summary>
        /// Вычисляемый параметр {0} не распознан или не настроен
        /// </summary>
        public const string CalculatedExpressionParameter0IsUnknownOrNotConfigured = "CalculatedExpressionParameter0IsUnknownOrNotConfigured";
        /// <summary>
        /// Не найдено значение показателя {0} для рабочего центра
        /// </summary>
        public const string MissingValueOfIndicator0ForWorkCenter = "MissingValueOfIndicator0ForWorkCenter";
        /// <summary>
        /// Набор параметров {0} не имеет параметров
        /// </summary>
        public const string ParametersSet0DoesNotHaveParameters = "ParametersSet0DoesNotHaveParameters";
        /// <summary>
        /// Нельзя привязать несколько показателей {0} одного рабочего центра к одному параметру
        /// </summary>
        public const string CannotLinkSeveralIndicatorsOfOneWorkCenterToParameter0 = "CannotLinkSeveralIndicatorsOfOneWorkCenterToParameter0";
        /// <summary>
        /// Отсутствуют все значения параметров в наборе {0}
        /// </summary>
        public const string MissingValuesOfParameterSet0 = "MissingValuesOfParameterSet0";
        /// <summary>
        /// Отсутствуют наборы параметров для версии УП {0}, проверьте настройки РЦ, параметра УП, подпрограммы и версии УП
        /// </summary>
        public const string MissingParametersSetsForVersionOfControlProgram0 = "MissingParametersSetsForVersionOfControlProgram0";
        /// <summary>
        /// Нельзя привязать набор параметров к активной версии управляющей программы
        /// </summary>
        public const string CannotLinkParameterSetToActiveControlProgramVersion = "CannotLinkParameterSetToActiveControlProgramVersion";
        /// <summary>
        /// Нельзя изменить набор параметров {0} активной версии управляющей программы {1}, это приведет к удалению в параметрах версии, эти действия могут нарушить работоспособность системы
        /// </summary>
        public const string CannotChangeParameterSet0LinkedToActiveControlProgramVersion1 = "CannotChangeParameterSet0LinkedToActiveControlProgramVersion1";
        /// <summary>
        /// Отсутствует значение параметра {0}
        /// </summary>
        public const string MissingValueOfParameter0 = "MissingValueOfParameter0";
        /// <summary>
        /// Ошибка при вычислении выражения {0} для параметра {1} - {2}
        /// </summary>
        public const string ErrorEvaluatingExpression0ForParameter12 = "ErrorEvaluatingExpression0ForParameter12";
        /// <summary>
        /// Нельзя изменить привязку параметра активной версии управляющей программы, это приведет к удалению в параметрах версии, эти действия могут нарушить работоспособность системы
        /// </summary>
        public const string CannotRedefineParameterLinkedToActiveControlProgramVersion = "CannotRedefineParameterLinkedToActiveControlProgramVersion";
        /// <summary>
        /// Нельзя изменить параметр {0} активной версии управляющей программы, это приведет к удалению в параметрах версии, эти действия могут нарушить работоспособность системы
        /// </summary>
        public const string CannotChangeParameter0LinkedToActiveControlProgramVersion = "CannotChangeParameter0LinkedToActiveControlProgramVersion";
        /// <summary>
        /// Параметры подпрограммы: не найдена текущая управляющая программа для рабочего центра {0} и параметра {1}
        /// </summary>
        public const string UnableToFindCurrentControlProgramForWorkcenter = "UnableToFindCurrentControlProgramForWorkcenter";
        /// <summary>
        /// полученное значение {0} больше или равно пороговому значению {1}
        /// </summary>
        public const string ValueIsGreaterThanOrEqualToThresholdValue0 = "ValueIsGreaterThanOrEqualToThresholdValue0";
    }
}
