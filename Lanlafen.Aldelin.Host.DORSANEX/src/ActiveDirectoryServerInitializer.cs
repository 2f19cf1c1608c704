/*
 * On first initialization, copies the Value of the text permission whose PID is
 * SystemPermission.ActiveDirectory onto the one whose PID is
 * SystemPermission.ActiveDirectoryServer; OnStart does nothing.
 */
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ActiveDirectoryServer", "8.1")]
public class ActiveDirectoryServerInitializer : IDataInitializer
{
    #region IDataInitializer implementation
    public void OnInitialize()
    {
        var oldServer =
            Query.All<TextPermission>().FirstOrDefault(x => x.PID == SystemPermission.ActiveDirectory);
        var newServer =
            Query.All<TextPermission>().FirstOrDefault(x => x.PID == SystemPermission.ActiveDirectoryServer);

        if (newServer != null)
        {
            // When the old permission is absent, oldServer?.Value yields null, so the new
            // permission's value is cleared.
            newServer.Value = oldServer?.Value;
        }
    }

    public void OnStart()
    {
    }
    #endregion 
}
