/*
 * Builds lookup tables that map integer option indices to localised display labels for mode
 * settings. Every property constructs a new Dictionary on each read, so each caller gets its own
 * copy and changes to it never reach other callers or later reads. Most labels come straight from
 * Localisation.StringTable. Two tables instead take a key or a label from ResourceLoader.GetInt,
 * and that value is fetched at read time. No state is shared between the properties, so they may
 * be read in any order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace FeatureActiLume.ViewModelDefaults
{
    [ExcludeFromCodeCoverage]
    public static class ActiLumeModeViewModelDefaults
    {
        /// <summary>
        /// Keys 0 to 6 are timer choices; key 7 selects the Disable label.
        /// </summary>
        public static Dictionary<int, string> HoldTimerValues => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.Twelve},
            {1,Localisation.StringTable.Thirteen},
            {2,Localisation.StringTable.Fifteen},
            {3,Localisation.StringTable.Nineteen},
            {4,Localisation.StringTable.Twenty},
            {5,Localisation.StringTable.Twentyone},
            {6,Localisation.StringTable.Twentytwo},
            {7,Localisation.StringTable.Disable},
        };

        /// <summary>
        /// The Disable entry's key is fetched from ResourceLoader.GetInt(20) while the dictionary
        /// is built. If it equals any of 0 to 6, the collection initializer's Add throws
        /// ArgumentException and reading this property fails.
        /// </summary>
        public static Dictionary<int, string> ProlongTimerValues => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.One},
            {1,Localisation.StringTable.Two},
            {2,Localisation.StringTable.Five},
            {3,Localisation.StringTable.Three},
            {4,Localisation.StringTable.Four},
            {5,Localisation.StringTable.Six},
            {6,Localisation.StringTable.Twentyfour},
            {ResourceLoader.GetInt(20),Localisation.StringTable.Disable},
        };

        public static Dictionary<int, string> SmartTimerValues => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.One},
            {1,Localisation.StringTable.Two},
            {2,Localisation.StringTable.Fifteen},
            {3,Localisation.StringTable.Twentyfour},
        };

        public static Dictionary<int, string> GraceTimerValues => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.Zero},
            {1,Localisation.StringTable.One},
            {2,Localisation.StringTable.Five},
            {3,Localisation.StringTable.Ten},
            {4,Localisation.StringTable.Fifteen},
            {5,Localisation.StringTable.Twentyfour},
        };

        public static Dictionary<int, string> LightStatusValues => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.Off},
            {1,Localisation.StringTable.On},
        };

        public static Dictionary<int, string> BackgroundLevels
        {
            get
            {
                // Key 0 is filled with Disable before the loop, so the generated levels start at
                // key 1 and never collide with it.
                var backgroundLevels = new Dictionary<int, string>
                {
                    {0,Localisation.StringTable.Disable}
                };

                // The loop runs for keys 1 through 7 inclusive, which gives eight entries in all
                // with Disable.
                for (var i = 1; i <= 7; i++)
                {
                    // Each label is the key multiplied by the step that ResourceLoader.GetInt(13)
                    // returns, fetched again on every pass; key 3, for instance, reads as three
                    // times that step. Formatting with the invariant culture keeps the text the
                    // same whatever the current culture is.
                    backgroundLevels.Add(i, (i * ResourceLoader.GetInt(13)).ToString(CultureInfo.InvariantCulture));
                }

                return backgroundLevels;
            }
        }

        public static Dictionary<int, string> RetentionTimes => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.Five},
            {1,Localisation.StringTable.Ten},
            {2,Localisation.StringTable.Fifteen},
            {3,Localisation.StringTable.ThirtyMinutes},
            {4,Localisation.StringTable.Sixty},
            {5,Localisation.StringTable.OneTwenty},
            {6,Localisation.StringTable.ThreeHundredAndSixty},
            {7,Localisation.StringTable.FiveHundredAndSixty},
        };

        public static Dictionary<int, string> LinkingOptions => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.LinkToAll},
            {1,Localisation.StringTable.LinkWithin},
            {2,Localisation.StringTable.Mimic},
        };

        public static Dictionary<int, string> OccupancyModes => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.PirAndWa},
            {1,Localisation.StringTable.Wa},
            {2,Localisation.StringTable.Pa},
        };

        public static Dictionary<int, string> DaylightRegulationOffsets => new Dictionary<int, string>
        {
            {0,Localisation.StringTable.Zero},
            {1,Localisation.StringTable.One},
            {2,Localisation.StringTable.Two},
            {3,Localisation.StringTable.Four},
            {4,Localisation.StringTable.Five},
            {5,Localisation.StringTable.Eight},
            {6,Localisation.StringTable.Fifteen},
            {7,Localisation.StringTable.Ten},
        };
    }
}
