using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.Kpi.Entities
{
  /// <summary>
  /// Функция, хранящая измеренные (вычисленные) интервалы значения; её интервалы агрегируются
  /// в итоговые значения.
  /// </summary>
  [EntityType]
  public class MeasurementFunction : Function
  {
    public MeasurementFunction(Session session) : base(session)
    {
    }
  }

  /// <summary>
  /// Папка функций: тег, которым помечены входящие в неё функции.
  /// </summary>
  [EntityType]
  public class FolderFunction : Function
  {
    [Field]
    public EntitySet<Function> Items { get; set; }

    public FolderFunction(Session session) : base(session)
    {
    }
  }
}
