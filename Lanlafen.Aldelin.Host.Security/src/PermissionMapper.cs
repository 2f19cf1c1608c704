/*
 * Wraps an AutoMapper mapper that converts permission entities into their models. The constructor
 * builds and validates the map configuration once, and Map refuses any pair of static types
 * without an exactly registered map before delegating to AutoMapper. Each permission subtype
 * inherits Id and Name from the base map and sets its own TextValue and PermissionType.
 */
using AutoMapper;
using AutoMapper.Internal;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <inheritdoc />
  /// <seealso cref="AutoMapper.IMapper" />
  public class PermissionMapper : IPermissionMapper
  {
    private IMapper mapper;
    private readonly ILocalizationService<LocalizationResources> localizer;

    /// <inheritdoc />
    public bool CanMap(Type sourceType, Type destinationType)
    {
      // Only exact types count: Map<LogicalPermission, PermissionModel> fails, because the
      // registered maps are PermissionBase to PermissionModel and LogicalPermission to
      // LogicalPermissionModel.
      var types = mapper.ConfigurationProvider.Internal().GetAllTypeMaps();

      return types
        .Where(m => m.SourceType == sourceType)
        .Where(m => m.DestinationType == destinationType)
        .Any();
    }

    public IConfigurationProvider GetMapConfiguration()
    {
      return mapper.ConfigurationProvider;
    }

    /// <inheritdoc />
    public TResult Map<T, TResult>(T component)
    {
      EnsureCanMap(typeof(T), typeof(TResult));

      return mapper.Map<TResult>(component);
    }

    private void EnsureCanMap(Type sourceType, Type destinationType)
    {
      if (!CanMap(sourceType, destinationType))
      {
        throw new InvalidOperationException($"Mapper can't map from type '{sourceType.Name}' to type '{destinationType.Name}'");
      }
    }

    /// <summary>
    /// A secret value never reaches the text: a secret with a non-blank value becomes the
    /// "passwordInParentheses" translation, a blank one becomes "emptyInParentheses", and only
    /// non-secret values are returned as they are.
    /// </summary>
    private string GetPasswordTextValue(TextPermission permission)
    {
      if (!permission.IsSecret)
      {
        return permission.Value;
      }

      if (!String.IsNullOrWhiteSpace(permission.Value))
      {
        return localizer.Translate("passwordInParentheses");
      }

      return localizer.Translate("emptyInParentheses");
    }

    private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
      cfg.CreateMap<PermissionBase, PermissionModel>()
        .ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
        .ForMember(x => x.Name, p => p.MapFrom(x => x.Name))
        .ForMember(x => x.ValidationRule, p => p.MapFrom(x => ""))
        .ForMember(x => x.TextValue, p => p.Ignore())
        .ForMember(x => x.PermissionType, p => p.Ignore());

      cfg.CreateMap<LogicalPermission, LogicalPermissionModel>()
        .IncludeBase<PermissionBase, PermissionModel>()
        .ForMember(x => x.TextValue, p => p.MapFrom(x => x.Value.ToString()))
        .ForMember(x => x.PermissionType, p => p.MapFrom(x => PermissionType.Bool));

      cfg.CreateMap<NumericPermission, NumericPermissionModel>()
        .IncludeBase<PermissionBase, PermissionModel>()
        .ForMember(x => x.TextValue, p => p.MapFrom(x => x.Value.ToString()))
        .ForMember(x => x.PermissionType, p => p.MapFrom(x => PermissionType.Number));

      cfg.CreateMap<SubjectPermission, SubjectPermissionModel>()
        .IncludeBase<PermissionBase, PermissionModel>()
        .ForMember(x => x.TextValue, p => p.MapFrom(x => string.Join(", ", x.Subjects.AsEnumerable().Select(s => s.DisplayName).OrderBy(s => s))))
        .ForMember(x => x.PermissionType, p => p.MapFrom(x => PermissionType.Subject));

      cfg.CreateMap<TextPermission, TextPermissionModel>()
        .IncludeBase<PermissionBase, PermissionModel>()
        .ForMember(x => x.Value, p => p.MapFrom(x => x.IsSecret ? "" : x.Value.ToString()))
        .ForMember(x => x.TextValue, p => p.MapFrom(x => GetPasswordTextValue(x)))
        .ForMember(x => x.IsSecret, p => p.MapFrom(x => x.IsSecret))
        .ForMember(x => x.PermissionType, p => p.MapFrom(x => PermissionType.Text));

      cfg.CreateMap<EnumPermission, EnumPermissionModel>()
        .IncludeBase<PermissionBase, PermissionModel>()
        .ForMember(x => x.Value, p => p.MapFrom(x => x.Value.ToString()))
        .ForMember(x => x.TextValue, p => p.MapFrom(x => x.Value.ToString()))
        .ForMember(x => x.EnumTypeName, p => p.MapFrom(x => x.EnumTypeName))
        .ForMember(x => x.PermissionType, p => p.MapFrom(x => PermissionType.Enum));

      cfg.CreateMap<PermissionBase, PermissionThinModel>()
        .ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
        .ForMember(x => x.PID, p => p.MapFrom(x => x.PID));
    }

    public PermissionMapper(ILocalizationService<LocalizationResources> localizer)
    {
      var config = new MapperConfiguration(BuildMapConfiguration);
      // Throws here if any destination member is neither mapped nor ignored, so a new model
      // property must be configured in BuildMapConfiguration.
      config.AssertConfigurationIsValid();
      mapper = config.CreateMapper();
      // The localizer is assigned after the mapper is built, which works because
      // GetPasswordTextValue runs only during later Map calls.
      this.localizer = localizer;
    }
  }
}
