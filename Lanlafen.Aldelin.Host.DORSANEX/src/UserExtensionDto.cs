/*
 * Immutable user-extension record. Every property is required and init-only, so all six must be
 * set in the object initializer.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class UserExtensionDto
{
    public required long Id { get; init; }
    public required string IdentityProviderName { get; init; }
    public required string UserName { get; init; }
    public required string ExternalIdentifier { get; init; }
    public required DateTimeOffset LastModified { get; init; }
    public required DateTimeOffset Created { get; init; }
}
