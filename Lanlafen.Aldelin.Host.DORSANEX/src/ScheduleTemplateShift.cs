/*
 * Defines one shift inside a schedule template: a start and end time of day, a shift name and its
 * breaks. The constructor checks its inputs, sets the owning template and shift name, and then
 * creates a ScheduleTemplateShiftBreak for each break model in start order. Each break links back
 * to this shift, which fills Breaks through the paired association. Initialize runs only after the
 * breaks exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
public class ScheduleTemplateShift : DORSANEXDomainObject, IDisplaysText
{
    [Field]
    public ScheduleTemplate Template
    {
        get => GetFieldValue<ScheduleTemplate>();
        private set => SetFieldValue(value);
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
    public ShiftName ShiftName
    {
        get => GetFieldValue<ShiftName>();
        set => SetFieldValue(value);
    }
    
    [Field]
    [Association(PairTo = nameof(ScheduleTemplateShiftBreak.ScheduleTemplateShift), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    public EntitySet<ScheduleTemplateShiftBreak> Breaks {
        get => GetFieldValue<EntitySet<ScheduleTemplateShiftBreak>>();
        private set => SetFieldValue(value);
    }

    public string GetDisplayText()
    {
        // For example, a Start of 8 h and an End of 16 h 30 min give "08:00:00 - 16:30:00"
        // followed by the shift name's Name in parentheses.
        return $"{Start} - {End} ({ShiftName.Name})";
    }

    public ScheduleTemplateShift(
        ScheduleTemplate template,
        ShiftName shift,
        TimeSpan start,
        TimeSpan end, IEnumerable<ScheduleTemplateShiftBreakModel> breaks)
    {
        try
        {
            // A null template or shift name fails before anything else is stored.
            Template = template ?? throw new ArgumentNullException(nameof(template));
            ShiftName = shift ?? throw new ArgumentNullException(nameof(shift));
            
            // Equal times are rejected too, and so is a span past midnight: 22:00 to 06:00 fails
            // because 22 h is not less than 6 h.
            if (start >= end)
            {
                throw new ArgumentException("Shift start should be less than shift end");
            }
            
            Start = start;
            End = end;
            
            // Breaks
            breaks.OrderBy(x => x.Start).ForEach(x =>
            {
                // Loads the break name entity by the id from the model.
                var shiftBreakName = Query.Single<ShiftBreakName>(x.ShiftBreakNameId);
                // The new object is not kept in a variable; passing this links it to the shift,
                // and the association adds it to Breaks.
                new ScheduleTemplateShiftBreak(this, TimeSpan.FromMilliseconds(x.Start), TimeSpan.FromMilliseconds(x.End), shiftBreakName);
            });
            
            Initialize(typeof(ScheduleTemplateShift));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ScheduleTemplateShift), exception);
            throw;
        }
    }
    
    protected ScheduleTemplateShift(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    protected ScheduleTemplateShift(Session session, EntityState state) : base(session, state)
    {}
}
