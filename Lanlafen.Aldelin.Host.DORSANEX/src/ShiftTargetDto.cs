/*
 * Plain data holder for a user's target over a time span with its items; Id is nullable, so an
 * instance can exist without one.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ShiftTargetDto
    {
        public long? Id { get; set; }

        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }

        public long UserId { get; set; }
        public ShiftTargetItemDto[] Items { get; set; }
    }
}
