/*
 * Checks the fan-control resolver through containers that HostContainer builds, with each test
 * working in its own temporary folder that Dispose removes. Resolver composes and starts a
 * container, and Item makes a fresh item for product 7 and feature 1 with an empty profile. Stored
 * names the settings file the tests expect at <root>/<profile id>/7/1.json.
 */
namespace Tests
{
    using Common.Internal;
    using Common.ProfileLib;
    using Contract.Accessory.RadiatorFanControlLib;
    using Contract.Common;
    using Host;
    using Resolver.Storage.Accesory.FanControlLib;
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class RadiatorFanControlDataResolverTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own random folder
        /// under the temp path.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_root))
            {
                Directory.Delete(_root, true);
            }
        }

        private IDataFeatureResolver<RadiatorFanControl> Resolver(bool signedIn, bool withProfile = true)
        {
            return HostContainer.Start(HostContainer.Compose(_root, signedIn, withProfile));
        }

        private static RadiatorFanControl Item()
        {
            return new RadiatorFanControl
            {
                Device = new Device { Product_ID = 7 },
                Feature = new Feature { Id = 1, Name = "RadiatorFanControl" },
                Profile = new Profile()
            };
        }

        private string Stored(RadiatorFanControl item)
        {
            return Path.Combine(_root, item.Profile.ProfileId.ToString(), "7", "1.json");
        }

        [Fact]
        public void PackageAppendsOneSharedResolverBesideOtherRegistrations()
        {
            var container = HostContainer.Compose(_root, false);
            // Built with a logger, an empty profile-resolver array and nulls; it is only compared
            // by reference below, never called.
            var other = new RadiatorFanControlDataResolver(new Logger(), null, null, null, new IDataProfileResolver[0], null, null, null);
            container.Collection.AppendInstance<IDataFeatureResolver<RadiatorFanControl>>(other);
            var resolver = HostContainer.Start(container);

            // Two lookups give the same first instance, so the package's resolver is shared. A
            // count of 2 shows the package adds exactly one, ahead of the appended one, which is
            // why Start's First() returns it.
            var first = container.GetAllInstances<IDataFeatureResolver<RadiatorFanControl>>().ToList();
            var second = container.GetAllInstances<IDataFeatureResolver<RadiatorFanControl>>().ToList();
            Assert.IsType<RadiatorFanControlDataResolver>(resolver);
            Assert.Equal(2, first.Count);
            Assert.Same(resolver, second[0]);
            Assert.Same(other, first[1]);
        }

        [Fact]
        public void GetSignedOutGivesDefaultsAndWritesNothing()
        {
            var item = Item();
            // Automatic is also the enum default, so only the count going from 5 to 0 shows that
            // Get overwrote the item.
            item.NumberOfFans = 5;

            Assert.True(Resolver(false).Get(ref item));
            Assert.Equal(FanMode.Automatic, item.Mode);
            Assert.Equal(0, item.NumberOfFans);
            // GetDirectories throws if _root is missing, so the folder must exist yet hold no
            // subfolder.
            Assert.Empty(Directory.GetDirectories(_root));
        }

        [Fact]
        public void GetSignedInStoresShippedDefaultsAndReadsThemBack()
        {
            var defaults = Path.Combine(_root, "defaults", "7");
            Directory.CreateDirectory(defaults);
            // Shipped defaults go where Utility.GetDefaultFilePath points for product 7 and
            // feature 1, holding only a fan count of 2.
            File.WriteAllText(Path.Combine(defaults, "1.json"), "{\"NumberOfFans\":2}");
            var resolver = Resolver(true);
            var item = Item();

            Assert.True(resolver.Get(ref item));
            Assert.Equal(2, item.NumberOfFans);
            Directory.Delete(defaults, true);
            var again = Item();
            Assert.True(resolver.Get(ref again));
            Assert.Equal(2, again.NumberOfFans);
            Assert.Equal(item.Profile.ProfileId, again.Profile.ProfileId);
        }

        [Fact]
        public void AddWithoutDefaultsFallsBackUnderResolvedProfile()
        {
            var item = Item();
            item.NumberOfFans = 5;

            Assert.True(Resolver(false).Add(ref item));
            Assert.Equal(0, item.NumberOfFans);
            // A non-empty profile id shows that Add resolved a profile into the item, which Stored
            // then needs.
            Assert.NotEqual(Guid.Empty, item.Profile.ProfileId);
            Assert.True(File.Exists(Stored(item)));
        }

        [Fact]
        public void SetIsReadBackAndNotified()
        {
            var resolver = Resolver(false);
            var item = Item();
            item.NumberOfFans = 3;
            // Notification writes to Console.Out, so capturing it shows the name that Set
            // notified.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);

            Assert.True(resolver.Set(item));
            Console.SetOut(console);
            Assert.Contains("notify: alexareport", output.ToString());
            var again = Item();
            Assert.True(resolver.Get(ref again));
            Assert.Equal(3, again.NumberOfFans);
        }

        [Fact]
        public void SetWithoutProfileResolverFailsAndWritesNothing()
        {
            // Passing false registers an empty profile-resolver collection; the folder must stay
            // uncreated, so not even profile.json is written.
            Assert.False(Resolver(false, false).Set(Item()));
            Assert.False(Directory.Exists(_root));
        }

        [Fact]
        public void DeleteRemovesStoredSettings()
        {
            var resolver = Resolver(false);
            var item = Item();
            item.NumberOfFans = 3;
            resolver.Set(item);
            var held = Item();
            // Delete gets the item that Get filled, whose profile id Stored also needs; a fresh
            // Item() has an empty id.
            resolver.Get(ref held);

            Assert.True(resolver.Delete(held));
            Assert.False(File.Exists(Stored(held)));
            var again = Item();
            Assert.True(resolver.Get(ref again));
            // With the stored file gone and no shipped defaults, the count falls back to 0.
            Assert.Equal(0, again.NumberOfFans);
        }

        [Fact]
        public void NoDeviceIsInvalidData()
        {
            var resolver = Resolver(false);
            var item = Item();
            // Each of Get, Set and Delete must return false on a null device rather than throw.
            item.Device = null;

            Assert.False(resolver.Get(ref item));
            Assert.False(resolver.Set(item));
            Assert.False(resolver.Delete(item));
        }
    }
}
