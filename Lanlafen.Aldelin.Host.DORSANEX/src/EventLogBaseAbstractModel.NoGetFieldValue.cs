/*
 * Shared base for event log models. It fills the identity and period fields, maps them onto the
 * lightweight event start and end, and defines equality by Id alone.
 */
using System;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract partial class EventLogBaseAbstractModel : ILighweightEventInfo, IHasDatePeriod, ICloneable, IHasId
    {
        protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate)
        {
            Id = id;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            Number = number;
            StartDate = startDate;
            // TimeStamp starts equal to the start date. The longer constructor chains here first
            // and then sets only EndDate.
            TimeStamp = startDate;
        }

        public DateTimeOffset EventStartTime => StartDate;

        public DateTimeOffset? EventEndTime => EndDate;

        protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate)
            : this(id, driverIdentifier, driverStateIdentifier, number, startDate)
		{
            EndDate = endDate;
        }

        #region Implementation of ICloneable
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy, so reference-type properties are shared with
            // the original.
            return MemberwiseClone();
        }
        #endregion

        #region Equality members

        public bool Equals(EventLogBaseAbstractModel other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Distinct instances with the same Id are equal even when other fields differ, e.g.
            // two models with Id 5 and different start dates.
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match exactly here, so two different derived models that
            // share an Id are unequal through this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EventLogBaseAbstractModel)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(EventLogBaseAbstractModel left, EventLogBaseAbstractModel right)
        {
            // Resolves to the static object.Equals, which treats two nulls as equal before calling
            // the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(EventLogBaseAbstractModel left, EventLogBaseAbstractModel right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
