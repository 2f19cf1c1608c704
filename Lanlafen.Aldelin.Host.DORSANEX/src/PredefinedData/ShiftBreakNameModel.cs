namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

/// <summary>
/// Стандартные имена перерывов
/// </summary>
/// <param name="Guid">Guid</param>
/// <param name="Color">Цвет</param>
/// <param name="LocalizationKey">Имя для локализации</param>
public record ShiftBreakNameModel(Guid Guid, string Color, string LocalizationKey);
