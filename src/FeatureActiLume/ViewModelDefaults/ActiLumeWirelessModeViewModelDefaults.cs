/*
 * Supplies the wireless mode option tables and Min/Max bounds, reloading every value and label
 * through ResourceLoader and StringDecoder on each read. The tables and bounds repeat the wired
 * mode defaults, reading the same indices and label ids. They are separate properties, though, so
 * editing one class leaves the other unchanged.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults
{
    public static class ActiLumeWirelessModeViewModelDefaults
    {
        public static Dictionary<int, string> LightStatusValues
        {
            get
            {
                // A new dictionary is built on each read. If two indices load the same integer,
                // the initializer's Add throws ArgumentException.
                var lightStatusValuesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27213) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27207) }
                };

                return lightStatusValuesDictionary;
            }
        }

        public static Dictionary<int, string> OccupancyModes
        {
            get
            {
                var occupancyModesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27199) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27178) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27140) }
                };

                return occupancyModesDictionary;
            }
        }

        /// <summary>
        /// Has the same eight key indices and labels as the wired RetentionTimes table, but under a
        /// singular name.
        /// </summary>
        public static Dictionary<int, string> RetentionTime
        {
            get
            {
                var retentionTimesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27284) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27297) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27298) },
                    { ResourceLoader.GetInt(5), StringDecoder.GetString(27228) },
                    { ResourceLoader.GetInt(8), StringDecoder.GetString(27217) },
                    { ResourceLoader.GetInt(7), StringDecoder.GetString(27227) },
                    { ResourceLoader.GetInt(10), StringDecoder.GetString(27221) },
                    { ResourceLoader.GetInt(9), StringDecoder.GetString(27248) }
                };

                return retentionTimesDictionary;
            }
        }

        /// <summary>
        /// The maximums here read indices 22, 23, 21 and 19, the same indices as the wired hold,
        /// prolong, background and setpoint bounds.
        /// </summary>
        public static int MinHoldTimer => ResourceLoader.GetInt(0);

        public static int MaxHoldTimer => ResourceLoader.GetInt(22);

        public static int MinProlongTimer => ResourceLoader.GetInt(0);

        public static int MaxProlongTimer => ResourceLoader.GetInt(23);

        public static int MinBackgroundLevel => ResourceLoader.GetInt(0);

        public static int MaxBackgroundLevel => ResourceLoader.GetInt(21);

        public static int MinCalibratedSetpoint => ResourceLoader.GetInt(0);

        public static int MaxCalibratedSetpoint => ResourceLoader.GetInt(19);
    }
}
