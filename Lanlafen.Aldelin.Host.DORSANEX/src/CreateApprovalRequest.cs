/*
 * Request body for creating an approval; the requester comes from the current user.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CreateApprovalRequest
{
    public ApprovalAction Action { get; set; }

    public long JobId { get; set; }

    public object Data { get; set; }
}
