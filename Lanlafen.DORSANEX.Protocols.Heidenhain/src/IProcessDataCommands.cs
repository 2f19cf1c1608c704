/*
 * Internal contract for time counters; each method returns hours and minutes through untyped
 * object ref parameters, and spindle time also takes a timer id.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal interface IProcessDataCommands
    {
        void GetNcUpTime(ref object pHours, ref object pMinutes);
        void GetMachineUpTime(ref object pHours, ref object pMinutes);
        void GetSpindleRunningTime(int timerId, ref object pHours, ref object pMinutes);
        void GetMachineRunningTime(ref object pHours, ref object pMinutes);
    }
}
