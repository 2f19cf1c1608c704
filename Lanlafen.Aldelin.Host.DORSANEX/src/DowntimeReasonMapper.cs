/*
 * Maps downtime reason reference-book entities to any DTO type that implements both the downtime
 * reason and extra-fields models. Scalar fields are copied directly, and the nested reason type is
 * converted by the injected type mapper. The extra-fields service is passed to the base class, and
 * the DowntimeReason owner type is reported to it.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DowntimeReasonMapper<TDto> : MapperWithExtraFields<ReferenceBookReasonsOfDowntime, TDto> where TDto : class, IDowntimeReasonModel, IExtraFieldsModel, new ()
  {
    private readonly IMapperBase<ReferenceBookOfDowntimeReasonType, DowntimeReasonTypeViewModel> reasonTypeMapper;

    public DowntimeReasonMapper(IMapperBase<ReferenceBookOfDowntimeReasonType, DowntimeReasonTypeViewModel> reasonTypeMapper, IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
      this.reasonTypeMapper = reasonTypeMapper;
    }

    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.DowntimeReason;

    /// <summary>
    /// ReasonType is the only member not copied directly. It goes through reasonTypeMapper, so its
    /// shape is decided by that mapper rather than here.
    /// </summary>
    protected override Expression<Func<ReferenceBookReasonsOfDowntime, TDto>> MapExpression => entity => new TDto {
      Id = entity.Id,
      Name = entity.Name,
      Color = entity.Color,
      IsImportant = entity.IsImportant,
      ReasonCategory = entity.ReasonCategory,
      ReasonType = reasonTypeMapper.Map(entity.ReasonType),
      AllowSetInAnalytics = entity.AllowSetInAnalytics,
      AllowSetInOperator = entity.AllowSetInOperator,
      SystemDefinedReasonOfDowntime = entity.SystemDefinedReasonOfDowntime,
      SortOrder = entity.SortOrder
    };
  }
}
