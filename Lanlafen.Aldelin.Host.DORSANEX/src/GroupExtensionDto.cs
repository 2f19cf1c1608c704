/*
 * Holds identity-provider linkage data with timestamps; every property is required and init-only,
 * so all must be given at construction and stay fixed.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GroupExtensionDto
{
  public required long Id { get; init; }

  public required string IdentityProviderName { get; init; }

  public required string ExternalIdentifier { get; init; }

  public required DateTimeOffset LastModified { get; init; }

  public required DateTimeOffset Created { get; init; }
}
