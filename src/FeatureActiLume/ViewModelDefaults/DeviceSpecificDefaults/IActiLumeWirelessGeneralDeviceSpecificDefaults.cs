/*
 * Declares a read-only set of defaults, six integers and one flag, with getters only, so callers
 * can read these values but never change them.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    public interface IActiLumeWirelessGeneralDeviceSpecificDefaults
    {
        int Region { get; }
        int Mode { get; }
        int IrChannel { get; }
        int CalibratedSetpoint { get; }
        bool BurnIn { get; }
        int SetpointCorrectionFactor { get; }
        int OccupancyModeOverride { get; }
    }
}
