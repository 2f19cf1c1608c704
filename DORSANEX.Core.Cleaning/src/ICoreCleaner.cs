#region Usings

using System.Linq.Expressions;
using Lanlafen.Orm;

#endregion

namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Ядро очистки
/// </summary>
public interface ICoreCleaner
{
    /// <summary>
    ///     Очистить сущность согласно указанным параметрам
    /// </summary>
    /// <param name="queryFactory">Выборка отчищаемой стущности</param>
    /// <param name="timePredicate">Фильтр по времени</param>
    /// <param name="orderPredicate">Параметр для сортировки, от старых к новым записям</param>
    /// <param name="maxRecordsCount">Максимально допустимое количество записей</param>
    /// <returns>Количество удаленных записей</returns>
    int ClearEntity<T, TOrderKey>(Func<Session, IQueryable<T>> queryFactory,
        Expression<Func<T, bool>> timePredicate,
        Expression<Func<T, TOrderKey>> orderPredicate, int? maxRecordsCount) where T : Entity;

    /// <summary>
    ///     Очистить сущность согласно указанным параметрам
    /// </summary>
    /// <remarks>
    ///     По времени очищается вся сущность, по максимальному количеству записей - сгруппированная по полю
    ///     <paramref name="groupPredicate" />  
    /// </remarks>
    /// <param name="query">Выборка отчищаемой стущности</param>
    /// <param name="timePredicate">Фильтр по времени</param>
    /// <param name="orderPredicate">Параметр для сортировки, от старых к новым записям</param>
    /// <param name="groupPredicate">Параметр для группировки очистки по максимальному числу записей</param>
    /// <param name="groupFilter">Фильтрация параметров</param>
    /// <returns>Количество удаленных записей</returns>
    int ClearEntityGrouped<T, TGroupKey, TOrderKey>(
        Func<Session, IQueryable<T>> query,
        Expression<Func<T, bool>> timePredicate,
        Expression<Func<T, TOrderKey>> orderPredicate,
        Expression<Func<T, TGroupKey>> groupPredicate,
        Func<IQueryable<T>, TGroupKey, IOrderedQueryable<T>> groupFilter, int? maxRecordsCount) where T : Entity;
}
