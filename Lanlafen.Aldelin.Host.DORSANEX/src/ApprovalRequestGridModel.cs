/*
 * Row shape for a grid of approval requests: the requester and an optional approver by id and
 * name, the time, the job, the action and an untyped data payload.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ApprovalRequestGridModel
{
    public long Id { get; set; }

    public long RequestedByUserId { get; set; }

    public string RequestedByUserName { get; set; }

    public long? ApprovedByUserId { get; set; }

    public string ApprovedByUserName { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public IdNameModel Job { get; set; }

    public ApprovalAction Action { get; set; }

    public object Data { get; set; }
}
