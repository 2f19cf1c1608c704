using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Describes a DTO class; ShowInDiff says whether it is shown in a change comparison.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DtoAttribute : Attribute
    {
        public bool ShowInDiff { get; set; } = true;
    }
}
