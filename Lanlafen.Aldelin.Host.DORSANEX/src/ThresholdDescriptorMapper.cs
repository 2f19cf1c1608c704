/*
 * Projects stored threshold descriptors into two read models, one for single-record views and one
 * for grids, through two mappers whose expressions copy the same eight fields. Both mappers report
 * the ThresholdDescriptor owner type to MapperWithExtraFields. Both target types inherit the
 * shared base model, which carries an ExtraFields dictionary that the map expressions leave at its
 * empty initializer.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

  public class ThresholdDescriptorViewMapper : MapperWithExtraFields<ThresholdDescriptor, ThresholdDescriptorViewModel>
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ThresholdDescriptor;

    /// <summary>
    /// Name, Color and Type are required members of the target, so this initializer has to keep
    /// assigning them or the expression no longer compiles; the grid mapper below repeats the same
    /// field list.
    /// </summary>
    protected override Expression<Func<ThresholdDescriptor, ThresholdDescriptorViewModel>> MapExpression =>
      entity => new ThresholdDescriptorViewModel
      {
        Id = entity.Id,
        Name = entity.Name,
        Color = entity.Color,
        Type = entity.Type,
        TolerantValue = entity.TolerantValue,
        Severity = entity.Severity,
        SystemDefined = entity.SystemDefined,
        SortOrder = entity.SortOrder
      };

    public ThresholdDescriptorViewMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }
  }

  public class ThresholdDescriptorGridMapper : MapperWithExtraFields<ThresholdDescriptor, ThresholdDescriptorGridModel>
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ThresholdDescriptor;

    protected override Expression<Func<ThresholdDescriptor, ThresholdDescriptorGridModel>> MapExpression =>
      entity => new ThresholdDescriptorGridModel
      {
        Id = entity.Id,
        Name = entity.Name,
        Color = entity.Color,
        Type = entity.Type,
        TolerantValue = entity.TolerantValue,
        Severity = entity.Severity,
        SystemDefined = entity.SystemDefined,
        SortOrder = entity.SortOrder
      };

    public ThresholdDescriptorGridMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }
  }

  public class ThresholdDescriptorBaseModel : IIdContainer, IModelWithId, IExtraFieldsModel
  {
    public long Id { get; set; }

    public required string Name { get; set; }

    public required string Color { get; set; }

    public required ThresholdType Type { get; set; }

    public bool TolerantValue { get; set; }

    public ThresholdSeverity Severity { get; set; }

    public int SortOrder { get; set; }

    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  public class ThresholdDescriptorViewModel : ThresholdDescriptorBaseModel
  {
    /// <summary>
    /// SystemDefined is declared on each derived model rather than on the base, so code typed
    /// against ThresholdDescriptorBaseModel cannot read it.
    /// </summary>
    public bool SystemDefined { get; set; }
  }

  public class ThresholdDescriptorGridModel : ThresholdDescriptorBaseModel
  {
    public bool SystemDefined { get; set; }
  }
