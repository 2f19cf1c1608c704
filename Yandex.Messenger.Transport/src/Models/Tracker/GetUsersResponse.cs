/*
 * Holds one page of users; Users is required, and every paging total may be absent.
 */
using System.Diagnostics.CodeAnalysis;
namespace Yandex.Messenger.Transport.Models.Tracker;

public sealed record GetUsersResponse
{
    /// <summary>
    /// Lets with expressions use this copy constructor without an initializer for the required
    /// Users, since it copies Users itself.
    /// </summary>
    [SetsRequiredMembers]
    private GetUsersResponse(
        GetUsersResponse original)
    {
        Users = original.Users;
        Page = original.Page;
        PerPage = original.PerPage;
        TotalPages = original.TotalPages;
        TotalCount = original.TotalCount;
    }
    
    public GetUsersResponse()
    {
    }

    public required IReadOnlyList<TrackerUser> Users { get; init; }

    public int? Page { get; init; }

    public int? PerPage { get; init; }

    public int? TotalPages { get; init; }

    public int? TotalCount { get; init; }
}
