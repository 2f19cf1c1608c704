namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Модель для отображения пермиссии в списке
/// </summary>
public class PermissionThinModel
{
   /// <summary>
   /// Идентификатор
   /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Ид объекта
    /// </summary>
    public string? PID { get; set; }
}
