/*
 * Renumbers SortOrder for three ordered reference books during initialization, in ascending Id
 * order, through the current ORM session; OnStart does nothing.
 */
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using DORSANEX.Core.DO;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers {
  /// <summary>
  /// Initializes sort order for reference books.
  /// </summary>
  [DataInitializer("ReferenceBookSortOrder")]
  public class ReferenceBookSortOrderInitializer : IDataInitializer {

    public void OnInitialize() {
      InitSortOrder<OperationRunSuspendReason>();
      InitSortOrder<ReferenceBookReasonsOfDowntime>();
      InitSortOrder<ReferenceBookReasonsOfOvertime>();
    }

    public void OnStart() {
    }

    /// <summary>
    /// Initializes sort order for reference book entities.
    /// </summary>
    private void InitSortOrder<T>() where T : OrderedReferenceBook {
      var id = Session.Current.Query.All<T>().OrderBy(x => x.Id);
      // Example: Ids 3, 5 and 9 get 10, 20 and 30, leaving nine free values between neighbours; an
      // empty table changes nothing.
      var sortOrderIncrement = 10;
      var sortOrder = sortOrderIncrement;
      foreach (var item in id) {
        item.SortOrder = sortOrder;
        sortOrder += sortOrderIncrement;
      }
    }
  }
}
