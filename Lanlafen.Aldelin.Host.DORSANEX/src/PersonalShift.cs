/*
 * Records one employee's shift on a piece of equipment, from Start until Close sets End and
 * ClosedBy. It is created in an explicit Session passed to the base constructor. Removing the
 * equipment removes the shift, while removing a user clears only that reference.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
	public class PersonalShift : DORSANEXDomainObject
	{
		[Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public Equipment Equipment { get; private set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser Employee { get; private set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser OpenedBy { get; private set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DorsanexUser ClosedBy { get; private set; }

		[Field]
		public DateTimeOffset Start { get; private set; }
		
		[Field]
		public DateTimeOffset? End { get; private set; }

		
		public PersonalShift(Session session, Equipment equipment, DorsanexUser employee, DorsanexUser openedBy, DateTimeOffset startTime)
			: base(session)
		{
			try
			{
				// Equipment, employee and opener are required: a null throws ArgumentNullException
				// before Initialize, and the catch still hands it to InitializationError.
				Equipment = equipment ?? throw new ArgumentNullException(nameof(equipment));
				Employee = employee ?? throw new ArgumentNullException(nameof(employee));
				OpenedBy = openedBy ?? throw new ArgumentNullException(nameof(openedBy));
				Start = startTime;
				Initialize(typeof(PersonalShift));

            }
			catch (global::System.Exception ex) { InitializationError(typeof(PersonalShift),ex); throw; }
        }

		/// <summary>
		/// Closing twice throws, so the first ClosedBy and End stay in place.
		/// </summary>
		public void Close(DorsanexUser closeBy, DateTimeOffset timestamp)
		{
			if (End.HasValue)
				throw new InvalidOperationException($"Personal shift ({Id}) is already closed");

			ClosedBy = closeBy;
			End = timestamp;
		}
    }
}
