using System;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Mapper between User and result object which should be used only inside web API provider
    /// </summary>
    public interface IUserMapper
    {
        /// <summary>
        /// Return true if mapper can map source object to specified destination type
        /// </summary>
        /// <param name="destinationType">Destination type</param>
        bool CanMap(Type destinationType);

        /// <summary>
        /// Maps User to specified result type
        /// </summary>
        /// <typeparam name="TResult">Result type</typeparam>
        /// <param name="source">Source object</param>
        TResult Map<TResult>(User source);

        /// <summary>
        /// Gets mapper configuration
        /// </summary>
        /// <returns>Mapper configuration</returns>
        IConfigurationProvider GetMapConfiguration();
    }
}
