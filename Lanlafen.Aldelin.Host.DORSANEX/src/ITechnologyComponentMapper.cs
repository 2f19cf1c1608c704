/*
 * Maps a technology component to any result type and exposes an AutoMapper configuration provider.
 */
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ITechnologyComponentMapper
    {
        IConfigurationProvider GetMapConfiguration();
        TResult Map<TResult>(TechnologyComponent component);
    }
}
