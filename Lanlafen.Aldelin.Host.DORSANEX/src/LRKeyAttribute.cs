using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The localization resource key of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LRKeyAttribute : Attribute
    {
        public string Key { get; }

        public LRKeyAttribute(string key)
        {
            Key = key;
        }
    }
}
