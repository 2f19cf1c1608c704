/*
 * Request body pairing a schedule template id with the time period to apply it over.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ApplyTemplateModel
{
    public long ScheduleTemplateId { get; set; }
    
    public required TimePeriod Period { get; set; }
}
