using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps a subprogram's link to a parameter set to the set's Id and Name.
  /// </summary>
  public class SubprogramToParametersSetLinkMapper<TDto> : MapperBase<SubprogramToParametersSetLink, TDto>
    where TDto : IdNameModel, new()
  {
    protected override Expression<Func<SubprogramToParametersSetLink, TDto>> MapExpression =>
      entity => new TDto { Id = entity.ParametersSet.Id, Name = entity.ParametersSet.Name };
  }

  /// <summary>
  /// Maps a control program version's link to a parameter set to the set's Id and Name.
  /// </summary>
  public class VersionOfControlProgramToParametersSetLinkMapper<TDto> : MapperBase<VersionOfControlProgramToParametersSetLink, TDto>
    where TDto : IdNameModel, new()
  {
    protected override Expression<Func<VersionOfControlProgramToParametersSetLink, TDto>> MapExpression =>
      entity => new TDto { Id = entity.ParametersSet.Id, Name = entity.ParametersSet.Name };
  }
}
