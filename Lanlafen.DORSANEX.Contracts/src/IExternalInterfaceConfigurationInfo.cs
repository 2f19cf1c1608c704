/*
 * Contract for an external interface's name, enabled flag, running and validity status, and kind.
 */
namespace Lanlafen.DORSANEX.Contracts
{    


    public interface IExternalInterfaceConfigurationInfo
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        bool IsRunning { get; set; }
        DorsanexExternalInterfaceType Type { get; set; }
        bool IsValid { get; set; }
    }  
}
