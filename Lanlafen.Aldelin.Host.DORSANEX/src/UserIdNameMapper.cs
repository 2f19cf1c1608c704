/*
 * Projects a User to an IdNameModel as an expression, using DisplayName rather than Name for the
 * label, and yields null for a null entity.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserIdNameMapper : MapperBase<User, IdNameModel>
{
  protected override Expression<Func<User, IdNameModel>> MapExpression => entity => entity == null ? null : new IdNameModel {
    Id = entity.Id,
    Name = entity.DisplayName
  };
}
