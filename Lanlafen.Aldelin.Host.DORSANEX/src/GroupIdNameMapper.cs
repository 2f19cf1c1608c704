/*
 * Projects a Group to an IdNameModel of its Id and Name as an expression, and yields null for a
 * null entity instead of throwing.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GroupIdNameMapper : MapperBase<Group, IdNameModel>
{
  protected override Expression<Func<Group, IdNameModel>> MapExpression => entity => entity == null ? null : new IdNameModel {
    Id = entity.Id,
    Name = entity.Name
  };
}
