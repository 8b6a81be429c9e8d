namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="ActiLumeModeDaliZentevikDefaults_1_0" />.
    /// </summary>
    public class ActiLumeModeDaliZentevikDefaults_1_0 : IActiLumeModeDeviceSpecificDefaults
    {
        #region Methods

        /// <summary>
        /// The GetHoldTimer.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetHoldTimer(int mode)
        {
            return ResourceLoader.GetInt(5);
        }

        /// <summary>
        /// The GetGraceTimer.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetGraceTimer(int mode)
        {
            return ResourceLoader.GetInt(4);
        }

        /// <summary>
        /// The GetRetentionTime.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetRetentionTime(int mode)
        {
            return ResourceLoader.GetInt(2);
        }

        /// <summary>
        /// The GetGraceFading.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool GetGraceFading(int mode)
        {
            return ResourceLoader.GetInt(2) != 0;
        }

        /// <summary>
        /// The GetGroupBasedLinkingValues.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="int[]"/>.</returns>
        public int[] GetGroupBasedLinkingValues(int mode)
        {
            // The table is rebuilt on every call, so each call returns a fresh array the caller
            // may change without affecting later calls. Add throws ArgumentException if two keys
            // load to the same mode value, so the mode keys must stay distinct.
            Dictionary<int, int[]> defaults = new Dictionary<int, int[]>();
            defaults.Add(ResourceLoader.GetInt(2), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(4), CreateValues(4, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(5), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(8), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(7), CreateValues(4, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(10), CreateValues(4, 2, 2));
            defaults.Add(ResourceLoader.GetInt(9), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(11), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(12), CreateValues(4, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(13), CreateValues(4, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(14), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(15), CreateValues(4, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(3), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(16), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(17), CreateValues(4));
            defaults.Add(ResourceLoader.GetInt(18), CreateValues(4));
            // A mode with no entry throws KeyNotFoundException rather than returning a default.
            return defaults[mode];
        }

        /// <summary>
        /// The GetDaylightOverride.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <param name="group">The group<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool GetDaylightOverride(int mode, int group)
        {
            // Each row is a per-group flag array of loaded length GetInt(7). Groups not listed in
            // a row default to false.
            Dictionary<int, bool[]> defaults = new Dictionary<int, bool[]>();
            defaults.Add(ResourceLoader.GetInt(2), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(4), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(5), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(8), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(7), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(10), CreateFlags(7, 2, 2));
            defaults.Add(ResourceLoader.GetInt(9), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(11), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(12), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(13), CreateFlags(7, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(14), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(15), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(3), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(16), CreateFlags(7));
            defaults.Add(ResourceLoader.GetInt(17), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(18), CreateFlags(7, 0, 2));
            // Throws KeyNotFoundException for an unknown mode and IndexOutOfRangeException for a
            // group outside the row length.
            return defaults[mode][group];
        }

        /// <summary>
        /// The GetDaylightSwitching.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <param name="group">The group<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool GetDaylightSwitching(int mode, int group)
        {
            // Most modes share one pattern; the rows for keys 5 and 10 additionally set a second
            // group.
            Dictionary<int, bool[]> defaults = new Dictionary<int, bool[]>();
            defaults.Add(ResourceLoader.GetInt(2), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(4), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(5), CreateFlags(7, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(8), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(7), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(10), CreateFlags(7, 0, 2, 2, 2));
            defaults.Add(ResourceLoader.GetInt(9), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(11), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(12), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(13), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(14), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(15), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(3), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(16), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(17), CreateFlags(7, 0, 2));
            defaults.Add(ResourceLoader.GetInt(18), CreateFlags(7, 0, 2));
            return defaults[mode][group];
        }

        /// <summary>
        /// The GetDaylightRegulationOffset.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <param name="group">The group<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetDaylightRegulationOffset(int mode, int group)
        {
            // Every row sets the slot at key 2 to the value at key 8. Modes then differ only in
            // the value, if any, placed at slot key 4, and all other groups are 0.
            Dictionary<int, int[]> defaults = new Dictionary<int, int[]>();
            defaults.Add(ResourceLoader.GetInt(2), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(4), CreateValues(7, 2, 8, 4, 4));
            defaults.Add(ResourceLoader.GetInt(5), CreateValues(7, 2, 8));
            defaults.Add(ResourceLoader.GetInt(8), CreateValues(7, 2, 8, 4, 9));
            defaults.Add(ResourceLoader.GetInt(7), CreateValues(7, 2, 8, 4, 9));
            defaults.Add(ResourceLoader.GetInt(10), CreateValues(7, 2, 8));
            defaults.Add(ResourceLoader.GetInt(9), CreateValues(7, 2, 8));
            defaults.Add(ResourceLoader.GetInt(11), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(12), CreateValues(7, 2, 8, 4, 4));
            defaults.Add(ResourceLoader.GetInt(13), CreateValues(7, 2, 8, 4, 4));
            defaults.Add(ResourceLoader.GetInt(14), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(15), CreateValues(7, 2, 8, 4, 4));
            defaults.Add(ResourceLoader.GetInt(3), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(16), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(17), CreateValues(7, 2, 8, 4, 10));
            defaults.Add(ResourceLoader.GetInt(18), CreateValues(7, 2, 8, 4, 10));
            return defaults[mode][group];
        }

        /// <summary>
        /// The defaults below are not in this device's tables: each is the lowest value of its
        /// parameter's range in the mode view model, and false for a flag, so applying defaults
        /// leaves those parameters as constructed.
        /// </summary>
        /// <param name="mode">The mode<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetProlongTimer(int mode)
        {
            return ActiLumeModeViewModelDefaults.ProlongTimerValues.Keys.Min();
        }

        public int GetSmartTimer(int mode)
        {
            return ActiLumeModeViewModelDefaults.SmartTimerValues.Keys.Min();
        }

        public int GetLightStatus(int mode)
        {
            return ActiLumeModeViewModelDefaults.LightStatusValues.Keys.Min();
        }

        public int GetBackgroundLevel(int mode)
        {
            return ActiLumeModeViewModelDefaults.BackgroundLevels.Keys.Min();
        }

        /// <summary>
        /// One value for each of the view model's 16 mode-based linking entries.
        /// </summary>
        public int[] GetModeBasedLinkingValues(int mode)
        {
            return Enumerable.Repeat(ActiLumeModeViewModelDefaults.LinkingOptions.Keys.Min(), 16).ToArray();
        }

        public int GetOccupancyMode(int mode, int group)
        {
            return ActiLumeModeViewModelDefaults.OccupancyModes.Keys.Min();
        }

        public bool GetActivateDaylightRegulation(int mode, int group)
        {
            return false;
        }

        public bool GetDaylightRegulation(int mode, int group)
        {
            return false;
        }

        /// <summary>
        /// Creates an <see cref="int"/> array of the loaded length and fills the given index/value pairs.
        /// </summary>
        /// <param name="length">The length key<see cref="int"/>.</param>
        /// <param name="indexValuePairs">The index and value keys<see cref="int[]"/>.</param>
        /// <returns>The <see cref="int[]"/>.</returns>
        private static int[] CreateValues(int length, params int[] indexValuePairs)
        {
            // Every argument is a resource key, not a literal: the length, each index and each
            // value all go through ResourceLoader. For example, CreateValues(4, 0, 2) yields an
            // array of length GetInt(4) whose slot GetInt(0) holds GetInt(2), and every other slot
            // stays 0.
            int[] values = new int[ResourceLoader.GetInt(length)];
            // Arguments are read as (index key, value key) pairs. A trailing unpaired key is
            // ignored, a later pair for the same index overwrites an earlier one, and an index
            // outside the array throws IndexOutOfRangeException.
            for (int i = 0; i + 1 < indexValuePairs.Length; i += 2)
            {
                values[ResourceLoader.GetInt(indexValuePairs[i])] = ResourceLoader.GetInt(indexValuePairs[i + 1]);
            }

            return values;
        }

        /// <summary>
        /// Creates a <see cref="bool"/> array of the loaded length and fills the given index/value pairs.
        /// </summary>
        /// <param name="length">The length key<see cref="int"/>.</param>
        /// <param name="indexValuePairs">The index and value keys<see cref="int[]"/>.</param>
        /// <returns>The <see cref="bool[]"/>.</returns>
        private static bool[] CreateFlags(int length, params int[] indexValuePairs)
        {
            // Same pairing rules as CreateValues. Slots not named by a pair stay false, and a slot
            // is true when its loaded value is non-zero.
            bool[] flags = new bool[ResourceLoader.GetInt(length)];
            for (int i = 0; i + 1 < indexValuePairs.Length; i += 2)
            {
                flags[ResourceLoader.GetInt(indexValuePairs[i])] = ResourceLoader.GetInt(indexValuePairs[i + 1]) != 0;
            }

            return flags;
        }
        #endregion
    }
}
