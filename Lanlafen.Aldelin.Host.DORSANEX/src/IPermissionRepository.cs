/*
 * Permission read repository that adds a lookup by group id and loads a permission by id as a
 * text, subject, numeric or logical model.
 */
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface IPermissionRepository : IReadRepository<PermissionViewModel>
  {
    IEnumerable<PermissionViewModel> GetByGroupId(long groupId);

    TextPermissionModel GetTextPermission(long id);

    SubjectPermissionViewModel GetSubjectPermission(long id);

    NumericPermissionModel GetNumericPermission(long id);

    LogicalPermissionModel GetLogicalPermission(long id);
  }
}
