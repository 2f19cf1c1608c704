using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Names the signal an event-info class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ForSignalAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
