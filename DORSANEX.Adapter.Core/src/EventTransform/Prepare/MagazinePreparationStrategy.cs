/*
 * Prepares a magazine event by handing back its Places as the resulting events.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.EventTransform.Prepare;

public class MagazinePreparationStrategy : PreparationStrategy<MagazineEventInfo>
{
    public override IEnumerable<EventInfo> Prepare(MagazineEventInfo sourceEvent)
    {
        // A null Places yields an empty sequence rather than null.
        return sourceEvent.Places ?? [];
    }
}
