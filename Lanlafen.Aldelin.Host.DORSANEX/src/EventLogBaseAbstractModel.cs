using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DORSANEX.Adapter.Contracts;
using Lanlafen.DORSANEX.EventManager;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет данные модели события состояний DORSANEX.
    /// </summary>
    [KnownType(typeof(ProductionConfirmRecordModel))]
    public abstract partial class EventLogBaseAbstractModel : IEquatable<EventLogBaseAbstractModel>, IRecordEventInfo,
        ILighweightEventInfo, IHasDatePeriod, ICloneable, IHasId
    {
        /// <summary>
        /// Представляет идентификатор события для журнала
        /// </summary>
        public abstract string EventLogId { get; internal set; }

        /// <summary>
        /// Представляет идентификатор модели события DORSANEX.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Представляет идентификатор DORSANEX.
        /// </summary>
        public Guid DriverIdentifier { get; set; }

        /// <summary>
        /// Возвращает дату и время фиксации события DORSANEX. (=StartDate)
        /// </summary>
        public DateTimeOffset TimeStamp { get; }

        /// <summary>
        /// Время начала события (= StartDate)
        /// </summary>
        public DateTimeOffset EventStartTime => StartDate;

        /// <summary>
        /// Время окончания события (=EndDate)
        /// </summary>
        public DateTimeOffset? EventEndTime => EndDate;

        /// <summary>
        /// Представляет идентификатор состояния DORSANEX.
        /// </summary>
        public Guid DriverStateIdentifier { get; set; }

        /// <summary>
        /// Представляет порядковый номер входящих событий от DORSANEX.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Представляет дату и время начала события DORSANEX.
        /// </summary>
        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// Представляет дату и время окончания события DORSANEX.
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }

        ///<summary>
        /// Получает значение поля модели по имени.
        /// </summary>
        public virtual object GetFieldValue(string fieldName)
        {
            // Base models expose no fields by name; subclasses override this to list what they
            // support.
            throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="EventLogBaseAbstractModel" />.
        /// </summary>
        protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate)
        {
            Id = id;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            Number = number;
            StartDate = startDate;
            // TimeStamp is fixed to the start date at construction and has no setter, so later
            // StartDate changes do not move it.
            TimeStamp = startDate;
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="EventLogBaseAbstractModel" />.
        /// </summary>
        protected EventLogBaseAbstractModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate) 
            : this(id, driverIdentifier, driverStateIdentifier, number, startDate) 
            => EndDate = endDate;

        /// <inheritdoc />
        public object Clone() 
            => MemberwiseClone();

        #region Equality

        /// <inheritdoc />
        public bool Equals(EventLogBaseAbstractModel? other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identity is Id alone; two models with the same Id but different dates or states
            // compare equal.
            return Id == other.Id;
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Equals(object) also requires the exact runtime type, while the typed Equals compares
            // Id across subclasses.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EventLogBaseAbstractModel)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hash follows Id only, matching the equality rule, so Id must not change while the
            // model is a dictionary or set key.
            return Id.GetHashCode();
        }

        public static bool operator ==(EventLogBaseAbstractModel? left, EventLogBaseAbstractModel? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EventLogBaseAbstractModel? left, EventLogBaseAbstractModel? right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
