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
    public class HostLicenseResources {
        /// <summary>
        /// Количество РЦ, возвращаемых лицензией
        /// </summary>
        public const string WorkCenterCount = "WorkCenterCount";
        /// <summary>
        /// Код версии лицензии дал код РЦ, возвращенный в запросе
        /// </summary>
        public const string WrongWorkCenterCount = "WrongWorkCenterCount";
        /// <summary>
        /// UID приложения не совпадает с версией диспетчера лицензий
        /// </summary>
        public const string IncorrectApplicationUid = "IncorrectApplicationUid";
        /// <summary>
        /// Информация о лицензии диспетчера не получена
        /// </summary>
        public const string NoDorsanexHostLicenseInformation = "NoDorsanexHostLicenseInformation";
    }
}
