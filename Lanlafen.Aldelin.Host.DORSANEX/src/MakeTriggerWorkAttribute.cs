using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Marks an event-info class whose events can fire signal triggers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MakeTriggerWorkAttribute : Attribute
    {
    }
}
