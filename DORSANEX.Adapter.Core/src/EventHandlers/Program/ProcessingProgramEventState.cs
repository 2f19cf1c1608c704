/*
 * Holds the in-memory state that the program event handler reads and changes between messages: the
 * open and last closed program runs per driver and channel, the status history of each open run,
 * the known equipment, and production confirmation records. EquipmentsCollection indexes equipment
 * by id and by driver, so the handler can find a driver's equipment without scanning.
 */
using System.Collections.Concurrent;
using DORSANEX.Adapter.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program;

public class EquipmentsCollection: IReadOnlyCollection<EquipmentDto>
{
    public int Count => byId.Count;

    private readonly Dictionary<long, EquipmentDto> byId = new();
    private readonly ILookup<Guid, long> byDriverId;

    public EquipmentsCollection(IReadOnlyCollection<EquipmentDto>? equipments = null)
    {
        equipments ??= Array.Empty<EquipmentDto>();
        // ToDictionary throws when two equipments share an Id, so ids must be unique; the driver
        // lookup is then built from the resulting values.
        byId = equipments.ToDictionary(x => x.Id);
        byDriverId = byId.Values.ToLookup(x => x.DriverId, x => x.Id);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id.
    /// </summary>
    public EquipmentDto GetById(long id) => byId[id];

    /// <summary>
    /// An unknown driver yields an empty sequence, since a lookup returns no elements for a missing
    /// key.
    /// </summary>
    public IEnumerable<EquipmentDto> GetByDriverId(Guid driverId) => byDriverId[driverId].Select(GetById);


    public IEnumerator<EquipmentDto> GetEnumerator() => byId.Values.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => byId.Values.GetEnumerator();
}

public class ProcessingProgramEventState
{
    /// <summary>
    /// At most one open run per driver and channel number; a run moves to PreviousPrograms when it
    /// is closed.
    /// </summary>
    public Dictionary<(Guid driver, int number), ProcessingProgramRecordDto> CurrentPrograms { get; }
    /// <summary>
    /// Status items of each run, newest on top; the handler peeks at the top as the previous
    /// status.
    /// </summary>
    public Dictionary<ProcessingProgramRecordDto, Stack<ProcessingProgramRecordItemDto>> CurrentProgramItems { get; }
    public EquipmentsCollection Equipments { get; }
    
    public Dictionary<(long equipment, int number), ProductionConfirmRecordDto> PreviousProductionConfirmations { get; }
    public Dictionary<(long EquipmentId, int Channel), ProductionConfirmRecordDto> CurrentProductionConfirmations { get; }
    
    
    public Dictionary<(Guid driver, int number), ProcessingProgramRecordDto> PreviousPrograms { get; }
    
    /// <summary>
    /// Creates a state with all collections empty and no equipment.
    /// </summary>
    public static ProcessingProgramEventState BuildEmpty() => new ProcessingProgramEventState(
        new Dictionary<(Guid driver, int number), ProcessingProgramRecordDto>(),
        new Dictionary<ProcessingProgramRecordDto, Stack<ProcessingProgramRecordItemDto>>(),
        new Dictionary<(long equipment, int number), ProductionConfirmRecordDto>(),
        new Dictionary<(long equipment, int number), ProductionConfirmRecordDto>(),
        new EquipmentsCollection(), 
        new Dictionary<(Guid driver, int number), ProcessingProgramRecordDto>());

    public ProcessingProgramEventState(
        Dictionary<(Guid driver, int number), ProcessingProgramRecordDto> currentPrograms,
        Dictionary<ProcessingProgramRecordDto, Stack<ProcessingProgramRecordItemDto>> currentProgramItems,
        Dictionary<(long equipment, int number), ProductionConfirmRecordDto> previousProductionConfirmations,
        Dictionary<(long EquipmentId, int Channel), ProductionConfirmRecordDto> currentProductionConfirmations,
        EquipmentsCollection equipments,
        Dictionary<(Guid driver, int number), ProcessingProgramRecordDto> previousPrograms)
    {
        // Every collection is required; a null argument throws ArgumentNullException.
        CurrentPrograms = currentPrograms ?? throw new ArgumentNullException(nameof(currentPrograms));
        CurrentProgramItems = currentProgramItems ?? throw new ArgumentNullException(nameof(CurrentProgramItems));
        PreviousProductionConfirmations = previousProductionConfirmations ?? throw new ArgumentNullException(nameof(previousProductionConfirmations));
        Equipments = equipments ?? throw new ArgumentNullException(nameof(equipments));
        PreviousPrograms = previousPrograms ?? throw new ArgumentNullException(nameof(previousPrograms));
        CurrentProductionConfirmations = currentProductionConfirmations ??
                                         throw new ArgumentNullException(nameof(currentProductionConfirmations));
    }
}
