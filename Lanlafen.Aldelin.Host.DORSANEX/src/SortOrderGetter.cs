/*
 * Returns the next multiple of 10 above the largest stored SortOrder: a maximum of 37 gives
 * (37+10)/10*10 = 40, 40 gives 50, and an empty table gives 10.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SortOrderGetter : ISortOrderGetter
  {
    public int GetNextSortOrder<TReferenceBook>() where TReferenceBook : OrderedReferenceBook
    {
      // Every record is read into memory before the maximum is taken, and DefaultIfEmpty supplies
      // 0 for an empty table.
      var maxSortOrder = Session.Current.Query.All<TReferenceBook>().AsEnumerable()
        .Select(x => ((OrderedReferenceBook)x).SortOrder).DefaultIfEmpty().Max();

      var delta = 10;
      var nextSortOrder = (maxSortOrder + delta) / delta * delta;
      return nextSortOrder;
    }
  }
}
