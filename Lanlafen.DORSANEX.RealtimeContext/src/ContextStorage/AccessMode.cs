/*
 * Names the two ways a storage cell can be locked: read-only or read-write.
 */
namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage;

public enum AccessMode
{
   ReadOnly,
   ReadWrite
}
