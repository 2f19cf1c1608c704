/*
 * Exposes string keys mapped to functions that produce their string only when called.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDescriptionTagCollection
    {
        Dictionary<string, Func<string>> Items { get; }
    }
}
