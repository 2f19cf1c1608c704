/*
 * Lists history items, newest first, for an owner and for every owner reachable from it through
 * properties marked with HistoryChildAttribute. GetData walks the owner graph recursively by
 * reflection to collect ids, then filters HistoryItem by those ids. BuildModel turns each item
 * into a model carrying the author as an id/name pair and the display values from
 * HistoryItemMapper. Each model also carries the owner id and owner type, so rows from different
 * owners can be told apart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class HistoryChildrenGridGenerator : GridGenerator<HistoryItem, HistoryItemModel, long>
  {
    private readonly ICommonDataMapper commonDataProvider;
    private readonly HistoryItemMapper historyItemMapper;
    private readonly IUserMapper userMapper;

    /// <summary>
    /// The owner is resolved to a domain object model; an owner that is not a DORSANEXDomainObject is
    /// passed on as null.
    /// </summary>
    protected override HistoryItemModel BuildModel(HistoryItem entity)
    {
      var user = userMapper.Map<UserModel>(entity.Author);
      var fieldNameTitle = historyItemMapper.GetFieldNameTitle(entity);
      var displayValue = historyItemMapper.GetDisplayValue(entity);
      var displayOldValue = historyItemMapper.GetDisplayOldValue(entity);
      var additionalData = historyItemMapper.GetAdditionalData(entity); 
      var ownerObjectModel = commonDataProvider.GetObjectModelSafely(entity.Owner as DORSANEXDomainObject);
      var ownerType = HistoryItemMapper.GetOwnerType(entity);

      return new HistoryItemModel
      {
        Id = entity.Id,
        User = new IdNameModel { Id = user.Id, Name = user.DisplayName},
        TimeStamp = entity.TimeStamp,
        ItemType = entity.ItemType,
        FieldName = entity.FieldName,
        FieldTitle = fieldNameTitle,
        Value = displayValue,
        OldValue = displayOldValue,
        AdditionalData = additionalData,
        OwnerId = entity.Owner.Id,
        OwnerType = ownerType,
        Owner = ownerObjectModel
      };
    }

    protected override IQueryable<HistoryItem> GetData(long ownerId)
    {
      var owners = new List<IHistoryOwner>();
      FillHistoryOwners(Query.Single<IHistoryOwner>(ownerId), owners);
      // Ids are collected into a plain array before the query, so the Where clause tests
      // membership in a fixed list. For example, owner 10 with children 11 and 12 gives [10, 11,
      // 12].
      var ownerIds = owners.Select(x => x.Id).ToArray();
      return Query
        .All<HistoryItem>()
        .Where(x => ownerIds.Contains(x.Owner.Id))
        .OrderByDescending(x => x.TimeStamp);
    }

    private static void FillHistoryOwners(IHistoryOwner owner, List<IHistoryOwner> list)
    {
      // Each owner is added before its children, so the list is in pre-order. There is no
      // deduplication, so an owner reachable along two paths is listed twice, which Contains
      // tolerates.
      list.Add(owner);
      foreach (var property in owner.GetType().GetProperties())
        if (property.GetCustomAttributes(typeof(HistoryChildAttribute), false).OfType<HistoryChildAttribute>().SingleOrDefault() != null)
        {
          var value = property.GetValue(owner);
          if (value != null)
          {
            // A collection value is walked element by element, keeping only its IHistoryOwner
            // items, and ToArray takes a snapshot before recursing. A non-collection value is
            // followed only if it is itself an IHistoryOwner.
            if (value is System.Collections.IEnumerable enumerable)
            {
              var objectItems = enumerable.OfType<IHistoryOwner>().ToArray();
              foreach (var item in objectItems)
                FillHistoryOwners(item, list);
            }
            else if (value is IHistoryOwner historyOwner)
              FillHistoryOwners(historyOwner, list);
          }
        }
    }

    public HistoryChildrenGridGenerator(ICommonDataMapper commonDataProvider, HistoryItemMapper historyItemMapper, IUserMapper userMapper)
    {
      this.commonDataProvider = commonDataProvider;
      this.historyItemMapper = historyItemMapper;
      this.userMapper = userMapper;
    }
  }
}
