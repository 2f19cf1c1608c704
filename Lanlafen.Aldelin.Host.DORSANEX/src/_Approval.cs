/*
 * Holds approval requests in memory and announces changes to them. ApprovalRepository keeps the
 * requests in a dictionary keyed by id behind a single lock and assigns ids itself on Add.
 * ApprovalNotificationService wraps a request in an ApprovalRequestAction of type Created,
 * Approved or Removed and pushes it to subscribers of its Observable. The repository and the
 * notifier do not call each other, so whoever changes a request must also raise the matching
 * notification. ApprovalRequestModel repeats the request's fields, adds user, job and equipment
 * names, and names the work center EquipmentId.
 */
using System.Reactive.Subjects;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ApprovalNotificationService
    {
        /// <summary>
        /// A Subject pushes each action synchronously to the observers subscribed at that moment;
        /// observers subscribing later do not receive earlier actions.
        /// </summary>
        private readonly Subject<ApprovalRequestAction> subject = new Subject<ApprovalRequestAction>();

        public IObservable<ApprovalRequestAction> Observable => subject;

        public void NotifyCreated(ApprovalRequest approvalRequest)
        {
            subject.OnNext(new ApprovalRequestAction
            {
                Action = ApprovalRequestAction.ActionType.Created,
                Request = approvalRequest
            });
        }

        public void NotifyApproved(ApprovalRequest approvalRequest)
        {
            subject.OnNext(new ApprovalRequestAction
            {
                Action = ApprovalRequestAction.ActionType.Approved,
                Request = approvalRequest
            });
        }

        public void NotifyRemoved(ApprovalRequest approvalRequest)
        {
            subject.OnNext(new ApprovalRequestAction
            {
                Action = ApprovalRequestAction.ActionType.Removed,
                Request = approvalRequest
            });
        }
    }

    public class ApprovalRepository
    {
        private readonly Dictionary<long, ApprovalRequest> dic = new Dictionary<long, ApprovalRequest>();
        /// <summary>
        /// The counter starts at 1 and is incremented before use, so the first request gets Id 2.
        /// Ids are never reused, even after Delete.
        /// </summary>
        private long currentId = 1;
        private readonly object lockObj = new object();

        public ApprovalRequest Add(ApprovalRequest approvalRequest)
        {
            lock (lockObj)
            {
                currentId++;

                // The caller's Id is ignored and the fields are copied into a new object. That new
                // object is both stored and returned, so later changes to the returned request
                // change the stored entry.
                var request = new ApprovalRequest
                {
                    Id = currentId,
                    JobId = approvalRequest.JobId,
                    WorkCenterId = approvalRequest.WorkCenterId,
                    Action = approvalRequest.Action,
                    ApprovedByUserSid = approvalRequest.ApprovedByUserSid,
                    RequestedByUserSid = approvalRequest.RequestedByUserSid,
                    Timestamp = approvalRequest.Timestamp,
                    Data = approvalRequest.Data
                };

                dic[currentId] = request;
                return request;
            }
        }

        public ApprovalRequest[] Get()
        {
            lock (lockObj)
            {
                // The array is a snapshot of the stored references taken under the lock.
                return dic.Values.ToArray();
            }
        }

        public ApprovalRequest Get(long id)
        {
            lock (lockObj)
            {
                // A missing id throws KeyNotFoundException, whereas GetOrDefault returns null for
                // the same case.
                return dic[id];
            }
        }

        public ApprovalRequest GetOrDefault(long id)
        {
            lock (lockObj)
            {
                _ = dic.TryGetValue(id, out var value);
                return value;
            }
        }

        public void Update(ApprovalRequest approvalRequest)
        {
            lock (lockObj)
            {
                // Stores the given instance under its own Id, replacing the old entry or adding
                // one if none exists. It does not touch currentId.
                dic[approvalRequest.Id] = approvalRequest;
            }
        }

        public void Delete(long id)
        {
            lock (lockObj)
            {
                // Deleting an id that is not present does nothing.
                dic.Remove(id);
            }
        }
    }

    public class ApprovalRequest
    {
        public long Id { get; set; }

        public required string RequestedByUserSid { get; set; }

        public string? ApprovedByUserSid { get; set; }

        public required DateTimeOffset Timestamp { get; set; }

        public required long JobId { get; set; }

        public required long WorkCenterId { get; set; }

        public required ApprovalAction Action { get; set; }

        public required object Data { get; set; }
    }

    public class ApprovalRequestAction
    {
        public enum ActionType
        {
            /// <summary>
            /// The members start at 1, so an ApprovalRequestAction whose Action is never set holds
            /// 0, which matches none of them.
            /// </summary>
            Created = 1,
            Approved = 2,
            Removed = 3
        }

        /// <summary>
        /// Nullable here, although every notification raised by ApprovalNotificationService sets
        /// it.
        /// </summary>
        public ApprovalRequest? Request { get; set; }
        public ActionType Action { get; set; }
    }

    public class ApprovalRequestModel
    {
        public required long Id { get; set; }

        public required string RequestedByUserSid { get; set; }
        public required string RequestedByUserName { get; set; }

        public string? ApprovedByUserSid { get; set; }

        public required DateTimeOffset Timestamp { get; set; }

        public required long JobId { get; set; }

        public required string JobName { get; set; }

        public required long EquipmentId { get; set; }
        public required string EquipmentName { get; set; }

        public required ApprovalAction Action { get; set; }

        public required object Data { get; set; }
    }
}
