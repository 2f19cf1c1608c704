/*
 * Immutable message record whose properties are init-only, and every one except Id is required in
 * the object initializer, so each Message is fully populated when built.
 */
using DORSANEX.Core.Contracts;
using System;

namespace DORSANEX.Messenger.Dto
{
    public class Message : IIdContainer
    {
        public long Id { get; init; }

        public required string Subject { get; init; }

        public required string Body { get; init; }

        public required string Source {  get; init; }

        public required string Metadata { get; init; }

        public required DateTimeOffset CreateTime { get; init; }
    }
}
