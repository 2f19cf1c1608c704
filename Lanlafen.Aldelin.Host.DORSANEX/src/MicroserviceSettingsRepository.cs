/*
 * Keeps microservice settings in the database through the grid DTO repository base and adds side
 * effects to add, update and delete. Add registers an application login, Delete removes it, and
 * Update and Delete send change notifications. Add and Update queue the setting id in the shared
 * synchronization tasks, but only once the session's transaction commits. Reads fill in routes
 * from a separate read repository, matched by ParentSettingId. AddOrUpdate first tries to move an
 * existing service to a new port, then skips known services, and only adds a setting if neither
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <inheritdoc cref="IMicroserviceSettingsRepository"/>
	public class MicroserviceSettingsRepository : GridDtoRepository<MicroserviceSettings, MicroserviceSettingViewModel, MicroserviceSettingInputModel>, IMicroserviceSettingsRepository
	{
		#region Fields

		readonly INotificationService notificationService;
		readonly IApplicationLoginService applicationAuthenticationService;
		/// <summary>
		/// Shared with the service, which fills ForSyncByUri; this class fills ForSyncById.
		/// </summary>
		readonly DelayedMicroserviceSynchronizationTasks autoSyncTasks;
		readonly IReadRepository<MicroserviceRouteSettingViewModel> routesRepository;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MicroserviceSettingsRepository"/> class.
		/// </summary>
		/// <param name="notificationService">The notification service.</param>
		/// <param name="baseNotificationService">The notification service for view models.</param>
		/// <param name="applicationAuthenticationService">The application login service.</param>
		/// <param name="autoSyncTasks">The delayed synchronization tasks.</param>
		/// <param name="dbContext">The database context.</param>
		/// <param name="entityFactory">The entity factory.</param>
		/// <param name="entityMapper">The entity mapper.</param>
		/// <param name="routesRepository">The routes repository.</param>
		public MicroserviceSettingsRepository(
			INotificationService notificationService,
			INotificationService<MicroserviceSettingViewModel> baseNotificationService,
			IApplicationLoginService applicationAuthenticationService,
			DelayedMicroserviceSynchronizationTasks autoSyncTasks,
			IDatabaseContext dbContext,
			IEntityFactory<MicroserviceSettings, MicroserviceSettingInputModel> entityFactory,
			IMapperBase<MicroserviceSettings, MicroserviceSettingViewModel> entityMapper,
			IReadRepository<MicroserviceRouteSettingViewModel> routesRepository)
			: base(dbContext, entityFactory, entityMapper, baseNotificationService)
		{
			this.notificationService = notificationService;
			this.applicationAuthenticationService = applicationAuthenticationService;
			this.autoSyncTasks = autoSyncTasks;
			this.routesRepository = routesRepository;
		}

		#endregion

		#region Methods

		#region Public

		/// <inheritdoc />
		public override MicroserviceSettingViewModel Get(long id)
		{
			var mapped = this.entityMapper.Map(this.dbContext.Session.Query.Single<MicroserviceSettings>(id));
			// Routes are not mapped from the entity. They come from the routes repository, keeping
			// those whose ParentSettingId equals id.
			mapped.Routes = this.routesRepository.Get().Where(x => x.ParentSettingId == id).ToList();
			return mapped;
		}

		/// <inheritdoc />
		public MicroserviceSettingBaseViewModel GetByName(string name)
		{
			// Both sides are lowered, so the match ignores case. A null name stays null.
			name = name?.ToLowerInvariant();
			return this.entityMapper.Map(this.dbContext.Session.Query.All<MicroserviceSettings>().FirstOrDefault(x => x.Name.ToLower() == name));
		}

		/// <inheritdoc />
		public IReadOnlyCollection<MicroserviceRouteSettingViewModel> GetRoutes(long id) => this.routesRepository.Get().Where(x => x.ParentSettingId == id).ToList();

		/// <inheritdoc />
		public override MicroserviceSettingViewModel Add(MicroserviceSettingInputModel dto)
		{
			// The returned view model carries the new Id, which the login and the sync queue below
			// use.
			var newEntity = base.Add(dto);
			this.applicationAuthenticationService.AddApplicationLogin(newEntity.AsApplicationDescriptor());
			// The lambda runs from the TransactionCommitted handler, so the id is queued only
			// after a commit.
			ExecuteAfterTransactionCommitted((_, _) => this.autoSyncTasks.ForSyncById.TryAdd(newEntity.Id, true));
			return newEntity;
		}

		/// <inheritdoc />
		public override MicroserviceSettingViewModel Update(MicroserviceSettingInputModel dto)
		{
			// The entity is loaded before the factory update, so the notification carries the
			// updated Name and Guid.
			var entity = this.dbContext.Session.Query.Single<MicroserviceSettings>(dto.Id);
			ExecuteAfterTransactionCommitted((_, _) => this.autoSyncTasks.ForSyncById.TryAdd(dto.Id, true));
			this.entityFactory.Update(entity, dto);
			this.notificationService.Notify(new MicroserviceSettingsChanged(entity.Name, entity.Guid, MicroserviceSettingsChangeType.Updated));
			// Reloads through Get so the result includes the current routes.
			return Get(dto.Id);
		}

		/// <inheritdoc />
		public void AddOrUpdate(MicroserviceSettingInternalInputModel model)
		{
			// Order matters: AlreadyExists also matches by name, so checking it first would skip a
			// known service whose port changed. Example: "orders" on host h with port 5000, model
			// "orders" on h with port 5001, so the port is updated to 5001.
			if (TryUpdateIfExistsWithDifferentPort(model))
				return;
			if (AlreadyExists(model))
				return;
			Add(new MicroserviceSettingInputModel {Id = 0, Host = model.Host, Port = model.Port, Scheme = model.Scheme});
		}

		/// <inheritdoc />
		public override void Delete(long key)
		{
			// Read before deletion so Name and Guid are still available for the notification.
			var setting = Get(key);
			base.Delete(key);
			this.applicationAuthenticationService.DeleteLoginForApplication(key);
			this.notificationService.Notify(new MicroserviceSettingsChanged(setting.Name, setting.Guid, MicroserviceSettingsChangeType.Deleted));
		}

		#endregion

		#region Private

		void ExecuteAfterTransactionCommitted(Action<object, TransactionEventArgs> action)
		{
			// Each call attaches one handler, which removes itself in finally after the next
			// commit, even if the action throws. The removal matches because delegates made from
			// the same local function and target compare equal.
			this.dbContext.Session.Events.TransactionCommitted += Handler;
			return;

			void Handler(object sender, TransactionEventArgs args)
			{
				try
				{
					action(sender, args);
				}
				finally
				{
					this.dbContext.Session.Events.TransactionCommitted -= Handler;
				}
			}
		}

		bool TryUpdateIfExistsWithDifferentPort(MicroserviceSettingInternalInputModel dto)
		{
			var name = dto.Name?.ToLower();
			// Id, Host and Scheme come from the stored row, and Port from the incoming model, so
			// Update changes only the port.
			Expression<Func<MicroserviceSettings, MicroserviceSettingInputModel>> converter = x => new MicroserviceSettingInputModel
			{
				Id = x.Id,
				Host = x.Host,
				Port = dto.Port,
				Scheme = x.Scheme,
			};
			var model = this.dbContext.Session.Query.All<MicroserviceSettings>()
				.Where(x => x.Name.ToLower() == name)
				.Where(x => x.Host == dto.Host && x.Port != dto.Port)
				.OrderBy(x => x.Id)
				.Select(converter)
				.FirstOrDefault();
			if (model is null)
				return false;
			Update(model);
			return true;
		}

		/// <summary>
		/// All settings are loaded into memory first. A match is equal host, port and scheme, or an
		/// exactly equal name (case-sensitive, unlike the lookups above).
		/// </summary>
		bool AlreadyExists(MicroserviceSettingInternalInputModel dto) =>
			Get()
				.ToArray()
				.Where(x => (x.Host == dto.Host && x.Port == dto.Port && x.Scheme == dto.Scheme) || x.Name == dto.Name)
				.Any();
		#endregion

		#endregion
	}
}
