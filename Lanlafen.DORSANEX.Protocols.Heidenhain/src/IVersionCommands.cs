/*
 * Internal contract returning NC software versions and the SIK as text.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal interface IVersionCommands
    {
        JHSoftwareVersionList GetVersionNcSoftware();
        string GetSik();
    }
}
