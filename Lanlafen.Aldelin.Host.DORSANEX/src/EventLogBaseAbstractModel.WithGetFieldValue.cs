/*
 * Base for event-log models: it supplies the period interface from StartDate and EndDate, a
 * shallow Clone, and equality by identity, where two models match when their Id values are equal.
 */
using System;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Базовый класс моделей для событий нутри базы событий
	/// </summary>
	public abstract partial class EventLogBaseAbstractModel : ILighweightEventInfo, IHasDatePeriod, ICloneable, IHasId
	{
		/// <inheritdoc />
		public DateTimeOffset EventStartTime => StartDate;

		/// <inheritdoc />
		public DateTimeOffset? EventEndTime => EndDate;

		/// <inheritdoc />
		public virtual object GetFieldValue(string fieldName)
		{
			// Subclasses override this to expose their fields, because the base knows no field
			// names.
			throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
		}

		/// <summary>
		/// TimeStamp starts equal to startDate, and EndDate is left null, which marks an open
		/// event.
		/// </summary>
		protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate)
		{
			Id = id;
			DriverIdentifier = driverIdentifier;
			DriverStateIdentifier = driverStateIdentifier;
			Number = number;
			StartDate = startDate;
			TimeStamp = startDate;
		}

		protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate,
			DateTimeOffset? endDate) : this(id, driverIdentifier, driverStateIdentifier, number, startDate)
		{
			EndDate = endDate;
		}

		public object Clone()
		{
			// MemberwiseClone copies fields shallowly, so reference-typed members are shared with
			// the copy.
			return MemberwiseClone();
		}

		public bool Equals(EventLogBaseAbstractModel other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Id == other.Id;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// The exact same runtime type is required, so models of different subclasses are never
			// equal here even with equal Id; the typed overload called next compares Id only.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((EventLogBaseAbstractModel)obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public static bool operator ==(EventLogBaseAbstractModel left, EventLogBaseAbstractModel right)
		{
			// Static object.Equals handles null on either side and then calls the virtual
			// Equals(object).
			return Equals(left, right);
		}

		public static bool operator !=(EventLogBaseAbstractModel left, EventLogBaseAbstractModel right)
		{
			return !Equals(left, right);
		}
	}
}
