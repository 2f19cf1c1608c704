using System.Threading.Tasks;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Each event is saved for every listed machine id.
/// </summary>
public interface IToolManagementEventService
{
	/// <summary>
	/// Сохраняет событие "Создание сопоставления магазин-гнездо".
	/// </summary>
	/// <param name="magazinePlaceEventInfo">Создание сопоставления магазин-гнездо.</param>
	/// <param name="equipmentIds">Идентификаторы станков.</param>
	Task HandleEventAsync(MagazinePlaceEventInfo magazinePlaceEventInfo, long[] equipmentIds);

	/// <summary>
	/// Сохраняет событие "Информация о магазине".
	/// </summary>
	/// <param name="magazinePlaceEventInfo">Информация о магазине.</param>
	/// <param name="equipmentIds">Идентификаторы станков.</param>
	Task HandleEventAsync(MagazineEventInfo magazinePlaceEventInfo, long[] equipmentIds);

	/// <summary>
	/// Сохраняет событие "Информация об активном ноже".
	/// </summary>
	/// <param name="activeTool">Информация об активном ноже.</param>
	/// <param name="equipmentIds">Идентификаторы станков.</param>
	Task HandleEventAsync(ActiveToolEventInfo activeTool, long[] equipmentIds);
}
