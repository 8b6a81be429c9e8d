/*
 * Looks up a default occupancy mode for the DaliZentevik variant, which ModeDefaultsResolver
 * returns only for firmware 8.2.3; its entries match the 4_1_2 table.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    public class ActiLumeWirelessModeDaliZentevikDefaults_4_1_13 : ActiLumeWirelessModeDefaultsBase, IActiLumeWirelessModeDeviceSpecificDefaults
    {
        public int GetOccupancyMode(int mode, int group)
        {
            // Mode 7 maps to {0, 0} here, unlike the DaliOem table.
            var modeGroups = new Dictionary<int, int[]>
            {
                {02, new int[2]}, {04, new int[2]}, {05, new[]{2,0}}, {08, new[]{2,0}}, {07, new int[2]}, {10, new int[2]},
                {09, new int[2]}, {11, new int[2]}, {12, new int[2]}, {13, new int[2]}, {14, new[]{2,0}}
            };

            // Covers the odd keys 15 to 33; a duplicate key would make Add throw.
            for (int i = 15; i <= 34; i+=2)
            {
                modeGroups.Add(i, new int[2]);
            }

            modeGroups.Add(35, new[] { 2, 0 });

            // Unknown modes and groups other than 0 or 1 throw.
            return modeGroups[mode][group];
        }
    }
}
