using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The value must be unique; UniquenessCheckRule says when it is checked and ErrorMessage is the
    /// message shown when it is not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UniquenessAttribute : Attribute
    {
        public UniquenessCheckRule UniquenessCheckRule { get; set; }

        public string ErrorMessage { get; set; }
    }

    public enum UniquenessCheckRule
    {
        /// <summary>
        /// Checked only when the value has changed.
        /// </summary>
        CheckIfChanged,
    }
}
