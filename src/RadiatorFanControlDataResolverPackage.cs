/*
 * Registers the radiator fan control resolver with the container so that it is resolved alongside
 * the other feature resolvers.
 */
namespace Resolver.Storage.Accesory.FanControlLib
{
    using Common.Internal;
    using Contract.Accessory.RadiatorFanControlLib;
    using SimpleInjector;
    using SimpleInjector.Advanced;
    using SimpleInjector.Packaging;

    public class RadiatorFanControlDataResolverPackage : IPackage
    {
        public void RegisterServices(Container container)
        {
            // Appends a single shared instance to the resolver collection rather than replacing
            // any resolver already registered.
            container.AppendToCollection(typeof(IDataFeatureResolver<RadiatorFanControl>), Lifestyle.Singleton.CreateRegistration<RadiatorFanControlDataResolver>(container));
        }
    }
}
