/*
 * Supplies fixed settings for a wired device. Each property reads an integer from ResourceLoader
 * by index on every access, with nothing cached. The boolean properties turn that integer into
 * true when it is nonzero. WiredDefaultsResolver returns instances of this class.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
    #region CLS150Zentevik/v2.0
    public class ActiLumeWiredGeneralDaliZentevikDefaults_2_0 : IActiLumeWiredGeneralDeviceSpecificDefaults
    {
        public int Configuration
        {
            get { return ResourceLoader.GetInt(2); }
        }

        /// <summary>
        /// Uses the same resource index as Configuration.
        /// </summary>
        public int Mode
        {
            get { return ResourceLoader.GetInt(2); }
        }

        public int IrChannel
        {
            get { return ResourceLoader.GetInt(0); }
        }

        public int Region
        {
            get { return ResourceLoader.GetInt(0); }
        }

        public int OccupancySharing
        {
            get { return ResourceLoader.GetInt(2); }
        }

        /// <summary>
        /// True only when the loaded integer is nonzero; LocalPresenceSensing reads the same index
        /// the same way.
        /// </summary>
        public bool LocalDaylightSensing
        {
            get { return ResourceLoader.GetInt(2) != 0; }
        }

        public bool LocalPresenceSensing
        {
            get { return ResourceLoader.GetInt(2) != 0; }
        }

        public int PresenceSensorSensitivity
        {
            get { return ResourceLoader.GetInt(0); }
        }

        public int CalibratedSetpoint
        {
            get { return ResourceLoader.GetInt(38); }
        }

        public int NightModeHoldTime
        {
            get { return ResourceLoader.GetInt(4); }
        }

        public int NightModeBackgroundLevel
        {
            get { return ResourceLoader.GetInt(4); }
        }

        public int NightModeProlongTime
        {
            get { return ResourceLoader.GetInt(2); }
        }

        /// <summary>
        /// SendHvacMessages and DaliOccupancyReporting share one index and convert it identically.
        /// </summary>
        public bool SendHvacMessages
        {
            get { return ResourceLoader.GetInt(0) != 0; }
        }

        public bool DaliOccupancyReporting
        {
            get { return ResourceLoader.GetInt(0) != 0; }
        }
    }
    #endregion
}
