using System;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
  /// <summary>
  /// Production order record: a product to be made, with an ordered quantity and a deadline.
  /// </summary>
  [HierarchyRoot]
  [EntityType]
  public class ProductionOrder : DORSANEXDomainObject
  {
    /// <summary>
    /// Наименование ПЗ
    /// </summary>
    [Field(Nullable = false, NullableOnUpgrade = true)]
    public string Name
    {
      get => GetFieldValue<string>(nameof(Name));
      set => SetFieldValue(nameof(Name), value);
    }

    /// <summary>
    /// Изделие
    /// </summary>
    [Field(Nullable = false)]
    public ReferenceBookOfProducts Product
    {
      get => GetFieldValue<ReferenceBookOfProducts>(nameof(Product));
      set => SetFieldValue(nameof(Product), value);
    }

    /// <summary>
    /// Количество
    /// </summary>
    [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    public decimal Quantity
    {
      get => GetFieldValue<decimal>(nameof(Quantity));
      set => SetFieldValue(nameof(Quantity), value);
    }

    /// <summary>
    /// Статус
    /// </summary>
    [Field]
    public ProductionOrderState State
    {
      get => GetFieldValue<ProductionOrderState>(nameof(State));
      set => SetFieldValue(nameof(State), value);
    }

    /// <summary>
    /// Срок выполнения
    /// </summary>
    [Field]
    public DateTimeOffset Deadline
    {
      get => GetFieldValue<DateTimeOffset>(nameof(Deadline));
      set => SetFieldValue(nameof(Deadline), value);
    }

    /// <summary>
    /// Идентификатор ПЗ из внешней системы
    /// </summary>
    [Field(Nullable = true)]
    public string ExternalIdentifier
    {
      get => GetFieldValue<string>(nameof(ExternalIdentifier));
      set => SetFieldValue(nameof(ExternalIdentifier), value);
    }

    /// <summary>
    /// Внешний идентификатор заказа
    /// </summary>
    [Field]
    public string ErpOrderReference
    {
      get => GetFieldValue<string>(nameof(ErpOrderReference));
      set => SetFieldValue(nameof(ErpOrderReference), value);
    }

    /// <summary>
    /// Внешний идентификатор позиции заказа
    /// </summary>
    [Field]
    public string ErpOrderDetailReference
    {
      get => GetFieldValue<string>(nameof(ErpOrderDetailReference));
      set => SetFieldValue(nameof(ErpOrderDetailReference), value);
    }

    /// <summary>
    /// Комментарий
    /// </summary>
    [Field]
    public string Comment
    {
      get => GetFieldValue<string>(nameof(Comment));
      set => SetFieldValue(nameof(Comment), value);
    }

    /// <summary>
    /// Not stored as a field; LINQ queries translate it with the compiler below, and in memory
    /// it is derived from ExternalIdentifier in the same way.
    /// </summary>
    public bool Imported  { get => ExternalIdentifier != null; set { } }

    internal ProductionOrder(string name, ReferenceBookOfProducts product)
    {
      Name = name;
      Product = product;
    }
  }

  [CompilerContainer(typeof (Expression))]
  public static class ProductionOrderCompilers
  {
    [Compiler(typeof (ProductionOrder), nameof(ProductionOrder.Imported), TargetKind.PropertyGet)]
    public static Expression GetProductionOrderImported(Expression d)
    {
      // In queries an order counts as imported when it has an external identifier.
      return ((Expression<Func<ProductionOrder, bool>>) (productionOrder => productionOrder.ExternalIdentifier != null)).BindParameters(d);
    }
  }
}
