using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Repository;
namespace Lanlafen.Aldelin.Host.DORSANEX {
	/// <summary>
	/// Provides business logic for creating, approving, and removing approval requests in the host layer.
	/// </summary>
	public class ApprovalService {
		/// <summary>
		/// Gets the SID of the approver for the specified operator credentials, if an approval exists.
		/// </summary>
		/// <param name="credentials">Operator credentials that may reference an approval.</param>
		/// <param name="currentUserSid">Current user's SID (used for permission checks).</param>
		/// <param name="timestamp">Current timestamp.</param>
		/// <param name="removeRequest">Whether to remove the approval request after retrieval.</param>
		/// <returns>Approver SID, or <see langword="null"/> if no approved request is found.</returns>
		public string GetApproverSID(OperatorLoginModel credentials, string currentUserSid, System.DateTimeOffset timestamp, bool removeRequest = true)
		{
			// An approval ID takes precedence. If the request exists and is approved, its
			// ApprovedByUserSid is returned and the credentials are not checked.
			if (credentials.ApprovalId.HasValue) {
				if (TryGet(credentials.ApprovalId.Value, out var request) && request.ApprovedByUserSid != null) {
					if (removeRequest) {
						// The request is deleted before its SID is returned. RemoveRequest throws
						// unless currentUserSid is the requester or a foreman of the request's
						// work center.
						RemoveRequest(request.Id, currentUserSid, timestamp);
					}
					return request.ApprovedByUserSid;
				}
			}
			// Fallback when there is no approval ID, or the request no longer exists or is still pending.
			if (!credentials.IsEmpty()) {
				return securityService.GetAuthorizedUserSID(credentials, true);
			}
			return null;
		}

		/// <summary>
		/// Tries to get approval request by ID.
		/// </summary>
		/// <param name="id">Request ID.</param>
		/// <param name="result">Requested request.</param>
		/// <returns><see langword="true"/> if request was found; otherwise, <see langword="false"/>.</returns>
		public bool TryGet(long id, out ApprovalRequest result)
		{
			result = approvalRepository.GetOrDefault(id);
			return result!= null;
		}

		/// <summary>
		/// Gets count of pending job requests approvals, that current user can approve
		/// </summary>
		/// <param name="foremanUserSid">SID of current foreman-user</param>
		/// <param name="workCenterId">The work center filter.</param>
		/// <returns>Count of pending requests for this foreman</returns>
		public int GetPendingCountForForeman(string foremanUserSid, long? workCenterId, System.DateTimeOffset timestamp)
		{
			// Work centers where the user is currently a foreman, as of the given timestamp.
			var foremanWorkCenterIds = workCenterStaffGuard.GetAccessibleWorkCenterIds(foremanUserSid, EquipmentStaffRole.Foreman, timestamp, true).ToHashSet();
			// A work center filter only narrows the foreman's own centers. A center outside them
			// yields an empty set, so the count is 0 rather than an error.
			if (workCenterId.HasValue) {
				if (foremanWorkCenterIds.Contains(workCenterId.Value)) {
					foremanWorkCenterIds = new(new[] { workCenterId.Value });
				}
				else {
					foremanWorkCenterIds = [];
				}
			}
			// Only pending requests (no approver yet) are counted.
			return approvalRepository.Get().Where(x => x.ApprovedByUserSid == null).Count(x => foremanWorkCenterIds.Contains(x.WorkCenterId));
		}

		/// <summary>
		/// Gets pending job requests approvals, that current user can approve
		/// </summary>
		/// <param name="foremanUserSid">SID of current foreman-user</param>
		/// <returns>Pending requests for this foreman, with the names of requester, job and work center</returns>
		public ApprovalRequestModel[] GetPendingForForeman(string foremanUserSid, System.DateTimeOffset timestamp)
		{
			var foremanWorkCenterIds = workCenterStaffGuard.GetAccessibleWorkCenterIds(foremanUserSid, EquipmentStaffRole.Foreman, timestamp, true).ToHashSet();
			return approvalRepository.Get().Where(x => x.ApprovedByUserSid == null).Where(x => foremanWorkCenterIds.Contains(x.WorkCenterId))
				.Select(x => {
					var job = jobRepository.Get(x.JobId);
					return new ApprovalRequestModel {
						Id = x.Id,
						RequestedByUserSid = x.RequestedByUserSid,
						RequestedByUserName = userStore.GetUserInfoBySid(x.RequestedByUserSid, true).DisplayName,
						ApprovedByUserSid = x.ApprovedByUserSid,
						Timestamp = x.Timestamp,
						JobId = x.JobId,
						JobName = job.Name,
						EquipmentId = x.WorkCenterId,
						EquipmentName = job.Equipment?.Name,
						Action = x.Action,
						Data = x.Data
					};
				})
				.ToArray();
		}

		/// <summary>
		/// Creates approval request in the repository.
		/// </summary>
		/// <param name="action">Approval action be applied.</param>
		/// <param name="jobId">ID of job on issue.</param>
		/// <param name="data">The optional action payload that will be serialized as JSON string.</param>
		/// <param name="timestamp">Current timestamp.</param>
		public ApprovalRequest CreateRequest(string userSid, ApprovalAction action, long jobId, object data, System.DateTimeOffset timestamp)
		{
			// Deduplication: a pending request from the same user, for the same action and job, is
			// returned as is. No new row is added and no notification is sent.
			var existing = approvalRepository.Get().Where(x => x.Action==action).Where(x => x.RequestedByUserSid == userSid).Where(x => x.ApprovedByUserSid == null).Where(x => x.JobId==jobId).FirstOrDefault();
			if (existing!=null) return existing;
			// The job must have equipment assigned. That equipment's Id becomes the request's work
			// center, which later decides who may approve or remove it.
			var workCenterId = jobRepository.Get(jobId).Equipment?.Id ?? throw new Lanlafen.Aldelin.Host.Base.InvalidOperationBusinessException($"Can not create approval request for job {jobId}, job is not assigned to work center.");
			
			var entity = new ApprovalRequest {
				RequestedByUserSid = userSid,
				Action = action,
				JobId = jobId,
				WorkCenterId = workCenterId,
				Data = data,
				Timestamp = timestamp
			};
			// Notification uses the instance returned by Add, not the one built above.
			entity = approvalRepository.Add(entity);
			approvalNotificationService.NotifyCreated(entity);
			return entity;
		}

		/// <summary>
		/// Sets approval by some foreman (for existing request).
		/// </summary>
		/// <param name="requestId">ID of action request.</param>
		/// <param name="userSid">Current user's SID</param>
		/// <param name="timestamp">Current timestamp.</param>
		public void ApproveRequest(long requestId, string userSid, System.DateTimeOffset timestamp)
		{
			var requested = approvalRepository.GetOrDefault(requestId);
			// An unknown request ID is ignored silently, not reported.
			if (requested == null) {
				return;
			}
			// Permission is checked before the approved state, so a non-foreman gets the access
			// error even for an already approved request.
			workCenterStaffGuard.EnsureHasRoleForWorkCenter(userSid, requested.WorkCenterId, EquipmentStaffRole.Foreman, timestamp, true);

			if (requested.ApprovedByUserSid != null) {
				throw new Lanlafen.Aldelin.Host.Base.InvalidOperationBusinessException($"Request {requestId} is already approved.");
			}
			requested.ApprovedByUserSid = userSid;
			approvalRepository.Update(requested);
			approvalNotificationService.NotifyApproved(requested);
		}

		/// <summary>
		/// Checks whether the specified user can approve a request.
		/// </summary>
		/// <param name="userSid">User SID.</param>
		/// <param name="requestId">Approval request ID.</param>
		/// <param name="timestamp">Current timestamp.</param>
		/// <returns><see langword="true"/> if the user is a foreman for the request work center; otherwise, <see langword="false"/>.</returns>
		public bool CanApprove(string userSid, long requestId, System.DateTimeOffset timestamp)
		{
			var requested = approvalRepository.GetOrDefault(requestId);
			if (requested == null) {
				return false;
			}
			// Any exception from the guard, of whatever kind, is taken as "cannot approve".
			try {
				workCenterStaffGuard.EnsureHasRoleForWorkCenter(userSid, requested.WorkCenterId, EquipmentStaffRole.Foreman, timestamp, true);
				return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Removes approval request from the repository.
		/// </summary>
		/// <param name="requestId">ID of action request.</param>
		/// <param name="userSid">The SID of the user executing the operation.</param>
		public void RemoveRequest(long requestId, string userSid, System.DateTimeOffset timestamp)
		{
			var requested = approvalRepository.GetOrDefault(requestId);
			// Removing an unknown ID is a no-op, so repeated removal does not throw.
			if (requested == null) {
				return;
			}
			// even if the request is not approved by a foreman, the request initiator can also remove the request
			if (requested.RequestedByUserSid != userSid) {
				workCenterStaffGuard.EnsureHasRoleForWorkCenter(userSid, requested.WorkCenterId, EquipmentStaffRole.Foreman, timestamp, true);
			}
			// The row is deleted before clients are notified, so a notified client never sees it
			// still present.
			approvalRepository.Delete(requestId);
			approvalNotificationService.NotifyRemoved(requested);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ApprovalService"/> class.
		/// </summary>
		/// <param name="approvalNotificationService">Service that notifies clients about approval request changes.</param>
		/// <param name="userStore">Store with all users login info</param>
		/// <param name="approvalRepository">Repository for approval requests.</param>
		/// <param name="jobRepository">Repository for jobs.</param>
		/// <param name="workCenterStaffGuard">Guard for checking staff access by work center.</param>
		/// <param name="securityService">Service for checking input operator's PIN code</param>
		public ApprovalService(
			ApprovalNotificationService approvalNotificationService,
			IUserStore userStore,
			ApprovalRepository approvalRepository,
			IRepository<Job> jobRepository,
			IWorkCenterStaffGuard workCenterStaffGuard,
			ISecurityService securityService)
		{
			this.approvalNotificationService = approvalNotificationService;
			this.userStore=userStore;
			this.approvalRepository = approvalRepository;
			this.jobRepository = jobRepository;
			this.workCenterStaffGuard = workCenterStaffGuard;
			this.securityService = securityService;
		}

		private readonly ApprovalNotificationService approvalNotificationService;
		private readonly IUserStore userStore;
		private readonly ApprovalRepository approvalRepository;
		private readonly IRepository<Job> jobRepository;
		private readonly IWorkCenterStaffGuard workCenterStaffGuard;
		private readonly ISecurityService securityService;
	}
}
