namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IEventLogService
{
    /// <summary>
    /// Получает последнее событие журнала.
    /// </summary>
    /// <param name="driverStateIdentifier">Driver state identifier.</param>
    /// <param name="type">Type.</param>
    /// <returns>Last event log.</returns>
    public EventLogBase GetLastEventLogBase(Guid driverStateIdentifier, Type type);
    /// <summary>
    /// Expected to be called before the other members of the service are used.
    /// </summary>
    public void Initialize();

    /// <summary>
    /// The data string is stored against the event storage with the given id; updateDeviceTree
    /// selects whether the device tree is rebuilt as part of the same update.
    /// </summary>
    public void Update(long eventStorageId, string data, bool updateDeviceTree);

    /// <summary>
    /// Update and return new SettingEventStorageModel object
    /// </summary>
    /// <param name="settingEventStorageModel">New parameters for save</param>
    public SettingEventStorageModel Update(SettingEventStorageModel settingEventStorageModel);

    /// <summary>
    /// Get SettingEventStorageModel object by some filter
    /// </summary>
    /// <param name="ownerId">Driver id</param>
    /// <param name="serverName">Server name</param>
    /// <param name="driverIdentifier">Driver type identifier</param>
    /// <param name="driverStateIdentifier">Driver object identifier</param>
    public SettingEventStorageModel Get(
        long ownerId,
        string serverName,
        Guid driverIdentifier,
        Guid driverStateIdentifier);

    /// <summary>
    /// Removes the storage settings that belong to the given owner and driver state object.
    /// </summary>
    public void Remove(long ownerId, Guid driverStateIdentifier);
}
