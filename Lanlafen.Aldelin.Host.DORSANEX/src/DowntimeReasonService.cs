/*
 * Manages downtime reasons: it reads the reason reference book, filters and orders the reasons
 * that may be chosen, and creates, changes, closes and removes downtime reason records. Each
 * create, change, close and remove builds a DowntimeReasonModel and passes it to the notifier. The
 * static state list and its expression predicates decide which machine states count as downtime in
 * queries. A separate per-work-center list, built from the autoclassification settings, decides
 * which states are classified. Before a reason is attached, AssertReasonIsValid checks it, so an
 * important reason needs an operator comment.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using DORSANEX.Core.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonService : IDowntimeReasonService
	{
		/// <summary>
		/// The shared set of downtime states. It is used by the two query predicates,
		/// IsDowntimeState and GetStatesWithDowntime.
		/// </summary>
		private static readonly MachineStateType[] PossibleDowntimeStates = {
			MachineStateType.SwitchedOn,
			MachineStateType.Undefined,
			MachineStateType.EmergencyStop,
			MachineStateType.Adjustment
		};
		
		private readonly DorsanexSettings dorsanexSettings;
		private readonly IDowntimeAutoclassificationSettingsService autoclassificationDowntimeSettingsService;
		private readonly IAvailableReasonService availableReasonService;
		private readonly IUserStore userStore;
		private readonly ICurrentUserProvider userProvider;
		private readonly ReferenceBookReasonsOfDowntimeDataMapper referenceBookReasonsOfDowntimeDataMapper;
		private readonly DowntimeReasonNotifier notifier;

		/// <summary>
		/// Kept as expressions so they can be composed into ORM queries. The reason predicate
		/// reaches the state type through DowntimeInfo.Record.
		/// </summary>
		public static Expression<Func<DowntimeReason, bool>> IsReasonInDowntimeStatePredicate = dr => PossibleDowntimeStates.Contains(dr.DowntimeInfo.Record.Type);
		public static Expression<Func<EquipmentStateRecord, bool>> IsRecordInDowntimeStatePredicate = record => PossibleDowntimeStates.Contains(record.Type);

		public DowntimeReasonService(DorsanexSettings dorsanexSettings,
			IDowntimeAutoclassificationSettingsService autoclassificationDowntimeSettingsService,
			IAvailableReasonService availableReasonService,
			IUserStore userStore,
			ICurrentUserProvider userProvider,
			ReferenceBookReasonsOfDowntimeDataMapper referenceBookReasonsOfDowntimeDataMapper,
			DowntimeReasonNotifier notifier)
		{
			this.dorsanexSettings = dorsanexSettings;
			this.autoclassificationDowntimeSettingsService = autoclassificationDowntimeSettingsService;
			this.availableReasonService = availableReasonService;
			this.userStore = userStore;
			this.userProvider = userProvider;
			this.referenceBookReasonsOfDowntimeDataMapper = referenceBookReasonsOfDowntimeDataMapper;
			this.notifier = notifier;
		}

		/// <summary>
		/// Returns true only when ignoring short downtime is enabled, the threshold is positive,
		/// the model is present, its state is classified for the work center, and its length fits
		/// the threshold.
		/// </summary>
		public bool IsShortDowntime(long workCenterId, IStateRecordModel model, bool ignoreShortDowntime, TimeSpan shortDowntimeDuration)
		{
			if (!ignoreShortDowntime || shortDowntimeDuration <= TimeSpan.Zero || model == null)
				return false;
			
			var classifiedDowntimes = GetDowntimeClassifiedStates(workCenterId);
			if (!classifiedDowntimes.Contains(model.Type))
				return false;
			
			// An open record is measured up to now. For example, start 10:00, no end, now 10:04
			// and a 5-minute threshold gives 4 minutes, so the result is true.
			var endDate = model.EndDate ?? DateTimeOffset.Now;
			return endDate - model.StartDate <= shortDowntimeDuration;
		}

		public IQueryable<ReferenceBookReasonsOfDowntimeData> Get()
		{
			return referenceBookReasonsOfDowntimeDataMapper.MapQuery(Query.All<ReferenceBookReasonsOfDowntime>());
		}

		public ReferenceBookReasonsOfDowntimeData Get(long id)
		{
			// A missing id throws instead of returning null.
			var result = Query.All<ReferenceBookReasonsOfDowntime>().FirstOrDefault(r => r.Id == id);
			if (result is null)
				throw new DowntimeReasonNotFoundException();
			
			return referenceBookReasonsOfDowntimeDataMapper.Map(result);
		}
		
		public List<ReferenceBookReasonsOfDowntimeData> GetAllowedDowntimeReasons(IReadOnlyCollection<long> equipmentIds, bool considerAnalyticsFlag = false, bool considerOperatorFlag = false,
			bool defaultReasonIsFirst = false)
		{
			var result = GetAllowedDowntimeReasons(considerAnalyticsFlag, considerOperatorFlag, defaultReasonIsFirst);
			// With filtration switched off, the equipment list is ignored and the full ordered
			// list comes back.
			if (!dorsanexSettings.DowntimeReasonFiltration.Value)
				return result;

			// With filtration on, no equipment means no reason is allowed.
			if (equipmentIds is null || equipmentIds.Count == 0)
				return new List<ReferenceBookReasonsOfDowntimeData>();
			
			// Null marks that no equipment has been processed yet, so the first set is taken as it
			// is. Later sets are intersected: A {1,2,3} and B {2,3,4} leave {2,3}.
			HashSet<long> allowedReasonIds = null;
			foreach (var equipmentId in equipmentIds.Distinct())
			{
				var equipment = Query.Single<Equipment>(equipmentId);
				var reasons = availableReasonService.GetAvailableReasons(equipment, AvailableReasonType.DowntimeReason, out _);
				var reasonIds = reasons.Select(c => c.Id).ToHashSet();

				if (allowedReasonIds is null)
				{
					allowedReasonIds = reasonIds;
				}
				else
				{
					allowedReasonIds.IntersectWith(reasonIds);
					// An empty intersection cannot grow again, so the remaining equipment is
					// skipped.
					if (allowedReasonIds.Count == 0)
						break;
				}
			}

			if (allowedReasonIds is null || allowedReasonIds.Count == 0)
				return new List<ReferenceBookReasonsOfDowntimeData>();
			
			// Filters the already ordered list, so the sort order from the other overload is kept.
			return result.Where(c => allowedReasonIds.Contains(c.Id)).ToList();
		}
		
		[Obsolete("Необходимо использовать перегрузку метода с equipmentId, для поддержки фильтрации причин простоя по структуре предприятия")]
		public List<ReferenceBookReasonsOfDowntimeData> GetAllowedDowntimeReasons(bool considerAnalyticsFlag = false, bool considerOperatorFlag = false,
			bool defaultReasonIsFirst = false)
		{
      // The analytics and operator flags combine as AND when both are requested.
      var potentialReasons = Query.All<ReferenceBookReasonsOfDowntime>();
			if (considerAnalyticsFlag)
				potentialReasons = potentialReasons.Where(c => c.AllowSetInAnalytics);
			
			if (considerOperatorFlag)
				potentialReasons = potentialReasons.Where(c => c.AllowSetInOperator);

			IOrderedQueryable<ReferenceBookReasonsOfDowntime> orderedReasons;
			if (defaultReasonIsFirst)
			{
				// The sort key puts the Default system reason at 0 and every other reason at 1,
				// then orders by SortOrder within each group.
				orderedReasons = potentialReasons
					.OrderBy(r => (SystemDefinedReasonOfDowntime?)r.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default ? 0 : 1)
					.ThenBy(r => r.SortOrder);
			}
			else
			{
				orderedReasons = potentialReasons.OrderBy(r => r.SortOrder);
			}

			var result = referenceBookReasonsOfDowntimeDataMapper.MapQuery(orderedReasons).ToList();
			return result;
		}

		public DowntimeReasonModel Create(DowntimeInfo downtimeInfo, ReferenceBookReasonsOfDowntime reason,
			DateTimeOffset startDate, DateTimeOffset? endDate, string operatorComment = null, string userSid = null)
		{
			// Validation runs before the user lookup and entity construction, so an invalid reason
			// creates nothing.
			AssertReasonIsValid(reason, operatorComment);

			// Without an explicit SID, the current user is recorded.
			var user = userStore.GetUserBySid<User>(userSid ?? userProvider.GetCurrentUserSid(), false);
			var downtimeReason = new DowntimeReason(downtimeInfo, startDate, endDate, reason, user)
				{OperatorComment = operatorComment};
			
			var result = new DowntimeReasonModel(downtimeReason);
			notifier.NotifyReasonCreated(result);

			return result;
		}

		public void SetDowntimeReason(long downtimeReasonId, long referenceBookReasonOfDowntimeId, string operatorComment)
		{
			var downtimeReason = Query.Single<DowntimeReason>(downtimeReasonId);
			var reason = Query.Single<ReferenceBookReasonsOfDowntime>(referenceBookReasonOfDowntimeId);
			
			// Validates against the new comment when given, otherwise the stored one. An important
			// reason therefore passes if a comment was already saved.
			AssertReasonIsValid(reason, operatorComment ?? downtimeReason.OperatorComment);
			// A null comment keeps the stored comment.
			if (operatorComment != null)
				downtimeReason.OperatorComment = operatorComment;

			// Status and user change only when the reason itself changes. A comment-only edit
			// keeps them, but a change notification is still sent.
			if (downtimeReason.Reason != reason)
			{
				downtimeReason.Reason = reason;
				// The Default reason keeps the downtime Active; any other reason marks it
				// Finished.
				downtimeReason.Status = reason.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default
					? DowntimeStatus.Active
					: DowntimeStatus.Finished;
				downtimeReason.User = userStore.GetUserBySid<User>(userProvider.GetCurrentUserSid(), false);
			}

			var result = new DowntimeReasonModel(downtimeReason);
			notifier.NotifyReasonChanged(result);
		}
		
		public void Remove(DowntimeReason downtimeReason)
		{
            // The model is captured before Remove, so the notification carries the reason's state
            // as it was before removal.
            var rm = new DowntimeReasonModel(downtimeReason);
			downtimeReason.Remove();
			notifier.NotifyReasonRemoved(rm);
		}

		public void Close(DowntimeReason downtimeReason, DateTimeOffset closeDate)
		{
			// Only the end date is set; status and reason are left unchanged.
			downtimeReason.EndDate = closeDate;

			var model = new DowntimeReasonModel(downtimeReason);
			notifier.NotifyReasonChanged(model);
		}

		public void Remove(IEnumerable<DowntimeReason> downtimeReasons)
		{
			// Each item goes through the single-item Remove, so one removal notification is sent
			// per reason.
			foreach (var row in downtimeReasons)
			{
				Remove(row);
			}
		}
		
		/// <summary>
		/// SwitchedOn (not productive) and StopingDevice are always classified. Adjustment, EmergencyStop and
		/// Undefined are added only when the work center's settings enable them. This set differs
		/// from PossibleDowntimeStates, which includes no StopingDevice and always includes the
		/// optional states.
		/// </summary>
		public MachineStateType[] GetDowntimeClassifiedStates(long workCenterId)
		{   
			var downtimeClassifiedState = autoclassificationDowntimeSettingsService.Get(workCenterId);

			var classifiedStates = new List<MachineStateType> {MachineStateType.SwitchedOn, MachineStateType.StopingDevice};
			if (downtimeClassifiedState.UseDowntimeClassificationForAdjustment)
				classifiedStates.Add(MachineStateType.Adjustment);

			if (downtimeClassifiedState.UseDowntimeClassificationForEmergencyStop)
				classifiedStates.Add(MachineStateType.EmergencyStop);

			if (downtimeClassifiedState.UseDowntimeClassificationForUndefined)
				classifiedStates.Add(MachineStateType.Undefined);

			return classifiedStates.ToArray();
		}

		public static MachineStateType[] GetStatesWithDowntime()
		{
			// Returns a copy so callers cannot alter the shared static array.
			return (MachineStateType[])PossibleDowntimeStates.Clone();
		}

		public static bool IsDowntimeState(MachineStateType machineStateType)
		{
			return PossibleDowntimeStates.Contains(machineStateType);
		}

		public static ReferenceBookReasonsOfDowntime GetSystemDefinedReason(SystemDefinedReasonOfDowntime definedReason = SystemDefinedReasonOfDowntime.Default)
		{
			// Throws instead of returning null, so callers always get a reason.
			return Query.All<ReferenceBookReasonsOfDowntime>().FirstOrDefault(downtimeReason => downtimeReason.SystemDefinedReasonOfDowntime == definedReason)
				?? throw new InvalidOperationException($"{definedReason} downtime reason not found.");
		}

		public Dictionary<long, string> GetAllReasonNames()
		{
			// Loads every reference-book reason and keys its name by Id.
			return Query.All<ReferenceBookReasonsOfDowntime>().ToDictionary(c => c.Id, c => c.Name);
		}

		#region private
		
		/// <summary>
		/// Null reasons are rejected. Important reasons also need a non-empty operator comment.
		/// </summary>
		private void AssertReasonIsValid(ReferenceBookReasonsOfDowntime reason, string operatorComment)
		{
			if (reason is null)
				throw new ArgumentNullException("Reason");

			if (reason.IsImportant && string.IsNullOrEmpty(operatorComment))
				throw new ArgumentNullException("OperatorComment");
		}

		#endregion
	}
}
