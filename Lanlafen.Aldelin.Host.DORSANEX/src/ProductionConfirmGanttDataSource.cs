using Lanlafen.Orm.Model;
using Lanlafen.Orm;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Источник данных для диаграммы Ганта
  /// </summary>
  public class ProductionConfirmGanttDataSource
  {
    /// <summary>
    /// Сервис для работы с оборудованием
    /// </summary>
    private readonly IEquipmentDataService equipmentDataService;

    /// <summary>
    /// Сервис для работы с отчетом снятия
    /// </summary>
    private readonly IProductionConfirmDataService productionConfirmService;

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="ProductionConfirmGanttDataSource"/>
    /// </summary>
    public ProductionConfirmGanttDataSource(IEquipmentDataService equipmentDataService, IProductionConfirmDataService productionConfirmService)
    {
      this.equipmentDataService = equipmentDataService;
      this.productionConfirmService = productionConfirmService;
    }

    /// <summary>
    /// Возвращает данные отчета снятия.
    /// </summary>
    /// <param name="equipmentId">Идентификатор оборудования.</param>
    /// <param name="channel">Номер канала.</param>
    /// <param name="from">Начало временного диапазона.</param>
    /// <param name="until">Конец временного диапазона.</param>
    /// <param name="cancellationToken">Токен отмены операции.</param>
    public async Task<IReadOnlyList<ProductionConfirmRecordModel>> GetProductionConfirmDataAsync(
      long? equipmentId,
      int? channel,
      DateTimeOffset from,
      DateTimeOffset until,
      CancellationToken cancellationToken)
    {
      // The equipment model is used only inside this branch, where the try-pattern has filled it.
      if (equipmentDataService.TryGetAvailableEquipment(equipmentId, out EquipmentMainChannelModel? equipment))
      {
        // The channel argument wins when given; only a null channel falls back to the equipment's
        // main channel, so channel 0 is passed through as is.
        return await productionConfirmService.GetAsync(equipment.Id, channel ?? equipment.MainChannel, from, until, cancellationToken);
      }
      // Equipment that is not available, including a null equipmentId if TryGetAvailableEquipment
      // rejects it, yields an empty list rather than an error, so callers can bind the result
      // without a null check.
      return Array.Empty<ProductionConfirmRecordModel>();
    }
  }

  /// <summary>
  /// Модель запроса модификации заданий
  /// </summary>
  public class JobModificationRequestWithEquipmentList : JobModificationRequest
  {
    /// <summary>
    /// Идентификаторы оборудования
    /// </summary>
    public long[] EquipmentIdList { get; set; } = null!;
  } 
}
