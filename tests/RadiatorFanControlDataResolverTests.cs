namespace Tests
{
    using Common.Internal;
    using Common.ProfileLib;
    using Contract.Accessory.RadiatorFanControlLib;
    using Host;
    using Resolver.Storage.Accesory.FanControlLib;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class RadiatorFanControlDataResolverTests
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void PackageAppendsOneSharedResolverBesideOtherRegistrations()
        {
            var container = HostContainer.Compose(_root, false);
            var other = new RadiatorFanControlDataResolver(new Logger(), null, null, null, new IDataProfileResolver[0], null, null, null);
            container.Collection.AppendInstance<IDataFeatureResolver<RadiatorFanControl>>(other);
            var resolver = HostContainer.Start(container);

            var first = container.GetAllInstances<IDataFeatureResolver<RadiatorFanControl>>().ToList();
            var second = container.GetAllInstances<IDataFeatureResolver<RadiatorFanControl>>().ToList();
            Assert.IsType<RadiatorFanControlDataResolver>(resolver);
            Assert.Equal(2, first.Count);
            Assert.Same(resolver, second[0]);
            Assert.Same(other, first[1]);
        }
    }
}
