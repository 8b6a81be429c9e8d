/*
 * Supplies fixed lookup tables and bounds for a general settings view, each table mapping a stored
 * integer code to the text shown for it. Every table property builds and returns a new Dictionary
 * on each read, so a caller may change its copy without affecting later reads or other callers. No
 * state is shared between members and none needs to be called first. The only numeric bounds are
 * the two setpoint properties, fixed at 0 and 18.
 */
using System.Collections.Generic;
using System.Globalization;

namespace FeatureActiLume.ViewModelDefaults
{
    public static class ActiLumeGeneralViewModelDefaults
    {
        /// <summary>
        /// The general feature has no enabled switch.
        /// </summary>
        public static bool HasEnabled => false;

        /// <summary>
        /// Codes 0 to 2 only; indexing with any other code throws KeyNotFoundException, while
        /// TryGetValue returns false.
        /// </summary>
        public static Dictionary<int, string> Configurations
        {
            get
            {
                // A new instance is made on every read, so two reads give equal but separate
                // dictionaries.
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                configurationList.Add(0, "Loose Key Switch");
                configurationList.Add(1, "Push Button Switch");
                configurationList.Add(2, "Auto Sensor");
                return configurationList;
            }
        }

        /// <summary>
        /// Code 0 means off, and codes 1 to 6 map to their own digit as text.
        /// </summary>
        public static Dictionary<int, string> IrChannels
        {
            get
            {
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                configurationList.Add(0, "Off");
                configurationList.Add(1, "1");
                configurationList.Add(2, "2");
                configurationList.Add(3, "3");
                configurationList.Add(4, "4");
                configurationList.Add(5, "5");
                configurationList.Add(6, "6");
                return configurationList;
            }
        }

        public static Dictionary<int, string> Regions
        {
            get
            {
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                configurationList.Add(0, "No Region");
                configurationList.Add(1, "Region 1");
                return configurationList;
            }
        }

        /// <summary>
        /// Keys are not contiguous: 7 and 8 are absent, so a stored value must be looked up, not
        /// used as an index.
        /// </summary>
        public static Dictionary<int, string> FadeTimes
        {
            get
            {
                // For example, a stored 9 looks up "10 secs", while a stored 7 finds no entry.
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                configurationList.Add(0, "0.0 sec");
                configurationList.Add(1, "0.5 sec");
                configurationList.Add(2, "1 sec");
                configurationList.Add(3, "1.5 secs");
                configurationList.Add(4, "2 secs");
                configurationList.Add(5, "3 secs");
                configurationList.Add(6, "5 secs");
                configurationList.Add(9, "10 secs");
                configurationList.Add(10, "20 secs");
                configurationList.Add(11, "30 secs");
                configurationList.Add(12, "1 min");
                configurationList.Add(13, "2 mins");
                configurationList.Add(14, "3 mins");
                configurationList.Add(15, "4 mins");
                configurationList.Add(16, "5 mins");
                configurationList.Add(17, "10 mins");
                return configurationList;
            }
        }

        public static Dictionary<int, string> Modes
        {
            get
            {
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                // Builds keys 1 through 18, each mapped to its own number as text, with no key 0;
                // InvariantCulture keeps that text the same whatever the current culture.
                for (int tableCount = 1; tableCount <= 18; tableCount += 1)
                    configurationList.Add(tableCount, tableCount.ToString(CultureInfo.InvariantCulture));

                return configurationList;
            }
        }

        public static Dictionary<int, string> OccupancyModes
        {
            get
            {
                // Code 1 maps to the text "N/A" rather than to a mode name.
                Dictionary<int, string> configurationList = new Dictionary<int, string>();
                configurationList.Add(0, "Override Always");
                configurationList.Add(1, "N/A");
                configurationList.Add(2, "Low End Trim");
                return configurationList;
            }
        }

        public static int MinCalibratedSetpoint
        {
            get { return 0; }
        }

        public static int MaxCalibratedSetpoint
        {
            get { return 18; }
        }

    }
}
