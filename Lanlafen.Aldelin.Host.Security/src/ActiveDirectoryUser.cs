/*
 * Plain data holder for a directory account: its SID, full and split names, and its login.
 */
namespace Lanlafen.Aldelin.Host.Security;

public class ActiveDirectoryUser
{
    public string Sid { get; set; }
    public string FullName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Login { get; set; }
}
