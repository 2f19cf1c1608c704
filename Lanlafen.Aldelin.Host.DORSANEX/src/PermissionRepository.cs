/*
 * Reads permissions from the database session and shapes them into view models. Each typed getter
 * loads a permission by id and returns the model for its concrete kind, throwing
 * NotSupportedException when the stored permission is of another kind. GetSubjectPermission also
 * builds a member list through the security data helper and a readable subject string.
 * GetByGroupId maps every permission in a group and names each one through the security wrapper.
 */
using System.Linq;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PermissionRepository : ReadRepository<PermissionBase, PermissionViewModel>, IPermissionRepository
    {
        private readonly ISecurityDataHelper securityDataHelper;
        private readonly ISecurityWrapper securityWrapper;

        public PermissionRepository(IDatabaseContext dbContext, IMapperBase<PermissionBase, PermissionViewModel> entityMapper, ISecurityDataHelper securityDataHelper, ISecurityWrapper securityWrapper) : base(dbContext, entityMapper)
        {
            this.securityDataHelper = securityDataHelper;
            this.securityWrapper = securityWrapper;
        }

        public TextPermissionModel GetTextPermission(long id)
        {
            // The type pattern is false for null as well as for other kinds, so both fall through
            // to the exception.
            if (dbContext.Session.Query.Single<PermissionBase>(id) is TextPermission perm)
            {
                return new TextPermissionModel(perm);
            }

            throw new System.NotSupportedException();
        }

        public SubjectPermissionViewModel GetSubjectPermission(long id)
        {
            var perm = dbContext.Session.Query.Single<PermissionBase>(id);
            if (perm is SubjectPermission subject)
            {
                // Materialised once because it is enumerated twice below.
                var subjects = subject.Subjects.ToList();
                // OrderBy on "is User" sorts false before true, so non-user subjects come first
                // and users after, each alphabetical by DisplayName. For example, group Admins and
                // user Ann give "Admins; Ann".
                return new SubjectPermissionViewModel { Id = subject.Id, Name = subject.Name, PermissionType = PermissionType.Subject, Value = securityDataHelper.GetChildren(subjects), TextValue = string.Join("; ", subjects.OrderBy(subject => subject is User).ThenBy(subject => subject.DisplayName).Select(subject => subject.DisplayName)) };
            }

            throw new System.NotSupportedException();
        }

        public NumericPermissionModel GetNumericPermission(long id)
        {
            if (dbContext.Session.Query.Single<PermissionBase>(id) is NumericPermission perm)
            {
                return new NumericPermissionModel(perm);
            }

            throw new System.NotSupportedException();
        }

        public LogicalPermissionModel GetLogicalPermission(long id)
        {
            if (dbContext.Session.Query.Single<PermissionBase>(id) is LogicalPermission perm)
            {
                return new LogicalPermissionModel(perm);
            }

            throw new System.NotSupportedException();
        }

        public System.Collections.Generic.IEnumerable<PermissionViewModel> GetByGroupId(long groupId)
        {
            // The group filter is part of the query. After AsEnumerable, mapping and name lookup
            // run on the loaded entities. Entities the wrapper returns no name for are dropped,
            // and the rest are sorted by name into an array.
            return dbContext.Session.Query.All<PermissionBase>().Where(x => x.Group.Id == groupId).AsEnumerable().Select(entity =>
                    {
                        var dto = entityMapper.Map(entity);
                        dto.Name = securityWrapper.GetPermissionName(entity.PID);
                        return dto;
                    })
                    .Where(dto => dto.Name != null).OrderBy(dto => dto.Name).ToArray();
        }
    }
}
