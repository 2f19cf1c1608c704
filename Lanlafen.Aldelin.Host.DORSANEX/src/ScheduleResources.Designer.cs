namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    ///   Represents a strongly typed resource class, that is used for looking up localized strings, etc.
    /// </summary>
    public class ScheduleResources {
        
        public const string ShiftEndBeforeStart = "ShiftEndBeforeStart";
        
        public const string UnableToCalculateJobDuration = "UnableToCalculateJobDuration";
        
        public const string LastSelectedShift0NotFound = "LastSelectedShift0NotFound";
        
        public const string FirstShiftShouldStartZeroOrAfter = "FirstShiftShouldStartZeroOrAfter";
        
        public const string ShiftBreakStartBeforePreviousEnd = "ShiftBreakStartBeforePreviousEnd";
        
        public const string ShiftNotFound = "ShiftNotFound";
        
        public const string ShiftStartBeforePreviousEnd = "ShiftStartBeforePreviousEnd";
        
        public const string ScheduleForWorkCenterNotFoundException = "ScheduleForWorkCenterNotFoundException";
        
        public const string ShiftBreakEndBeforeStart = "ShiftBreakEndBeforeStart";
        
        public const string ShiftBreakName_Break = "ShiftBreakName_Break";
        
        public const string CurrentShiftNotFound = "CurrentShiftNotFound";
        
        public const string ShiftBreakIsBeyondShift = "ShiftBreakIsBeyondShift";
        
        public const string PreviousShiftNotFound = "PreviousShiftNotFound";
        
        public const string LastShiftShouldEndXOrBefore = "LastShiftShouldEndXOrBefore";
        
        public const string UnsupportedScheduleTemplateType = "UnsupportedScheduleTemplateType";
        
        public const string ShiftBreakName_Lunch = "ShiftBreakName_Lunch";
        
        public ScheduleResources() {
        }
    }
}
