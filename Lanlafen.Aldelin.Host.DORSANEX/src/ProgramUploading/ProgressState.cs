namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

/// <summary>
/// Состояния задачи выгрузки.
/// </summary>
public enum ProgressState
{
    /// Подготовка ресурсов для загрузки / выгрузки.
    Prepare           = 1,

    /// Ожидание в очереди;
    InQueue           = 2,

    /// В процессе загрузки / выгрузки / установки.
    InProgress        = 3,

    /// Отменена оператором.
    Cancelled         = 4,

    /// Выгрузка успешно выполнена.
    Completed         = 5,

    /// Выгрузка выполнена c ошибками.
    Error             = 6
}
