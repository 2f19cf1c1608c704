/*
 * Base for segment models that carry an id and a start/end period, with an abstract Clone; the
 * copy constructor takes over just those three values. The parameterless constructor leaves Id at
 * 0, StartDate at its default and EndDate null.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class SegmentStateModelBase:IHasId,IHasDatePeriod, ICloneable
    {
        protected SegmentStateModelBase(SegmentStateModelBase source):this(source.Id, source.StartDate, source.EndDate)
        {
            
        }

        protected SegmentStateModelBase(long id, DateTimeOffset startDate, DateTimeOffset? endDate)
        {
            Id = id;
            StartDate = startDate;
            EndDate = endDate;
        }
        
        protected SegmentStateModelBase()
        {
            
        }

        public long Id { get; protected set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public abstract object Clone();
    }
}
