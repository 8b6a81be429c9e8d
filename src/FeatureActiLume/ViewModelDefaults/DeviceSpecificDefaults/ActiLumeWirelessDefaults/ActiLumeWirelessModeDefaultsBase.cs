using System.Linq;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    /// <summary>
    /// The mode defaults that the wireless device tables do not list: each is the value the wireless
    /// mode view model starts that parameter with (the lowest of its range where it sets none), so
    /// applying defaults leaves those parameters as constructed.
    /// </summary>
    public abstract class ActiLumeWirelessModeDefaultsBase
    {
        public int GetHoldTimer(int mode) => ActiLumeWirelessModeViewModelDefaults.MinHoldTimer;

        public int GetProlongTimer(int mode) => 0;

        public int GetLightStatus(int mode) => ActiLumeWirelessModeViewModelDefaults.LightStatusValues.Keys.Min();

        public int GetBackgroundLevel(int mode) => ActiLumeWirelessModeViewModelDefaults.MinBackgroundLevel;

        public int GetCalibratedSetpoint(int mode) => ActiLumeWirelessModeViewModelDefaults.MinCalibratedSetpoint;

        public int GetRetentionTime(int mode) => ActiLumeWirelessModeViewModelDefaults.RetentionTime.Keys.Min();
    }
}
