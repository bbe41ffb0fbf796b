/*
 * Keeps radiator fan control settings in per-profile feature storage and mirrors them in a cache
 * keyed by profile id. Add builds a record from default file values or built-in defaults, Get
 * reads the stored record, and Set and Delete write or remove it. When an item has no profile id,
 * GetProfileId fills it in from the profile resolver chosen at construction. Each public method
 * logs and returns false on an exception instead of throwing. Get can call Add to create a missing
 * record for a logged-in user.
 */
namespace Resolver.Storage.Accesory.FanControlLib
{
    using Common.Configurator;
    using Common.Internal;
    using Common.ProfileLib;
    using Common.IxtelinCentral.Accounts;
    using Common.Storage;
    using Common.Storage.Basic;
    using Contract.Accessory.RadiatorFanControlLib;
    using Resolver.Storage.CacheLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class RadiatorFanControlDataResolver : StorageCache<Guid, RadiatorFanControl>, IDataFeatureResolver<RadiatorFanControl>
    {
        private readonly ITextLogger _logger;

        private IServerWriter _writer;

        private ILocalWriter _reader;

        private IUtility _util;

        private readonly IDataProfileResolver _profile;

        private readonly IConfiguratorManager _manager;

        private readonly IApplicationNotication _notification;

        public RadiatorFanControlDataResolver(ITextLogger logger, IServerWriter writer, ILocalWriter reader, IUtility util
                                    , IEnumerable<IDataProfileResolver> profiles, IConfiguratorManager manager
                                    , IAccounts accounts, IApplicationNotication notification)
                                    : base(logger, accounts)
        {
            _logger = logger;
            _writer = writer;
            _reader = reader;
            _util = util;
            // Picks the profile resolver whose Id is 0 from the injected collection; if none
            // matches, _profile stays null, so Set rejects every call and GetProfileId always
            // returns false.
            _profile = profiles.FirstOrDefault(resolver => resolver.Id == 0);
            _manager = manager;
            _notification = notification;
            Id = 0;
        }

        public int Id { get; set; }

        public virtual bool Add(ref RadiatorFanControl item)
        {
            bool retVal = false;
            try
            {
                if (item != null && !string.IsNullOrEmpty(item.Device.Product_ID.ToString()))
                {
                    // temp starts as the same reference as item, so the read may fill it in place
                    // or replace it; only Mode and NumberOfFans are copied back either way.
                    var temp = item;
                    var profile = item.Profile;
                    retVal = _reader.Read(_util.GetDefaultFilePath(item), ref temp);
                    if (retVal && temp != null)
                    {
                        item.Mode = temp.Mode;
                        item.NumberOfFans = temp.NumberOfFans;
                    }
                    else
                    {
                        item.Mode = FanMode.Automatic;
                        item.NumberOfFans = 0;
                    }

                    // The profile id is looked up only when the item has no profile or an empty
                    // id; a failed lookup aborts before anything is written.
                    if ((profile == null || profile.ProfileId.Equals(Guid.Empty)) && !GetProfileId(ref profile))
                    {
                        return false;
                    }
                    // Records are stored under a folder for the profile id and keyed by the
                    // feature id, so each profile holds one record per feature.
                    retVal = _writer.Write(_util.GetFeatureStoragePath(item, profile.ProfileId.ToString()), item.Feature.Id.ToString(), item);
                    if (retVal)
                    {
                        // The cache is updated only after the write succeeds, so the cache never
                        // holds a record that failed to reach storage.
                        base.Add(profile.ProfileId, item);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(String.Format("{0}: {1}", ex, MethodBase.GetCurrentMethod().Name));
                return false;
            }
            return retVal;
        }

        public virtual bool Delete(RadiatorFanControl item)
        {
            bool retVal = false;
            try
            {
                if (item != null && item.Profile != null && !string.IsNullOrEmpty(item.Profile.ProfileId.ToString())
                    && item.Device != null && !string.IsNullOrEmpty(item.Device.Product_ID.ToString())
                    && _writer != null)
                {
                    // Delete uses the same path and key that Add and Set write to; the cache entry
                    // for the profile is removed only after storage confirms the delete.
                    retVal = _writer.Delete(_util.GetFeatureStoragePath(item, item.Profile.ProfileId.ToString()), item.Feature.Id.ToString());
                    if (retVal)
                    {
                        base.Delete(item.Profile.ProfileId);
                    }
                }
                else
                {
                    _logger.Error(String.Format("{0}: Invalid data.", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(String.Format("{0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
            return retVal;
        }

        public virtual bool Get(ref RadiatorFanControl item)
        {
            bool retVal = false;
            try
            {
                if ((item != null) && (item.Device != null)
                    && !string.IsNullOrEmpty(item.Device.Product_ID.ToString()) && (_writer != null))
                {
                    var profile = item.Profile;
                    // The item's device is attached to the profile first, so GetProfileId and the
                    // later reassignment of item.Device both work from the same device.
                    profile.Device = item.Device;
                    if (item.Profile.ProfileId == Guid.Empty)
                    {
                        GetProfileId(ref profile);
                    }
                    // The read may overwrite item through the ref, so the profile and device
                    // captured beforehand are put back on success.
                    retVal = _writer.Read(_util.GetFeatureStoragePath(item, profile.ProfileId.ToString()), item.Feature.Id.ToString(), ref item);
                    if (retVal)
                    {
                        item.Profile = profile;
                        item.Device = profile.Device;
                    }
                    else
                    {
                        _logger.Warn(string.Format("Failed to get {0} from storage. Adding default.", item.Feature.Name));
                        // With no logged-in user, defaults are returned only in memory: Automatic
                        // with zero fans, reported as success, neither written nor cached.
                        if (!_accounts.IsLoggedInUser())
                        {
                            item.Mode = FanMode.Automatic;
                            item.NumberOfFans = 0;
                            retVal = true;
                        }
                        else
                        {
                            // For a logged-in user, Add writes a record built from the default
                            // file or the built-in defaults, then the profile and device are
                            // restored on the item.
                            if (Add(ref item))
                            {
                                item.Profile = profile;
                                item.Device = profile.Device;
                                retVal = true;
                            }
                            else
                            {
                                _logger.Error(string.Format("Failed to add default profile for {0}.", item.Feature.Name));
                            }

                            if (!retVal)
                            {
                                return retVal;
                            }
                            // Caches the newly added record under its profile id so later lookups
                            // can find it.
                            base.Add(item.Profile.ProfileId, item);
                        }
                    }
                }
                else
                {
                    _logger.Error(string.Format("{0}: Invalid data.", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("{0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
            return retVal;
        }

        public virtual bool Set(RadiatorFanControl item)
        {
            bool retVal = false;
            try
            {
                if (item != null && item.Device != null && !string.IsNullOrEmpty(item.Device.Product_ID.ToString())
                    && _writer != null && _profile != null)
                {
                    var profile = item.Profile;
                    profile.Device = item.Device;
                    // Unlike Get, a failed profile lookup stops Set before anything is written.
                    if (item.Profile.ProfileId == Guid.Empty && !GetProfileId(ref profile))
                    {
                        return false;
                    }
                    retVal = _writer.Write(_util.GetFeatureStoragePath(item, profile.ProfileId.ToString()), item.Feature.Id.ToString(), item);
                    if (!retVal)
                    {
                        return retVal;
                    }
                    base.Set(item.Profile.ProfileId, item);
                    // The notification is raised only after both the storage write and the cache
                    // update have succeeded.
                    _notification?.Notify("alexareport");
                }
                else
                {
                    _logger.Error(string.Format("{0}: Invalid data.", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("{0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// Fills in ProfileId and Name from the configured profile resolver. Success depends on the
        /// resulting Name not being empty, so a profile that already carries a name counts as found
        /// even when the lookup fails.
        /// </summary>
        private bool GetProfileId(ref Profile item)
        {
            try
            {
                if (_profile == null)
                {
                    return false;
                }
                var temp = item;
                if (_profile.Get(ref temp))
                {
                    item.ProfileId = temp.ProfileId;
                    item.Name = temp.Name;
                }
                return item.Name.Length > 0;
            }
            catch (Exception ex)
            {
                _logger.Error(String.Format("{0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
        }
    }
}
