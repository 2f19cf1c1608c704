
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorStorageOptions
{
    /// <summary>
    /// Тип реализации хранения индикаторных данных
    /// </summary>
    public IndicatorStorageType Type { get; set; } = IndicatorStorageType.Filesystem;
    
    /// <summary>
    /// Строка подключения к БД
    /// </summary>
    public string ConnectionString { get; set; }
}
