using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The message name under which an action DTO is sent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MessageNameAttribute : Attribute
    {
        public string Name { get; }

        public MessageNameAttribute(string name)
        {
            Name = name;
        }
    }
}
