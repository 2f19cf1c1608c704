namespace Lanlafen.Aldelin.Host.DORSANEX.Excel;

/// <summary>
/// Перечисление доступных стилей отображения границ ячейки Excel.
/// </summary>
[Flags]
public enum CellBorder
{
    /// <summary>
    /// Границы не задаются.
    /// </summary>
    None = 0,
    /// <summary>
    /// Левая граница ячейки.
    /// </summary>
    Left = 1 << 0,
    /// <summary>
    /// Верхняя граница ячейки.
    /// </summary>
    Top = 1 << 6,
    /// <summary>
    /// Правая граница ячейки.
    /// </summary>
    Right = 1 << 12,
    /// <summary>
    /// Нижняя граница ячейки.
    /// </summary>
    Bottom = 1 << 18,
}

/// <summary>
/// Member names and order follow the SpreadsheetML border styles, from None = 0 to SlantDashDot =
/// 13.
/// </summary>
public enum CellBorderType
{
    None = 0,

    Thin = 1,

    Medium = 2,

    Dashed = 3,

    Dotted = 4,

    Thick = 5,

    Double = 6,

    Hair = 7,

    MediumDashed = 8,

    DashDot = 9,

    MediumDashDot = 10,

    DashDotDot = 11,

    MediumDashDotDot = 12,

    SlantDashDot = 13
}
