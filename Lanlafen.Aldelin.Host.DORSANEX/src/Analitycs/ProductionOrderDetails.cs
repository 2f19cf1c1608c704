using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация для ЗНП для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ProductionOrderDetails
  {
    /// <summary>
    /// Плановое количество.
    /// </summary>
    public decimal PlannedQuantity { get; set; }

    /// <summary>
    /// Принятое количество.
    /// </summary>
    public decimal AcceptedQuantity { get; set; }

    /// <summary>
    /// Брак.
    /// </summary>
    public decimal RejectedQuantity { get; set; }

    /// <summary>
    /// Невыясненное количество.
    /// </summary>
    public decimal UnknowQuantity { get; set; }

    /// <summary>
    /// Продукция.
    /// </summary>
    public DorsanexDomainObjectModel? Product { get; set; }

    /// <summary>
    /// Версия продукции.
    /// </summary>
    public DorsanexDomainObjectModel? ProductVersion { get; set; }

    /// <summary>
    /// Техпроцесс.
    /// </summary>
    public DorsanexDomainObjectModel? Technology { get; set; }

    /// <summary>
    /// Версия техпроцесса.
    /// </summary>
    public DorsanexDomainObjectModel? TechnologyVersion { get; set; }

    /// <summary>
    /// Этап техпроцесса.
    /// </summary>
    public DorsanexDomainObjectModel? TechnologyStage { get; set; }

    /// <summary>
    /// ФИО одобрившего выполнения ЗАО .
    /// </summary>
    public string? CompletionApprovedByUser { get; set; }
  }
}
