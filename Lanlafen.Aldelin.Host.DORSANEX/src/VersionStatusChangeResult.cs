/*
 * Holds two id/name lists, which start empty rather than null.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VersionStatusChangeResult
{
    public IdNameModel[] Handled { get; set; } = [];

    public IdNameModel[] Skipped { get; set; } = [];
}
