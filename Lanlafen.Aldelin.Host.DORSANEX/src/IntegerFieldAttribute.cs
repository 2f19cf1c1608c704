using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Makes the editor treat the field as an integer, with optional bounds and step; unset values stay null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IntegerFieldAttribute : Attribute
    {
        public int? Min { get; set; }

        public int? Max { get; set; }

        public int? Step { get; set; }
    }
}
