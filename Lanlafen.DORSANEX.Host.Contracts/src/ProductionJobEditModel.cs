using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Production part of a job edit; Order is required.
/// </summary>
public class ProductionJobEditModel
{
    /// <summary>
    /// Номер заказа (в случае производственного задания)
    /// </summary>
    public required string Order { get; set; }

    /// <summary>
    /// Lot is optional.
    /// </summary>
    public string Lot { get; set; }

    /// <summary>
    /// Версия продукта
    /// </summary>
    public long? ProductVersionId { get; set; }

    public string ProductVersionName { get; set; }

    /// <summary>
    /// Единица измерения продукта
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }

    /// <summary>
    /// Количество к производству
    /// </summary>
    public decimal Count { get; set; }

    #region Пулы

    /// <summary>
    /// Идентификатор родительского пула
    /// </summary>
    public long? JobPoolId { get; set; }

    /// <summary>
    /// Приоритет в пуле
    /// </summary>
    public int? JobPoolOrder { get; set; }

    /// <summary>
    /// Ближайшее время, в которое задание можно начать.
    /// </summary>
    public DateTimeOffset? StartNotEarlierThan { get; set; }

    /// <summary>
    /// Самое позднее время, в которое задание можно закончить.
    /// </summary>
    public DateTimeOffset? EndNotLaterThan { get; set; }

    #endregion
}
