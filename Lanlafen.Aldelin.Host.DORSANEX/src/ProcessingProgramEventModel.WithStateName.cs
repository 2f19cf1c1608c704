/*
 * NC program event model with a fixed event-log key "ProcessingProgramEvent", sort order 3, and a
 * status text from GetName.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramEventModel : EventLogBaseAbstractModel
{
    public string StatusDescription => Status.GetName();
    public override string StateName => "NC program";

    public override string EventLogId{
        get { return "ProcessingProgramEvent"; }
        // Assignments are ignored, so the key never changes.
        internal set{}
    } 

    public override int Order => 3;
}
