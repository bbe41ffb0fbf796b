/*
 * Defines the fan-control item: its target device, feature and profile, plus a mode (Automatic is
 * the only value) and a fan count.
 */
namespace Contract.Accessory.RadiatorFanControlLib
{
    using global::Common.ProfileLib;
    using Contract.Common;

    public enum FanMode
    {
        Automatic
    }

    public class RadiatorFanControl
    {
        public Device Device { get; set; }

        public Profile Profile { get; set; }

        public Feature Feature { get; set; }

        public FanMode Mode { get; set; }

        public int NumberOfFans { get; set; }
    }
}
