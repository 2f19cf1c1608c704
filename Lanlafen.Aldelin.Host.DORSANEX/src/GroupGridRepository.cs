/*
 * Maps a Group entity to its grid view model, then fills the model's member list from the group's
 * children and its membership list from the groups it belongs to, both through the security
 * helper.
 */
using System.Linq;

using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class GroupGridRepository : ReadOnlyGridRepository<Group, GroupViewModel>
    {
        public override GroupViewModel Get(long id)
        {
            var model = entityMapper.Map(dbContext.Session.Query.Single<Group>(id));

            var group = Query.Single<Group>(id);
            model.Members = securityDataHelper.GetChildren(group.Childs);
            // Select is deferred, so ToGroupModel runs each time Memberships is enumerated, not
            // here.
            model.Memberships = group.Groups.Select(securityDataHelper.ToGroupModel);

            return model;
        }

        private readonly ISecurityDataHelper securityDataHelper;
        
        public GroupGridRepository(IDatabaseContext dbContext, IMapperBase<Group, GroupViewModel> entityMapper, ISecurityDataHelper securityDataHelper) : base(dbContext, entityMapper)
        {
            this.securityDataHelper = securityDataHelper;
        }
    }
}
