/*
 * Looks up a default occupancy mode by mode number and group index in the DaliOem 4_1_2 table,
 * which ModeDefaultsResolver returns for DaliOem devices at any firmware version.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    public class ActiLumeWirelessModeDaliOemDefaults_4_1_2 : ActiLumeWirelessModeDefaultsBase, IActiLumeWirelessModeDeviceSpecificDefaults
    {
        public int GetOccupancyMode(int mode, int group)
        {
            // The table is rebuilt on each call; new int[2] yields {0, 0}, so only modes 5, 7, 8,
            // 14 and 35 give 2 for group 0.
            var modeGroups = new Dictionary<int, int[]>
            {
                {02, new int[2]}, {04, new int[2]}, {05, new[]{2,0}}, {08, new[]{2,0}}, {07, new[]{2,0}}, {10, new int[2]},
                {09, new int[2]}, {11, new int[2]}, {12, new int[2]}, {13, new int[2]}, {14, new[]{2,0}}
            };

            // Adds the odd keys 15 through 33; 35 is added separately.
            for (int i = 15; i <= 34; i+=2)
            {
                modeGroups.Add(i, new int[2]);
            }

            modeGroups.Add(35, new[] { 2, 0 });

            // A mode with no key throws KeyNotFoundException, and a group other than 0 or 1 goes
            // out of range; for example, mode 7 with group 0 returns 2.
            return modeGroups[mode][group];
        }
    }
}
