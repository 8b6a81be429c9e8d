/*
 * Supplies the bounds and the value-to-label option tables for the wired mode settings. Every
 * number comes from ResourceLoader.GetInt by index and every label from StringDecoder.GetString by
 * id. Each member is a computed property, so each read calls the loaders again and each dictionary
 * getter builds a new Dictionary. Every minimum reads index 0 while the maximums read differing
 * indices, so a range is one Min paired with its matching Max. Several label ids recur across the
 * option tables.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults
{
    public static class ActiLumeWiredModeViewModelDefaults
    {

        /// <summary>
        /// The hold timer's maximum reads index 22, the same index as the smart timer's maximum, so
        /// those two ranges share their upper bound.
        /// </summary>
        public static int MinHoldTimer => ResourceLoader.GetInt(0);

        public static int MaxHoldTimer => ResourceLoader.GetInt(22);

        public static int MinProlongTimer => ResourceLoader.GetInt(0);

        /// <summary>
        /// The prolong timer's maximum reads its own index, 23, unlike the hold and smart timers.
        /// </summary>
        public static int MaxProlongTimer => ResourceLoader.GetInt(23);

        public static int MinSmartTimer => ResourceLoader.GetInt(0);

        public static int MaxSmartTimer => ResourceLoader.GetInt(22);

        public static Dictionary<int, string> LightStatusValues
        {
            get
            {
                // A new dictionary is built on each read, so a caller may add or remove entries
                // without changing what later reads return. The collection initializer calls Add,
                // which throws ArgumentException if two indices load the same integer, so the
                // loaded keys must stay distinct.
                var lightStatusValuesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27213) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27207) }
                };

                return lightStatusValuesDictionary;
            }
        }

        public static int MinBackgroundLevel => ResourceLoader.GetInt(0);

        public static int MaxBackgroundLevel => ResourceLoader.GetInt(21);

        public static int MinDwellTime => ResourceLoader.GetInt(0);

        public static int MaxDwellTime => ResourceLoader.GetInt(17);

        public static int MinCalibratedSetpoint => ResourceLoader.GetInt(0);

        public static int MaxCalibratedSetpoint => ResourceLoader.GetInt(19);


        /// <summary>
        /// The loaded int is narrowed to byte; in an unchecked context a value above 255 keeps only
        /// its low eight bits instead of failing.
        /// </summary>
        public static byte MinDaylightRegulationCutoff => (byte)ResourceLoader.GetInt(0);

        public static byte MaxDaylightRegulationCutoff => (byte)ResourceLoader.GetInt(24);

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

        public static Dictionary<int, string> GraceTimerValues
        {
            get
            {
                // Label 27284 opens this table and also RetentionTimes and
                // DaylightRegulationOffsets, and 27297, 27303 and 27322 recur in those tables too,
                // so changing one shared id here changes only this table's entry.
                var graceTimerValuesDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27284) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27321) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27303) },
                    { ResourceLoader.GetInt(5), StringDecoder.GetString(27297) },
                    { ResourceLoader.GetInt(8), StringDecoder.GetString(27322) },
                    { ResourceLoader.GetInt(7), StringDecoder.GetString(27327) }
                };

                return graceTimerValuesDictionary;
            }
        }

        public static Dictionary<int, string> RetentionTimes
        {
            get
            {

                // Eight entries keyed by indices 0, 2, 4, 5, 8, 7, 10 and 9.
                // DaylightRegulationOffsets reads the same key indices but maps some of them to
                // different labels.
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
       

        public static Dictionary<int, string> DaylightRegulationOffsets
        {
            get
            {
                // Labels 27591 and 27586 appear only in this table; the other six ids are shared
                // with the timer tables in this class.
                var daylightRegulationOffsetsDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27284) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27303) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27297) },
                    { ResourceLoader.GetInt(5), StringDecoder.GetString(27322) },
                    { ResourceLoader.GetInt(8), StringDecoder.GetString(27298) },
                    { ResourceLoader.GetInt(7), StringDecoder.GetString(27591) },
                    { ResourceLoader.GetInt(10), StringDecoder.GetString(27586) },
                    { ResourceLoader.GetInt(9), StringDecoder.GetString(27228) }
                };

                return daylightRegulationOffsetsDictionary;
            }
        }

        public static Dictionary<int, string> LinkingOptions
        {
            get
            {
                // Label 27165 here is the same id the scene dim behavior table uses for its second
                // entry.
                var linkingOptionsDictionary = new Dictionary<int, string>()
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27260) },
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27244) },
                    { ResourceLoader.GetInt(4), StringDecoder.GetString(27165) },
                };

                return linkingOptionsDictionary;
            }
        }
    

        /// <summary>
        /// The switch-on level reads maximum index 21, the same as the background level range, so
        /// the two share an upper bound.
        /// </summary>
        public static int MinSwitchOnLevel => ResourceLoader.GetInt(0);

        public static int MaxSwitchOnLevel => ResourceLoader.GetInt(21);
    }
}
