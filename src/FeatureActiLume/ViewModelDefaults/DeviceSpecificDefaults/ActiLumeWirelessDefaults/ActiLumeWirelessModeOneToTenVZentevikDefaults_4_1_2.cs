/*
 * Looks up a per-group occupancy default for a wireless mode in a table that GetOccupancyMode
 * rebuilds on every call. The keys, array sizes and stored values all come from ResourceLoader, so
 * no literal mode numbers appear. Most entries are arrays left at zero, and a few have one element
 * set to a loaded value. The result is the table cell for the given mode and group.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    public class ActiLumeWirelessModeOneToTenVZentevikDefaults_4_1_2 : ActiLumeWirelessModeDefaultsBase, IActiLumeWirelessModeDeviceSpecificDefaults
    {
        public int GetOccupancyMode(int mode, int group)
        {
            // The dictionary is local, so each call allocates it again and no state is shared
            // between calls.
            Dictionary<int, int[]> modeDict = new Dictionary<int, int[]>();
            modeDict.Add(ResourceLoader.GetInt(2), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(4), new int[ResourceLoader.GetInt(2)]);

            int[] modeFive = new int[ResourceLoader.GetInt(2)];
            // Only the element at the loaded index is set; the other slots keep their default of
            // zero.
            modeFive[ResourceLoader.GetInt(0)] = ResourceLoader.GetInt(2);
            modeDict.Add(ResourceLoader.GetInt(5), modeFive);

            int[] modeEight = new int[ResourceLoader.GetInt(2)];
            modeEight[ResourceLoader.GetInt(0)] = ResourceLoader.GetInt(2);
            modeDict.Add(ResourceLoader.GetInt(8), modeEight);

            modeDict.Add(ResourceLoader.GetInt(7), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(10), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(9), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(11), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(12), new int[ResourceLoader.GetInt(2)]);
            modeDict.Add(ResourceLoader.GetInt(13), new int[ResourceLoader.GetInt(2)]);

            int[] modeFourteen = new int[ResourceLoader.GetInt(2)];
            modeFourteen[ResourceLoader.GetInt(0)] = ResourceLoader.GetInt(2);
            modeDict.Add(ResourceLoader.GetInt(14), modeFourteen);

            // Adds a run of keys from the start index up to and including the end index, stepping
            // by the loaded step. Add throws ArgumentException if a key repeats an earlier one.
            int key = ResourceLoader.GetInt(15);
            while (key <= ResourceLoader.GetInt(34))
            {
                modeDict.Add(key, new int[ResourceLoader.GetInt(2)]);
                key += ResourceLoader.GetInt(2);
            }

            int[] modeThirtyFive = new int[ResourceLoader.GetInt(2)];
            modeThirtyFive[ResourceLoader.GetInt(0)] = ResourceLoader.GetInt(2);
            modeDict.Add(ResourceLoader.GetInt(35), modeThirtyFive);

            int x = ResourceLoader.GetInt(36);
            while (x <= ResourceLoader.GetInt(33))
            {
                modeDict.Add(x, new int[ResourceLoader.GetInt(2)]);
                x += ResourceLoader.GetInt(2);
            }

            // Throws KeyNotFoundException when mode has no entry and IndexOutOfRangeException when
            // group falls outside that entry's array.
            return modeDict[mode][group];
        }

        public ActiLumeWirelessModeOneToTenVZentevikDefaults_4_1_2()
        {
        }
    }
}
