/*
 * Chooses whether event infos are identified by driver state name or by record type.
 */
namespace Lanlafen.DORSANEX.EventManager;

    public enum EventInfoProviderType
    {
        /// <summary>
        /// By Driver StateName
        /// </summary>
        ByServerStateName,

        /// <summary>
        /// By record type
        /// </summary>
        ByRecordType,
    }
