/*
 * Projects a stored setting into its view model as an expression, so it can be used inside
 * queries. InProgress and ClearResult stay at their defaults until the grid repository fills them.
 */
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;

namespace DORSANEX.Core.Cleaning;

public class ClearSettingMapper : MapperBase<ClearSetting, ClearSettingViewModel>
{
    /// <inheritdoc />
    protected override Expression<Func<ClearSetting, ClearSettingViewModel>> MapExpression => entity =>
         new ClearSettingViewModel
         {
             Id = entity.Id,
             EntityName = entity.EntityName,
             Days = entity.Days,
             MaxRecordCount = entity.MaxRecordCount,
             Enabled = entity.Enabled
         };
}
