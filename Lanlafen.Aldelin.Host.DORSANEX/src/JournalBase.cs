using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>Журнал.</summary>
  [EntityType]
  public abstract class JournalBase : DORSANEXDomainObject
  {
    /// <summary>Получает точку перехода на представление журнала.</summary>
    /// <returns>Строковый адрес представления.</returns>
    [UsedImplicitly]
    public static string GetMainRoute()
    {
      // Route of the journal view, shared by every journal type since it is static.
      return "journals/main";
    }

    /// <summary>Получает представление записи журнала.</summary>
    /// <returns>Представление записи журнала.</returns>
    [UsedImplicitly]
    public virtual string GetDisplayText()
    {
      // Default display falls back to the identifier; derived journals may override it.
      return Id.ToString();
    }

    /// <summary>
    /// For new entities created in code; the session overload is for materialization.
    /// </summary>
    protected JournalBase()
    {
    }

    protected JournalBase(Session session)
      : base(session)
    {
    }
  }
}
