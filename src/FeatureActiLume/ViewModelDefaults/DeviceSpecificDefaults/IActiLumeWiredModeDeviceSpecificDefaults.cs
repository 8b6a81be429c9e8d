/*
 * Per-mode default lookups of a wired device: the timer, light and linking values depend on the
 * mode alone, while switch-on level, occupancy and daylight settings depend on both mode and light
 * group.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    /// <summary>
    /// Device defaults of a wired mode, per mode and, for the light groups, per group.
    /// </summary>
    public interface IActiLumeWiredModeDeviceSpecificDefaults
    {
        int GetHoldTimer(int mode);
        int GetProlongTimer(int mode);
        int GetSmartTimer(int mode);
        int GetLightStatus(int mode);
        int GetBackgroundLevel(int mode);
        int GetDwellTime(int mode);
        /// <summary>
        /// The setpoint is per mode here but per device in the general interfaces;
        /// ActiLumeWirelessModeDefaultsBase has this signature and returns the view model's minimum
        /// for every mode.
        /// </summary>
        int GetCalibratedSetpoint(int mode);
        int[] GetGroupBasedLinkingValues(int mode);
        int[] GetModeBasedLinkingValues(int mode);
        int GetOccupancyMode(int mode, int group);
        bool GetDaylightOverride(int mode, int group);
        bool GetDaylightSwitching(int mode, int group);
        int GetSwitchOnLevel(int mode, int group);
        bool GetDaylightRegulation(int mode, int group);
        int GetDaylightRegulationOffset(int mode, int group);
        int GetGraceTimer(int mode);
        bool GetGraceFading(int mode);
        int GetRetentionTime(int mode);
    }
}
