namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("XmlTaskResultProductionOperation")]
public class XmlTaskResultProductionOperation : XmlTaskResultOperation
{
    /// <summary>
    /// Плановое (производимое) количество
    /// </summary>
    [XmlElement("quantity")]
    public QuantityXml Quantity { get; set; }

    /// <summary>
    /// Производственные заказ
    /// </summary>
    [XmlAttribute("order")]
    public string Order { get; set; }

    /// <summary>
    /// Номер партии
    /// </summary>
    [XmlAttribute("batchNumber")]
    public string BatchNumber { get; set; }

    /// <summary>
    /// Количество запланированное в течение смены
    /// </summary>
    [XmlAttribute("scheduledQuantity")]
    public int ScheduledQuantity { get; set; }

    /// <summary>
    /// Версия продукции
    /// </summary>
    [XmlElement("productVersion")]
    public ProductVersionIdentXml ProductVersion { get; set; }

    /// <summary>
    /// Зарезервированные компоненты
    /// </summary>
    [XmlArray("reservedComponents")]
    [XmlArrayItem("reservedComponent")]
    public ReservedComponentXml[] ReservedComponents { get; set; }
}
