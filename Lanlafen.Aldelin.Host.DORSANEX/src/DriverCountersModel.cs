namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Базовый класс для моделей со счетчиками
/// </summary>
/// <param name="Total">Общее количество</param>
/// <param name="Active">Общее количество активных</param>
/// <param name="Inactive">Общее количество неактивных</param>
/// <param name="Fault">Общее количество с ошибками</param>
public record DriverCountersModel(long Total, long Active, long Inactive, long Fault);
