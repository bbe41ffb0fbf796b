/*
 * Declares the feature resolver's add, delete, get and set, a two-level text logger, a helper
 * giving an item's default and per-profile storage paths, and a notifier taking a name.
 */
namespace Common.Internal
{
    using Contract.Accessory.RadiatorFanControlLib;

    public interface IDataFeatureResolver<T>
    {
        int Id { get; }

        bool Add(ref T item);

        bool Delete(T item);

        bool Get(ref T item);

        bool Set(T item);
    }

    public interface ITextLogger
    {
        void Error(string message);

        void Warn(string message);
    }

    public interface IUtility
    {
        string GetDefaultFilePath(RadiatorFanControl item);

        string GetFeatureStoragePath(RadiatorFanControl item, string profileId);
    }

    public interface IApplicationNotication
    {
        void Notify(string name);
    }
}
