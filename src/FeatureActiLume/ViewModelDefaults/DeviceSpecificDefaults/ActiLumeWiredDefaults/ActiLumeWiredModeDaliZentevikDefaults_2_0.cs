/*
 * Maps a device mode number, and for some settings a group index, to the default value of each
 * wired-mode setting, with every constant read through ResourceLoader.GetInt rather than written
 * inline. Scalar settings are picked by if-chains in which the first matching test wins. Per-group
 * settings are built as a dictionary of arrays keyed by mode and then indexed by group. No state
 * is kept between calls: each table method rebuilds its dictionary on every call, so the methods
 * can be called in any order and any array returned belongs to the caller. A few settings skip the
 * device tables and return the lowest value allowed by ActiLumeWiredModeViewModelDefaults.
 */
using System.Collections.Generic;
using System.Linq;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
    /// <summary>
    /// GetRetentionTime is the only virtual member, so a subclass can replace that one rule and
    /// inherit all the others unchanged.
    /// </summary>
    public class ActiLumeWiredModeDaliZentevikDefaults_2_0 : IActiLumeWiredModeDeviceSpecificDefaults
    {
        /// <summary>
        /// There are three outcomes. The pair GetInt(39)/GetInt(40) gets one hold time and the pair
        /// GetInt(41)/GetInt(1) another. Every other mode, including one no table knows, gets the
        /// fallback, so this method never throws on an unlisted mode.
        /// </summary>
        public int GetHoldTimer(int mode)
        {
            if (mode == ResourceLoader.GetInt(39) || mode == ResourceLoader.GetInt(40))
            {
                return ResourceLoader.GetInt(4);
            }
            if (mode == ResourceLoader.GetInt(41) || mode == ResourceLoader.GetInt(1))
            {
                return ResourceLoader.GetInt(5);
            }
            return ResourceLoader.GetInt(17);
        }

        /// <summary>
        /// The mode argument is not read, so every mode gets the same grace timer.
        /// </summary>
        public int GetGraceTimer(int mode) => ResourceLoader.GetInt(4);

        /// <summary>
        /// The equality tests run before the range test, but both branches return GetInt(2). A mode
        /// that passes either test gets that value, and every other mode gets GetInt(0).
        /// </summary>
        public int GetLightStatus(int mode)
        {
            if (mode == ResourceLoader.GetInt(10)
                || mode == ResourceLoader.GetInt(9)
                || mode == ResourceLoader.GetInt(13))
            {
                return ResourceLoader.GetInt(2);
            }
            // The range is inclusive at both ends and uses the same bounds as GetRetentionTime, so
            // changing it here alone makes the two methods disagree about which modes lie inside
            // it.
            if (mode >= ResourceLoader.GetInt(39) && mode <= ResourceLoader.GetInt(1))
            {
                return ResourceLoader.GetInt(2);
            }
            return ResourceLoader.GetInt(0);
        }

        /// <summary>
        /// This is the reverse of the range branch in GetLightStatus: modes inside the inclusive
        /// GetInt(39)..GetInt(1) range get GetInt(0), and all others get GetInt(2).
        /// </summary>
        public virtual int GetRetentionTime(int mode)
        {
            if (mode >= ResourceLoader.GetInt(39) && mode <= ResourceLoader.GetInt(1))
            {
                return ResourceLoader.GetInt(0);
            }
            return ResourceLoader.GetInt(2);
        }

        public int GetBackgroundLevel(int mode)
        {
            // The lists are checked in order and the first match returns. If a mode number
            // appeared in two lists, only the earlier list counts, and modes matching none fall
            // through to GetInt(13).
            if (mode == ResourceLoader.GetInt(4)
                || mode == ResourceLoader.GetInt(7)
                || mode == ResourceLoader.GetInt(10)
                || mode == ResourceLoader.GetInt(12)
                || mode == ResourceLoader.GetInt(15))
            {
                return ResourceLoader.GetInt(42);
            }
            if (mode == ResourceLoader.GetInt(39) || mode == ResourceLoader.GetInt(40))
            {
                return ResourceLoader.GetInt(24);
            }
            if (mode == ResourceLoader.GetInt(41) || mode == ResourceLoader.GetInt(1))
            {
                return ResourceLoader.GetInt(43);
            }
            return ResourceLoader.GetInt(13);
        }

        /// <summary>
        /// The mode is ignored. The result is true exactly when GetInt(2) is nonzero, the same test
        /// CreateFlags uses to set a flag.
        /// </summary>
        public bool GetGraceFading(int mode)
        {
            return ResourceLoader.GetInt(2) != 0;
        }

        /// <summary>
        /// Like GetGraceTimer, this value does not depend on the mode.
        /// </summary>
        public int GetDwellTime(int mode) => ResourceLoader.GetInt(0);

        /// <summary>
        /// The tests run in a fixed order: the single mode GetInt(7), then a six-mode list, then a
        /// four-mode list, then a fallback for any other mode.
        /// </summary>
        public int GetCalibratedSetpoint(int mode)
        {
            if (mode == ResourceLoader.GetInt(7))
            {
                return ResourceLoader.GetInt(44);
            }
            if (mode == ResourceLoader.GetInt(10)
                || mode == ResourceLoader.GetInt(11)
                || mode == ResourceLoader.GetInt(13)
                || mode == ResourceLoader.GetInt(14)
                || mode == ResourceLoader.GetInt(39)
                || mode == ResourceLoader.GetInt(40))
            {
                return ResourceLoader.GetInt(39);
            }
            if (mode == ResourceLoader.GetInt(9)
                || mode == ResourceLoader.GetInt(12)
                || mode == ResourceLoader.GetInt(41)
                || mode == ResourceLoader.GetInt(1))
            {
                return ResourceLoader.GetInt(22);
            }
            return ResourceLoader.GetInt(38);
        }

        /// <summary>
        /// Returns the whole per-group array for one mode rather than one entry. Unlike the scalar
        /// methods, a mode that is not a key makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public int[] GetGroupBasedLinkingValues(int mode)
        {
            // The dictionary is rebuilt on every call, so each call returns a new array, and a
            // caller may change it without affecting later results.
            Dictionary<int, int[]> linking = new Dictionary<int, int[]>();
            // new int[GetInt(4)] is an all-zero array with the same length that CreateValues is
            // given for the filled entries, so every mode's array has that one length.
            linking.Add(ResourceLoader.GetInt(2), new int[ResourceLoader.GetInt(4)]);
            // CreateValues takes a length followed by index/value pairs. Here position GetInt(0)
            // gets GetInt(2), position GetInt(2) gets GetInt(2), and the rest stay zero.
            linking.Add(ResourceLoader.GetInt(4), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(0), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(5), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(8), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(7), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(0), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            // Only one index/value pair is given here: position GetInt(2) receives GetInt(2).
            linking.Add(ResourceLoader.GetInt(10), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(9), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(11), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(12), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(0), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(13), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(0), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(14), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(15), CreateValues(ResourceLoader.GetInt(4), ResourceLoader.GetInt(0), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(3), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(16), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(17), new int[ResourceLoader.GetInt(4)]);
            linking.Add(ResourceLoader.GetInt(18), new int[ResourceLoader.GetInt(4)]);
            // Adds an all-zero array for each key from GetInt(45) to GetInt(33) inclusive,
            // stepping by GetInt(2). Dictionary.Add throws ArgumentException on a repeated key, so
            // this range must not produce a key added above.
            for (int key = ResourceLoader.GetInt(45); key <= ResourceLoader.GetInt(33); key += ResourceLoader.GetInt(2)) linking.Add(key, new int[ResourceLoader.GetInt(4)]);

            return linking[mode];
        }

        /// <summary>
        /// Each mode maps to a flag array of length GetInt(7), with true at the listed group
        /// positions. An unknown mode throws KeyNotFoundException, and a group outside 0 to
        /// GetInt(7) minus one throws IndexOutOfRangeException.
        /// </summary>
        public bool GetDaylightOverride(int mode, int group)
        {
            Dictionary<int, bool[]> linking = new Dictionary<int, bool[]>();
            // CreateFlags with arguments sets those group positions. CreateFlags() with no
            // arguments gives all false.
            linking.Add(ResourceLoader.GetInt(2), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(4), CreateFlags());
            linking.Add(ResourceLoader.GetInt(5), CreateFlags());
            linking.Add(ResourceLoader.GetInt(8), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(7), CreateFlags());
            linking.Add(ResourceLoader.GetInt(10), CreateFlags(ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(9), CreateFlags());
            linking.Add(ResourceLoader.GetInt(11), CreateFlags());
            linking.Add(ResourceLoader.GetInt(12), CreateFlags());
            linking.Add(ResourceLoader.GetInt(13), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(14), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(15), CreateFlags());
            linking.Add(ResourceLoader.GetInt(3), CreateFlags());
            linking.Add(ResourceLoader.GetInt(16), CreateFlags());
            linking.Add(ResourceLoader.GetInt(17), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(18), CreateFlags(ResourceLoader.GetInt(0)));

            // The generated keys come from two loops placed around the four explicit keys
            // GetInt(39), GetInt(40), GetInt(41) and GetInt(1). Neither loop may produce one of
            // those four, or Add throws.
            for (int key = ResourceLoader.GetInt(45); key <= ResourceLoader.GetInt(46); key += ResourceLoader.GetInt(2)) linking.Add(key, CreateFlags());

            linking.Add(ResourceLoader.GetInt(39), CreateFlags());
            linking.Add(ResourceLoader.GetInt(40), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(41), CreateFlags());
            linking.Add(ResourceLoader.GetInt(1), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));

            for (int key = ResourceLoader.GetInt(47); key <= ResourceLoader.GetInt(33); key += ResourceLoader.GetInt(2)) linking.Add(key, CreateFlags());

            return linking[mode][group];
        }

        /// <summary>
        /// This has the same key layout as GetDaylightOverride and differs only in which group
        /// positions are set. Keeping the two key sets aligned keeps the same modes valid for both
        /// methods.
        /// </summary>
        public bool GetDaylightSwitching(int mode, int group)
        {
            Dictionary<int, bool[]> linking = new Dictionary<int, bool[]>();
            linking.Add(ResourceLoader.GetInt(2), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(4), CreateFlags(ResourceLoader.GetInt(0)));
            // Two group positions are set here, GetInt(0) and GetInt(2). Most of the explicit
            // entries above and below set only GetInt(0).
            linking.Add(ResourceLoader.GetInt(5), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(8), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(7), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(10), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(9), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(11), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(12), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(13), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(14), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(15), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(3), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(16), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(17), CreateFlags(ResourceLoader.GetInt(0)));
            linking.Add(ResourceLoader.GetInt(18), CreateFlags(ResourceLoader.GetInt(0)));

            // Keys in this range get all-false flags, as in GetDaylightOverride.
            for (int key = ResourceLoader.GetInt(45); key <= ResourceLoader.GetInt(46); key += ResourceLoader.GetInt(2)) linking.Add(key, CreateFlags());

            linking.Add(ResourceLoader.GetInt(39), CreateFlags());
            linking.Add(ResourceLoader.GetInt(40), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));
            linking.Add(ResourceLoader.GetInt(41), CreateFlags());
            linking.Add(ResourceLoader.GetInt(1), CreateFlags(ResourceLoader.GetInt(0), ResourceLoader.GetInt(2)));

            for (int key = ResourceLoader.GetInt(47); key <= ResourceLoader.GetInt(33); key += ResourceLoader.GetInt(2)) linking.Add(key, CreateFlags());

            return linking[mode][group];
        }

        /// <summary>
        /// Returns per-group integer offsets. Each array is built by CreateValues with length
        /// GetInt(7), and every position not named in a pair stays zero.
        /// </summary>
        public int GetDaylightRegulationOffset(int mode, int group)
        {
            Dictionary<int, int[]> linking = new Dictionary<int, int[]>();
            // There are two index/value pairs: position GetInt(2) gets GetInt(8), and position
            // GetInt(4) gets GetInt(10).
            linking.Add(ResourceLoader.GetInt(2), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            linking.Add(ResourceLoader.GetInt(4), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(4)));
            // Only the first pair is given, so position GetInt(4) stays zero for this mode.
            linking.Add(ResourceLoader.GetInt(5), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8)));
            linking.Add(ResourceLoader.GetInt(8), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(9)));
            linking.Add(ResourceLoader.GetInt(7), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(9)));
            linking.Add(ResourceLoader.GetInt(10), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8)));
            linking.Add(ResourceLoader.GetInt(9), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8)));
            linking.Add(ResourceLoader.GetInt(11), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            linking.Add(ResourceLoader.GetInt(12), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(4)));
            linking.Add(ResourceLoader.GetInt(13), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(4)));
            linking.Add(ResourceLoader.GetInt(14), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            linking.Add(ResourceLoader.GetInt(15), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(4)));
            linking.Add(ResourceLoader.GetInt(3), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            linking.Add(ResourceLoader.GetInt(16), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            linking.Add(ResourceLoader.GetInt(17), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(2), ResourceLoader.GetInt(8), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));
            // The single pair here is (GetInt(4), GetInt(10)), so position GetInt(2) stays zero,
            // unlike every other explicit entry.
            linking.Add(ResourceLoader.GetInt(18), CreateValues(ResourceLoader.GetInt(7), ResourceLoader.GetInt(4), ResourceLoader.GetInt(10)));

            // Generated keys get zero offsets for every group. The array length GetInt(7) matches
            // CreateValues and CreateFlags, so one group index is valid for all three per-group
            // tables.
            for (int key = ResourceLoader.GetInt(45); key <= ResourceLoader.GetInt(33); key += ResourceLoader.GetInt(2)) linking.Add(key, new int[ResourceLoader.GetInt(7)]);

            // Both the mode and the group must be valid, or the lookup throws as in
            // GetDaylightOverride.
            return linking[mode][group];
        }

        /// <summary>
        /// The defaults below are not in this device's tables: each is the lowest value of its
        /// parameter's range in the wired mode view model, and false for a flag, so applying
        /// defaults leaves those parameters as constructed.
        /// </summary>
        public int GetProlongTimer(int mode) => ActiLumeWiredModeViewModelDefaults.MinProlongTimer;

        /// <summary>
        /// Follows the same pattern as GetProlongTimer: the mode is ignored and the range minimum
        /// is returned.
        /// </summary>
        public int GetSmartTimer(int mode) => ActiLumeWiredModeViewModelDefaults.MinSmartTimer;

        /// <summary>
        /// One value for each of the 16 mode-based linking entries the device holds.
        /// </summary>
        public int[] GetModeBasedLinkingValues(int mode) => Enumerable.Repeat(ActiLumeWiredModeViewModelDefaults.LinkingOptions.Keys.Min(), 16).ToArray();

        /// <summary>
        /// Returns the lowest key of OccupancyModes and ignores the mode and the group.
        /// Enumerable.Min throws InvalidOperationException on an empty sequence, and that applies
        /// to LinkingOptions above as well.
        /// </summary>
        public int GetOccupancyMode(int mode, int group) => ActiLumeWiredModeViewModelDefaults.OccupancyModes.Keys.Min();

        /// <summary>
        /// Returns the range minimum for every mode and group.
        /// </summary>
        public int GetSwitchOnLevel(int mode, int group) => ActiLumeWiredModeViewModelDefaults.MinSwitchOnLevel;

        /// <summary>
        /// Returns a constant false for every mode and group.
        /// </summary>
        public bool GetDaylightRegulation(int mode, int group) => false;

        /// <summary>
        /// Builds an int array of the given length from (index, value) pairs, leaving every
        /// unlisted position zero. For example, CreateValues(5, 0, 2, 3, 7) gives {2, 0, 0, 7, 0}.
        /// </summary>
        private static int[] CreateValues(int length, params int[] indexValuePairs)
        {
            int[] values = new int[length];
            // The test pair + 1 < Length makes a trailing unpaired element be ignored instead of
            // read past the end. With no pairs the loop does not run and the array stays all
            // zeros.
            for (int pair = 0; pair + 1 < indexValuePairs.Length; pair += 2)
            {
                // A later pair for the same index overwrites an earlier one. An index outside 0 to
                // length minus one throws IndexOutOfRangeException.
                values[indexValuePairs[pair]] = indexValuePairs[pair + 1];
            }
            return values;
        }

        private static bool[] CreateFlags(params int[] setIndices)
        {
            // The length is the same on every call, unlike CreateValues, which takes its length
            // from the caller.
            bool[] flags = new bool[ResourceLoader.GetInt(7)];
            foreach (int index in setIndices)
            {
                // Every listed index receives the same flag value, which is true when GetInt(2) is
                // nonzero. A repeated index just sets the same position again, and an index
                // outside the array throws.
                flags[index] = ResourceLoader.GetInt(2) != 0;
            }
            return flags;
        }
    }
}
