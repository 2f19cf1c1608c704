namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Интерфейс,реализующий выборку значения SortOrder, рекомендуемого для вставки
    /// </summary>
    public interface ISortOrderGetter
    {
        /// <summary>
        /// Only reference books derived from OrderedReferenceBook have a sort order.
        /// </summary>
        int GetNextSortOrder<TReferenceBook>() where TReferenceBook : OrderedReferenceBook;

    }
}
