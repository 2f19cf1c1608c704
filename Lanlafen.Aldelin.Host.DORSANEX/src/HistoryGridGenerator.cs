/*
 * Lists history items recorded directly against one owner id, newest first. Each item is mapped to
 * a model with the author as an id/name pair and display texts from HistoryItemMapper. Owner
 * fields are left unset, and nested owners are not followed.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class HistoryGridGenerator : GridGenerator<HistoryItem, HistoryItemModel, long>
  {
    private readonly IUserMapper userMapper;
    private readonly HistoryItemMapper historyItemMapper;

    protected override HistoryItemModel BuildModel(HistoryItem entity)
    {
      var user = userMapper.Map<UserModel>(entity.Author);
      var title = historyItemMapper.GetFieldNameTitle(entity);
      var value = historyItemMapper.GetDisplayValue(entity);
      var oldValue = historyItemMapper.GetDisplayOldValue(entity);
      var data = historyItemMapper.GetAdditionalData(entity);
      
      return new HistoryItemModel
      {
        Id = entity.Id,
        User = new IdNameModel { Id = user.Id, Name = user.DisplayName },
        TimeStamp = entity.TimeStamp,
        ItemType = entity.ItemType,
        FieldName = entity.FieldName,
        FieldTitle = title,
        Value = value,
        OldValue = oldValue,
        AdditionalData = data,
      };
    }

    protected override IQueryable<HistoryItem> GetData(long ownerId)
    {
      return Query
        .All<HistoryItem>()
        .Where(x => x.Owner.Id == ownerId)
        .OrderByDescending(x => x.TimeStamp);
    }

    public HistoryGridGenerator(IUserMapper userMapper, HistoryItemMapper historyItemMapper)
    {
      this.userMapper = userMapper;
      this.historyItemMapper = historyItemMapper;
    }
  }
}
