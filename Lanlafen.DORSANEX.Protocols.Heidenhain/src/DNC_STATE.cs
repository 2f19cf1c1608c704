/*
 * Connection and machine states numbered 0 to 11 with NOT_INITIALIZED first, running from host and
 * DNC availability through machine boot and availability to shutdown, stopped and no-permission
 * states.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_STATE
    {
        DNC_STATE_NOT_INITIALIZED = 0,
        DNC_STATE_HOST_IS_NOT_AVAILABLE = 1,
        DNC_STATE_HOST_IS_AVAILABLE = 2,
        DNC_STATE_WAITING_PERMISSION = 3,
        DNC_STATE_DNC_IS_AVAILABLE = 4,
        DNC_STATE_MACHINE_IS_BOOTED = 5,
        DNC_STATE_MACHINE_IS_INITIALIZING = 6,
        DNC_STATE_MACHINE_IS_AVAILABLE = 7,
        DNC_STATE_MACHINE_IS_SHUTTING_DOWN = 8,
        DNC_STATE_DNC_IS_STOPPED = 9,
        DNC_STATE_HOST_IS_STOPPED = 10, // 0x0000000A
        DNC_STATE_NO_PERMISSION = 11, // 0x0000000B
    }
}
