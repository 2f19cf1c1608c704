using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The service type under which a class is to be registered in the container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IoCBeanAttribute : Attribute
    {
        public Type ServiceType { get; }

        public IoCBeanAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }
    }
}
