/*
 * Runs one get, add, set or delete on a fan-control item for the product id given on the command
 * line. It uses the first fan-control resolver from a host container built over the FAN_DATA
 * folder (fan-data if unset), signed in only when SIGNED_IN is 1. It prints the item afterwards
 * and exits 0 on success, 1 on failure and 2 on bad arguments.
 */
namespace Example
{
    using Common.ProfileLib;
    using Contract.Accessory.RadiatorFanControlLib;
    using Contract.Common;
    using Host;
    using System;

    public static class Program
    {
        public static int Main(string[] args)
        {
            // Set needs a fan count as a third argument, so "set 7" is rejected while "get 7"
            // passes.
            if (args.Length < 2 || (args[0] == "set" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: get|add|delete <productId>, or set <productId> <numberOfFans>");
                return 2;
            }
            var root = Environment.GetEnvironmentVariable("FAN_DATA") ?? "fan-data";
            var container = HostContainer.Compose(root, Environment.GetEnvironmentVariable("SIGNED_IN") == "1");
            var resolver = HostContainer.Start(container);
            var item = new RadiatorFanControl
            {
                Device = new Device { Product_ID = int.Parse(args[1]) },
                Feature = new Feature { Id = 1, Name = "RadiatorFanControl" },
                Profile = new Profile()
            };
            bool retVal;
            switch (args[0])
            {
                case "get":
                    // Get and Add take the item by ref, so the printout shows whatever the
                    // resolver left in it, including the resolved profile.
                    retVal = resolver.Get(ref item);
                    break;
                case "add":
                    retVal = resolver.Add(ref item);
                    break;
                case "set":
                    item.NumberOfFans = int.Parse(args[2]);
                    retVal = resolver.Set(item);
                    break;
                case "delete":
                    // A host deletes what it holds, with the profile that Get resolved.
                    retVal = resolver.Get(ref item) && resolver.Delete(item);
                    break;
                default:
                    Console.Error.WriteLine(String.Format("unknown command {0}", args[0]));
                    return 2;
            }
            Console.WriteLine(String.Format("{0}: {1} Mode={2} NumberOfFans={3} Profile={4} {5}",
                args[0], retVal, item.Mode, item.NumberOfFans, item.Profile.Name, item.Profile.ProfileId));
            return retVal ? 0 : 1;
        }
    }
}
