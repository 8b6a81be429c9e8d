using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults
{
    /// <summary>
    /// Defaults for the wireless general settings screen.
    /// </summary>
    public static class ActiLumeWirelessGeneralViewModelDefaults
    {
        /// <summary>
        /// The keys must be distinct, or reading this property throws ArgumentException. The
        /// entries are listed in display order rather than key order.
        /// </summary>
        public static Dictionary<int, string> IrChannels
        {
            get
            {
                var irChannelsDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27359) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27351) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27347) },
                    { ResourceLoader.GetInt(5), StringDecoder.GetString(27345) },
                    { ResourceLoader.GetInt(8), StringDecoder.GetString(26923) },
                    { ResourceLoader.GetInt(7), StringDecoder.GetString(26921) },
                    { ResourceLoader.GetInt(10), StringDecoder.GetString(27349) }
                };

                return irChannelsDictionary;
            }
        }

        /// <summary>
        /// The wireless general feature has no enabled switch.
        /// </summary>
        public static bool HasEnabled => false;

        /// <summary>
        /// The mode when the device lists no available modes; the model then has no mode range of
        /// its own, so this is the value an unset mode holds.
        /// </summary>
        public static int Mode => 0;

        /// <summary>
        /// The starting values below are the lowest of their ranges.
        /// </summary>
        public static int Region => MinRegion;

        public static int CalibratedSetpoint => MinCalibratedSetpoint;

        public static int SetpointCorrectionFactor => MinSetpointCorrectionFactor;

        public static bool BurnIn => false;

        public static int MinRegion => ResourceLoader.GetInt(0);

        public static int MaxRegion => ResourceLoader.GetInt(2);

        /// <summary>
        /// The calibrated setpoint bounds use the same resources as the wired mode screen. A change
        /// there should be mirrored here.
        /// </summary>
        public static int MinCalibratedSetpoint => ResourceLoader.GetInt(0);

        public static int MaxCalibratedSetpoint => ResourceLoader.GetInt(19);

        /// <summary>
        /// The correction factor bounds come from separate resources. Min must not exceed Max for
        /// the range control to offer any value.
        /// </summary>
        public static int MinSetpointCorrectionFactor => ResourceLoader.GetInt(25);

        public static int MaxSetpointCorrectionFactor => ResourceLoader.GetInt(21);

        /// <summary>
        /// A new instance is built on each read, so caller edits stay local.
        /// </summary>
        public static Dictionary<int, string> OccupancyModeOverrideValues
        {
            get
            {
                var occupancyModeOverrideValuesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27857)},
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27438) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27864) }
                };

                return occupancyModeOverrideValuesDictionary;
            }
        }
    }
}
