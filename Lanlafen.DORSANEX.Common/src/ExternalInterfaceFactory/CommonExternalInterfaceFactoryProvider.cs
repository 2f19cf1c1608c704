using Autofac.Features.Indexed;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Common.ExternalInterfaceFactory.Factories;

namespace Lanlafen.DORSANEX.Common.ExternalInterfaceFactory
{
    /// <summary>
    /// Provides access to common external interface factories
    /// </summary>
    public class CommonExternalInterfaceFactoryProvider
    {
        private readonly IIndex<DorsanexExternalInterfaceType, ICommonExternalInterfaceFactory> factories;

        public CommonExternalInterfaceFactoryProvider(IIndex<DorsanexExternalInterfaceType, ICommonExternalInterfaceFactory> factories)
        {
            this.factories = factories;
        }

        /// <summary>
        /// Returns <see cref="ICommonExternalInterfaceFactory"/> by <see cref="DorsanexExternalInterfaceType"/>
        /// </summary>
        /// <param name="type">External interface type</param>
        /// <returns>External interface factory implementation</returns>
        public ICommonExternalInterfaceFactory Get(DorsanexExternalInterfaceType type)
        {
            // Autofac's index throws when no factory was registered under this key; every
            // supported type must be added in AddCommonExternalInterfaceFactories.
            return factories[type];
        }
    }

}
