namespace Resolver.Storage.CacheLib
{
    using Common.Internal;
    using Common.IxtelinCentral.Accounts;
    using System.Collections.Concurrent;

    // One instance is shared by every consumer of the singleton resolver, hence the concurrent map.
    public class StorageCache<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> _cache = new ConcurrentDictionary<TKey, TValue>();

        protected readonly IAccounts _accounts;

        public StorageCache(ITextLogger logger, IAccounts accounts)
        {
            _accounts = accounts;
        }

        // Keeps an entry already there: Get adds the same profile id twice.
        protected void Add(TKey key, TValue value)
        {
            _cache.TryAdd(key, value);
        }

        protected void Set(TKey key, TValue value)
        {
            _cache[key] = value;
        }

        protected void Delete(TKey key)
        {
            _cache.TryRemove(key, out _);
        }
    }
}
