#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// None is a placeholder; the real choices are Default and FromMetatag.
/// </summary>
public enum ParseNcDataType
{
    /// <summary>
    /// Stub
    /// </summary>
    None = 0,

    /// <summary>
    /// Произвольно
    /// </summary>
    Default = 1,

    /// <summary>
    /// Парсинг по метатегу
    /// </summary>
    FromMetatag = 2,

    Text,
    Content,
    CustomTag,
    ExecutingOnly,
    Heidenhain,
    Ignore,
    OPCUA,
    OSAI,
    ProductVersion,
    SinumerikRead,
}
