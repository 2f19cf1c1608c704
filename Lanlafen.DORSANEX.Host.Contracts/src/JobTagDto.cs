namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Для каждого задания существует набор тегов
/// </summary>
[JsonExcludeTypeInfo]
public class JobTagDto
{
    /// <summary>
    /// Название
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Пользовательский текст сообщения
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Значок
    /// </summary>
    public required string Icon { get; set; }

    /// <summary>
    /// Цвет
    /// </summary>
    public required string Color { get; set; }
}
