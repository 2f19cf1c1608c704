/*
 * Defines a single break inside a template shift, with start and end times, the owning shift and
 * an optional break name. The constructor checks that the times are in order, attaches the break
 * to its shift, and then initializes. Setting ScheduleTemplateShift is what places the break in
 * that shift's Breaks set.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
public class ScheduleTemplateShiftBreak : DORSANEXDomainObject
{
    [Field]
    public ScheduleTemplateShift ScheduleTemplateShift
    {
        // The paired end of ScheduleTemplateShift.Breaks. The setter is public, so a break can be
        // moved to another shift after it is created.
        get => GetFieldValue<ScheduleTemplateShift>();
        set => SetFieldValue(value);
    }
    
    [Field]
    public TimeSpan Start
    {
        get => GetFieldValue<TimeSpan>();
        set => SetFieldValue(value);
    }
    
    [Field]
    public TimeSpan End
    {
        get => GetFieldValue<TimeSpan>();
        set => SetFieldValue(value);
    }
    
    [Field]
    public ShiftBreakName ShiftBreakName
    {
        get => GetFieldValue<ShiftBreakName>();
        set => SetFieldValue(value);
    }

    public ScheduleTemplateShiftBreak(ScheduleTemplateShift scheduleTemplateShift, TimeSpan start, TimeSpan end, ShiftBreakName shiftBreakName)
    {
        try
        {
            // The time check runs before the null check on the shift, so an empty interval such as
            // 12:00 to 12:00 is reported first.
            if (start >= end)
            {
                throw new ArgumentException("Break start should be less than break end");
            }

            ScheduleTemplateShift = scheduleTemplateShift ?? throw new ArgumentNullException(nameof(scheduleTemplateShift));
            Start = start;
            End = end;
            // The break name is not null-checked and may be stored as null.
            ShiftBreakName = shiftBreakName;
            
            Initialize(typeof(ScheduleTemplateShiftBreak));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ScheduleTemplateShiftBreak), exception);
            throw;
        }
    }
    
    protected ScheduleTemplateShiftBreak(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    protected ScheduleTemplateShiftBreak(Session session, EntityState state) : base(session, state)
    {}
}
