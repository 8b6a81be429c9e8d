/*
 * Declares lookups that each take a mode number and return an integer default, so one
 * implementation can give different values per mode.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    public interface IActiLumeWirelessModeDeviceSpecificDefaults
    {
        int GetCalibratedSetpoint(int mode);

        int GetHoldTimer(int mode);

        int GetProlongTimer(int mode);

        int GetLightStatus(int mode);

        int GetBackgroundLevel(int mode);

        int GetRetentionTime(int mode);

        /// <summary>
        /// This is the only lookup that also takes a group number alongside the mode.
        /// </summary>
        int GetOccupancyMode(int mode, int group);
    }
}
