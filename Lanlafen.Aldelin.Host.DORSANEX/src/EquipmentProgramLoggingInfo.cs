/*
 * Holds an equipment's id and name together with the list of processing-program events logged for
 * it.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentProgramLoggingInfo
{
    public long Id { get; set; }
        
    public string Name { get; set; }
        
    public IList<ProcessingProgramEventModel> ProcessingProgramEvents { get; private set; }

    public EquipmentProgramLoggingInfo()
    {
        ProcessingProgramEvents = new List<ProcessingProgramEventModel>();
    }
}
