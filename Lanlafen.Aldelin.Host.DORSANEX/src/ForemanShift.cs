/*
 * Records a foreman's shift on a work center: it is opened by one user at Start and closed once by
 * Close, which sets End and ClosedBy. A shift is open while End is null, and the index over
 * foreman, work center and End serves lookups of that state.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index(nameof(Foreman), new[] {nameof(WorkCenter), nameof(End)})]
	public class ForemanShift : DORSANEXDomainObject
	{
		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser Foreman { get; set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser OpenedBy { get; set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser ClosedBy { get; private set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public Equipment WorkCenter { get; set; }

		[Field]
		public DateTimeOffset Start { get; set; }

		[Field]
		public DateTimeOffset? End { get; private set; }

		public ForemanShift(DorsanexUser foreman, DorsanexUser openedBy, Equipment workCenter, DateTimeOffset timestamp)
		{
			try
			{
				Foreman = foreman;
				OpenedBy = openedBy;
				WorkCenter = workCenter;
				Start = timestamp;
				Initialize(typeof(ForemanShift));
			}
			catch (global::System.Exception ex) { InitializationError(typeof(ForemanShift),ex); throw; }
        }

		// A second call throws because End already has a value, so the first closing user and time
		// are kept.
		public void Close(DorsanexUser closeByUser, DateTimeOffset timestamp)
		{
			if (End.HasValue)
				throw new InvalidOperationException($"Foreman shift ({Id}) is already closed");

			ClosedBy = closeByUser;
			End = timestamp;
		}
    }
}
