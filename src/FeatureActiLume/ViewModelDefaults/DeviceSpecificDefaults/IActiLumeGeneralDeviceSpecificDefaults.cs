/*
 * Read-only default values of a device's general settings, one property per setting: the switches
 * are bool and the other settings, such as region, mode and fade time, are int.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    /// <summary>
    /// Device defaults of the general settings.
    /// </summary>
    public interface IActiLumeGeneralDeviceSpecificDefaults
    {
        int Region { get; }
        int Mode { get; }
        int CalibratedSetpoint { get; }
        int Configuration { get; }
        bool SendHvacMessages { get; }
        int OccupancySharing { get; }
        int FadeTime { get; }
        int IrChannel { get; }
        bool BurnIn { get; }
        bool WalkTest { get; }
    }
}
