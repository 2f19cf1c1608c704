using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Marks a model property that is copied when the model is cloned; NestedType says how a
    /// nested value is copied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CloneableFieldAttribute : Attribute
    {
        public CloneableNestedType NestedType { get; set; }
    }

    public enum CloneableNestedType
    {
        /// <summary>
        /// A plain value, copied as it is.
        /// </summary>
        None,

        /// <summary>
        /// A nested object, cloned in turn.
        /// </summary>
        ReferenceType,

        /// <summary>
        /// A collection, each item cloned in turn.
        /// </summary>
        Collection,
    }
}
