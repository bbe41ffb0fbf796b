// Stand-ins for the services that the host program hands in to the plug-in, and the host's wiring
// of its container; compiled into the example and the tests.
namespace Host
{
    using Common.Configurator;
    using Common.Internal;
    using Common.IxtelinCentral.Accounts;
    using Common.ProfileLib;
    using Common.Storage;
    using Common.Storage.Basic;
    using Contract.Accessory.RadiatorFanControlLib;
    using Resolver.Storage.Accesory.FanControlLib;
    using SimpleInjector;
    using System;
    using System.IO;
    using System.Linq;
    using System.Text.Json;

    public class FileStorage : IServerWriter, ILocalWriter
    {
        public bool Write<T>(string path, string name, T item)
        {
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, name + ".json"), JsonSerializer.Serialize(item));
            return true;
        }

        public bool Read<T>(string path, string name, ref T item)
        {
            return Read(Path.Combine(path, name + ".json"), ref item);
        }

        public bool Read<T>(string path, ref T item)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            item = JsonSerializer.Deserialize<T>(File.ReadAllText(path));
            return true;
        }

        public bool Delete(string path, string name)
        {
            var file = Path.Combine(path, name + ".json");
            if (!File.Exists(file))
            {
                return false;
            }
            File.Delete(file);
            return true;
        }
    }

    public class Utility : IUtility
    {
        private readonly string _root;

        public Utility(string root)
        {
            _root = root;
        }

        public string GetDefaultFilePath(RadiatorFanControl item)
        {
            return Path.Combine(_root, "defaults", item.Device.Product_ID.ToString(), item.Feature.Id + ".json");
        }

        public string GetFeatureStoragePath(RadiatorFanControl item, string profileId)
        {
            return Path.Combine(_root, profileId, item.Device.Product_ID.ToString());
        }
    }

    // The current profile, created on first use and kept as <root>/profile.json.
    public class ProfileResolver : IDataProfileResolver
    {
        private readonly FileStorage _storage;

        private readonly string _root;

        private readonly string _name;

        public ProfileResolver(FileStorage storage, string root, string name)
        {
            _storage = storage;
            _root = root;
            _name = name;
        }

        public int Id
        {
            get { return 0; }
        }

        public bool Get(ref Profile item)
        {
            var current = new Profile();
            if (!_storage.Read(_root, "profile", ref current))
            {
                current = new Profile { ProfileId = Guid.NewGuid(), Name = _name };
                _storage.Write(_root, "profile", current);
            }
            item.ProfileId = current.ProfileId;
            item.Name = current.Name;
            return true;
        }
    }

    public class Logger : ITextLogger
    {
        public void Error(string message)
        {
            Console.Error.WriteLine("ERROR " + message);
        }

        public void Warn(string message)
        {
            Console.Error.WriteLine("WARN " + message);
        }
    }

    public class Accounts : IAccounts
    {
        public bool SignedIn { get; set; }

        public bool IsLoggedInUser()
        {
            return SignedIn;
        }
    }

    public class Notification : IApplicationNotication
    {
        public void Notify(string name)
        {
            Console.WriteLine("notify: " + name);
        }
    }

    public class ConfiguratorManager : IConfiguratorManager
    {
    }

    public static class HostContainer
    {
        // Registers the host's services and the plug-in's package; the caller may add more before Start.
        public static Container Compose(string root, bool signedIn, bool withProfile = true)
        {
            var container = new Container();
            var storage = new FileStorage();
            container.RegisterInstance<ITextLogger>(new Logger());
            container.RegisterInstance<IServerWriter>(storage);
            container.RegisterInstance<ILocalWriter>(storage);
            container.RegisterInstance<IUtility>(new Utility(root));
            container.RegisterInstance<IAccounts>(new Accounts { SignedIn = signedIn });
            container.RegisterInstance<IApplicationNotication>(new Notification());
            container.RegisterInstance<IConfiguratorManager>(new ConfiguratorManager());
            container.Collection.Register<IDataProfileResolver>(withProfile
                ? new IDataProfileResolver[] { new ProfileResolver(storage, root, "Default") }
                : new IDataProfileResolver[0]);
            new RadiatorFanControlDataResolverPackage().RegisterServices(container);
            return container;
        }

        public static IDataFeatureResolver<RadiatorFanControl> Start(Container container)
        {
            container.Verify();
            return container.GetAllInstances<IDataFeatureResolver<RadiatorFanControl>>().First();
        }
    }
}
