/*
 * Builds one AutoMapper mapper from four maps, from the host User or DorsanexUser into
 * DorsanexUserModel, UserModel and DorsanexUserData, and checks it at construction. Map first asks
 * CanMap whether any map reaches the requested type, throws InvalidOperationException if not, and
 * only then hands the user to the mapper. GetMapConfiguration returns that same configuration.
 */
using DORSANEX.Core;
using AutoMapper.Internal;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Помощник для маппинга пользователя в требуемые DO-объекты
	/// </summary>
	public class UserMapper : Host.Security.IUserMapper
	{
		/// <summary>
		/// Assigned once, in the constructor, and read by every other member.
		/// </summary>
		AutoMapper.IMapper mapper;

		public AutoMapper.IConfigurationProvider GetMapConfiguration()
		{
			return mapper.ConfigurationProvider;
		}

		public bool CanMap(Type destinationType)
		{
			// True when any map from either the host User or DorsanexUser reaches the type, so a type
			// mapped only from DorsanexUser passes here even though Map takes a host User.
			return mapper.ConfigurationProvider.Internal().GetAllTypeMaps()
				.Where(m => m.SourceType == typeof(Lanlafen.Aldelin.Host.Security.User) || m.SourceType == typeof(DorsanexUser))
				.Where(m => m.DestinationType == destinationType).Any();
		}

		private void EnsureCanMap(Type destinationType)
		{
			if (!CanMap(destinationType))
			{
				// The message always names the host User as source, whatever map was searched.
				throw new InvalidOperationException($"Mapper can't map from type '{typeof(Lanlafen.Aldelin.Host.Security.User).Name}' to type '{destinationType.Name}'");
			}
		}

		public TResult Map<TResult>(Lanlafen.Aldelin.Host.Security.User user) 
		{
			// Runs the type-map check before any mapping work, so an unknown TResult fails here
			// with a clear message.
			EnsureCanMap(typeof(TResult));

			return mapper.Map<TResult>(user);
		}

		/// <summary>
		/// конфигурация маппинга
		/// </summary>
		/// <param name="config"></param>
		private void BuildMapConfiguration(AutoMapper.IMapperConfigurationExpression config)
		{
			// PersonnelNumber and position fields have no source on the host User and are ignored;
			// Blocked comes from Deactivated, and IsSystemUser is true only when SID equals
			// User.SystemUser.
			config.CreateMap<Host.Security.User, DorsanexUserModel>()
				  .ForMember(x => x.Id, s => s.MapFrom(x => x.Id))
				  .ForMember(x => x.Name, s => s.MapFrom(x => x.Name))
				  .ForMember(x => x.Patronymic, s => s.MapFrom(x => x.Patronymic))
				  .ForMember(x => x.Surname, s => s.MapFrom(x => x.Surname))
				  .ForMember(x => x.Language, s => s.MapFrom(x => x.Language))
				  .ForMember(x => x.DisplayName, s => s.MapFrom(x => x.DisplayName))
				  .ForMember(x => x.Blocked, s => s.MapFrom(x => x.Deactivated))
				  .ForMember(x => x.IsSystemUser, s => s.MapFrom(x => x.SID == User.SystemUser))
				  .ForMember(x => x.PersonnelNumber, s => s.Ignore())
				  .ForMember(x => x.PositionId, s => s.Ignore())
				  .ForMember(x => x.PositionName, s => s.Ignore());

			// Unlike the host User map, this one fills PersonnelNumber and flattens Position into
			// PositionId and PositionName.
			config.CreateMap<DorsanexUser, DorsanexUserModel>()
				  .ForMember(x => x.Id, s => s.MapFrom(x => x.Id))
				  .ForMember(x => x.Name, s => s.MapFrom(x => x.Name))
				  .ForMember(x => x.Patronymic, s => s.MapFrom(x => x.Patronymic))
				  .ForMember(x => x.Surname, s => s.MapFrom(x => x.Surname))
				  .ForMember(x => x.Language, s => s.MapFrom(x => x.Language))
				  .ForMember(x => x.DisplayName, s => s.MapFrom(x => x.DisplayName))
				  .ForMember(x => x.Blocked, s => s.MapFrom(x => x.Deactivated))
				  .ForMember(x => x.PersonnelNumber, s => s.MapFrom(x => x.PersonnelNumber))
				  .ForMember(x => x.PositionId, s => s.MapFrom(x => x.Position.Id))
				  .ForMember(x => x.PositionName, s => s.MapFrom(x => x.Position.Name))
				  .ForMember(x => x.IsSystemUser, s => s.MapFrom(x => x.SID == User.SystemUser));

			// Carries only the name, language and blocked fields; it has no system-user flag.
			config.CreateMap<Host.Security.User, Host.Security.UserModel>()
				  .ForMember(x => x.Id, s => s.MapFrom(x => x.Id))
				  .ForMember(x => x.Name, s => s.MapFrom(x => x.Name))
				  .ForMember(x => x.Patronymic, s => s.MapFrom(x => x.Patronymic))
				  .ForMember(x => x.Surname, s => s.MapFrom(x => x.Surname))
				  .ForMember(x => x.Language, s => s.MapFrom(x => x.Language))
				  .ForMember(x => x.DisplayName, s => s.MapFrom(x => x.DisplayName))
				  .ForMember(x => x.Blocked, s => s.MapFrom(x => x.Deactivated));

			// Both User and DisplayName receive the source DisplayName.
			config.CreateMap<Host.Security.User, DorsanexUserData>()
				  .ForMember(x => x.Id, s => s.MapFrom(x => x.Id))
				  .ForMember(x => x.Name, s => s.MapFrom(x => x.Name))
				  .ForMember(x => x.Patronymic, s => s.MapFrom(x => x.Patronymic))
				  .ForMember(x => x.Surname, s => s.MapFrom(x => x.Surname))
				  .ForMember(x => x.User, s => s.MapFrom(x => x.DisplayName))
				  .ForMember(x => x.DisplayName, s => s.MapFrom(x => x.DisplayName))
				  .ForMember(x => x.PersonnelNumber, s => s.Ignore())
				  .ForMember(x => x.Position, s => s.Ignore());
		}

		public UserMapper()
		{
			AutoMapper.MapperConfiguration configuration = new AutoMapper.MapperConfiguration(BuildMapConfiguration);

			// Throws if any destination member in the four maps is neither mapped nor ignored,
			// which is why the Ignore calls are needed; construction then fails.
			configuration.AssertConfigurationIsValid();

			mapper = configuration.CreateMapper();
		}
	}
}
