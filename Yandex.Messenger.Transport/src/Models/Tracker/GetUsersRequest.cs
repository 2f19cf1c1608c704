/*
 * Holds optional paging parameters for a user-list request.
 */
namespace Yandex.Messenger.Transport.Models.Tracker;

public sealed record GetUsersRequest
{
    private GetUsersRequest(
        GetUsersRequest original)
    {
        Page = original.Page;
        PerPage = original.PerPage;
    }
    
    public GetUsersRequest()
    {
    }

    public int? Page { get; init; }

    public int? PerPage { get; init; }
    
    public void Validate()
    {
        // A null value is replaced by 1 and passes, while Page = 0 or PerPage = -5 throws
        // ArgumentOutOfRangeException.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(
            Page ?? 1,
            nameof(Page));

        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(
            PerPage ?? 1,
            nameof(PerPage));
    }
}
