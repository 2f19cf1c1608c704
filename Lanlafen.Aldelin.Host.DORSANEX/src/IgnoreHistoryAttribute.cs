/*
 * Marks an owner class or a property to leave out of history tracking.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class IgnoreHistoryAttribute : Attribute
    {
        public IgnoreHistoryAttribute() { }
    }
}
