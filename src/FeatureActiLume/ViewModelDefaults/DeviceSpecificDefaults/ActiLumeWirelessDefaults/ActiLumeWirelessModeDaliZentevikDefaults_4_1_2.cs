/*
 * Looks up a default occupancy mode for the DaliZentevik variant, and ModeDefaultsResolver also
 * falls back to it for unmatched device strings.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    public class ActiLumeWirelessModeDaliZentevikDefaults_4_1_2 : ActiLumeWirelessModeDefaultsBase, IActiLumeWirelessModeDeviceSpecificDefaults
    {
        public int GetOccupancyMode(int mode, int group)
        {
            // Each new int[2] yields {0, 0}; mode 5 with group 0 returns 2.
            var modeGroups = new Dictionary<int, int[]>
            {
                {02, new int[2]}, {04, new int[2]}, {05, new[]{2,0}}, {08, new[]{2,0}}, {07, new int[2]}, {10, new int[2]},
                {09, new int[2]}, {11, new int[2]}, {12, new int[2]}, {13, new int[2]}, {14, new[]{2,0}}
            };

            // The loop adds the odd keys 15 through 33, so even keys in that range are absent.
            for (int i = 15; i <= 34; i+=2)
            {
                modeGroups.Add(i, new int[2]);
            }

            modeGroups.Add(35, new[] { 2, 0 });

            // Unknown modes and groups outside 0 and 1 throw.
            return modeGroups[mode][group];
        }
    }
}
