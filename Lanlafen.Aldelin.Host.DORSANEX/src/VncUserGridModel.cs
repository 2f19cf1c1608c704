/*
 * VNC user grid row that combines the staff member's user fields with the VNC record id and the
 * control permission.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VncUserGridModel : DorsanexUserModel
{
    public long VncUserId { get; set; }
    public bool AllowControl { get; set; }

    public VncUserGridModel() { }

    public VncUserGridModel(VncStaff vncStaff) : base(vncStaff.Staff)
    {
        VncUserId = vncStaff.Id;
        AllowControl = vncStaff.AllowControl;
    }
}
