using DORSANEX.Adapter.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис автоклассификации простоев в состояниях регулирования
/// </summary>
public interface IAutoclassificationService
{
    /// <summary>
    /// Обработка состоияния оборудования
    /// </summary>
    /// <param name="e">состояние</param>
    void HandleEquipmentStateChanged(EquipmentStateDto e);
}
