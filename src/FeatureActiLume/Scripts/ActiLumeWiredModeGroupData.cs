/*
 * Holds one group's wired-mode settings as private fields behind internal properties that store
 * and return values unchanged. Three settings are bools and three are ints, and setting one never
 * changes another. Only code in the same assembly can use these properties, although the class is
 * public.
 */
namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Per-group settings for a wired mode. Like the general data, setters accept any value,
    /// including a negative offset or switch-on level.
    /// </summary>
    public class ActiLumeWiredModeGroupData
    {
        private int occupancyMode;

        /// <summary>
        /// The three daylight flags are separate fields rather than one choice, so override,
        /// switching and regulation can all be true at once.
        /// </summary>
        private bool daylightOverride;

        private bool daylightSwitching;

        private bool daylightRegulation;

        private int daylightOffset;

        private int switchOnLevel;

        /// <summary>
        /// OccupancyMode is kept as a raw int; nothing here limits it to a set of named modes.
        /// </summary>
        internal int OccupancyMode
        {
            get
            {
                return this.occupancyMode;
            }
            set
            {
                this.occupancyMode = value;
            }
        }

        internal bool DaylightOverride
        {
            get
            {
                return this.daylightOverride;
            }
            set
            {
                this.daylightOverride = value;
            }
        }

        internal bool DaylightSwitching
        {
            get
            {
                return this.daylightSwitching;
            }
            set
            {
                this.daylightSwitching = value;
            }
        }

        internal bool DaylightRegulation
        {
            get
            {
                return this.daylightRegulation;
            }
            set
            {
                this.daylightRegulation = value;
            }
        }

        internal int DaylightOffset
        {
            get
            {
                return this.daylightOffset;
            }
            set
            {
                this.daylightOffset = value;
            }
        }

        internal int SwitchOnLevel
        {
            get
            {
                return this.switchOnLevel;
            }
            set
            {
                this.switchOnLevel = value;
            }
        }
    }
}
