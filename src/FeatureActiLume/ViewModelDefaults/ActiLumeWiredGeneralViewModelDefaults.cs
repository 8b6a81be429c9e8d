/*
 * Supplies the option tables and setpoint bounds for the wired general settings, each table
 * mapping an integer option index to a localised label. Every member is recomputed on each read,
 * so callers receive new dictionaries and ResourceLoader values as they are at that moment.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Localisation;

namespace FeatureActiLume.ViewModelDefaults
{
    using StringTable = Localisation.StringTable;

    [ExcludeFromCodeCoverage]
    public static class ActiLumeWiredGeneralViewModelDefaults
    {
        public static Dictionary<int, string> Configurations => new Dictionary<int, string>
        {
            {0, StringTable.DefaultOption},
            {1, StringTable.ForceDisableLocaldim},
            {2, StringTable.Forceable},
        };

        public static Dictionary<int, string> IrChannels => new Dictionary<int, string>
        {
            {0,StringTable.ChannelOne},
            {1,StringTable.ChannelTwo},
            {2,StringTable.ChannelThree},
            {3,StringTable.ChannelFour},
            {4,StringTable.ChannelFive},
            {5,StringTable.ChannelSix},
            {6,StringTable.ChannelSeven }
        };

        public static Dictionary<int, string> Regions => new Dictionary<int, string>
        {
            { 0, StringTable.Americas},
            { 1, StringTable.EmeaAnz },
        };

        public static Dictionary<int, string> OccupancyModes => new Dictionary<int, string>
        {
            { 0, StringTable.UseIrLinker},
            { 1, StringTable.AverageBasedMotionDetect },
            { 2, StringTable.UseOccupancyDimmer },
        };

        /// <summary>
        /// Only keys 0 and 2 exist, so looking up key 1 finds nothing and the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, string> PresenceSensorSensitivityValues => new Dictionary<int, string>
        {
            { 0, StringTable.PresenceSensorSensitivityLow },
            { 2, StringTable.PresenceSensorSensitivityHigh },
        };

        /// <summary>
        /// The calibrated setpoint range runs from 0 up to whatever ResourceLoader.GetInt(19)
        /// returns on each read.
        /// </summary>
        public static int MinCalibratedSetpoint => 0;

        public static int MaxCalibratedSetpoint => ResourceLoader.GetInt(19);

        /// <summary>
        /// Keys start at 1 here, and there is no entry for key 0.
        /// </summary>
        public static Dictionary<int, string> NightModeHoldTimes => new Dictionary<int, string>
        {
            {1, StringTable.One},
            {2, StringTable.Two},
            {3, StringTable.Three},
            {4, StringTable.Ten},
            {5, StringTable.Eight},
            {6, StringTable.Seventeen},
            {7, StringTable.Five},
            {8, StringTable.Six},
        };

        public static Dictionary<int, string> NightModeBackgroundLevels => new Dictionary<int, string>
        {
            {0, StringTable.Zero},
            {1, StringTable.Five},
            {2, StringTable.Ten},
            {3, StringTable.Fifteen},
            {4, StringTable.Twenty},
            {5, StringTable.TwentyFive},
            {6, StringTable.Thirty},
            {7, StringTable.Thirty5},
        };

        /// <summary>
        /// As in the mode prolong table, the last key comes from ResourceLoader.GetInt(20). It must
        /// differ from 0 to 6, or Add throws ArgumentException while the dictionary is built.
        /// </summary>
        public static Dictionary<int, string> NightModeProlongTimes => new Dictionary<int, string>
        {
            {0, StringTable.Zero},
            {1, StringTable.One},
            {2, StringTable.Five},
            {3, StringTable.Two},
            {4, StringTable.Thirty},
            {5, StringTable.Three},
            {6, StringTable.Four},
            {ResourceLoader.GetInt(20), StringTable.TwentyFour}
        };
    }
}
