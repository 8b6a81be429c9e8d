/*
 * Holds the fixed general defaults for the OneToTenVZentevik variant's 4_1_2 set, which
 * GeneralDefaultsResolver returns for that variant whatever the firmware version.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    public class ActiLumeWirelessGeneralOneToTenVZentevikDefaults_4_1_2 : IActiLumeWirelessGeneralDeviceSpecificDefaults
    {
        public int Region => 2;
        public int Mode => 2;
        public int IrChannel => 0;
        public int CalibratedSetpoint => 23;
        public bool BurnIn => false;
        public int SetpointCorrectionFactor => 29;
        public int OccupancyModeOverride => 2;
    }
}
