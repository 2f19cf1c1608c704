/*
 * Read-only grid repository over DorsanexUser rows that produces UserGridModel through
 * UserGridMapper; it only forwards its constructor arguments to the base.
 */
using DORSANEX.Audit.Common;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.Options;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserGridRepository : ReadOnlyGridRepository<DorsanexUser, UserGridModel>
{
  public UserGridRepository(IDatabaseContext dbContext, UserGridMapper entityMapper)
    : base(dbContext, entityMapper)
  {
  }
}
