/*
 * Filter input: one work center id plus an optional array of Start–End periods.
 */
namespace DORSANEX.ToolManagement.Dto;

public class ActiveToolRecordsFilter
{
    public long WorkCenterId { get; set; }
    
    public PeriodDto[]? Periods { get; set; }
}

public class PeriodDto
{
    public DateTimeOffset Start { get; set; }
    
    public DateTimeOffset End { get; set; }
}
