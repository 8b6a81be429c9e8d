/*
 * Holds one node's general wireless settings as plain fields behind internal properties, with no
 * checks of its own. The feature script fills a fresh instance field by field as read replies
 * arrive, and adds a table row once the occupancy override reply lands. For a write, the script
 * range-checks the instance and then sends mode, IR channel, correction factor and override to the
 * device.
 */
namespace FeatureActiLume.Scripts
{
    public class ActiLumeWirelessGeneralData
    {
        private bool _hasAvailableModes;
        private int _region;
        private int _mode;
        /// <summary>
        /// Filled from two reply bytes, high byte first, so 0x01 then 0x2C gives 300. Like the
        /// region, the general-data write does not send it back.
        /// </summary>
        private int _calibratedSetpoint;
        private int _irChannel;
        private int _setpointCorrectionFactor;
        private int _occupancyModeOverride;

        /// <summary>
        /// Whether the device lists modes; used only to decide whether the mode is range-checked.
        /// It is not written to the device by the general-data write.
        /// </summary>
        internal bool HasAvailableModes
        {
            get { return _hasAvailableModes; }
            set { _hasAvailableModes = value; }
        }

        internal int Region
        {
            get { return _region; }
            set { _region = value; }
        }

        internal int Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        internal int CalibratedSetpoint
        {
            get { return _calibratedSetpoint; }
            set { _calibratedSetpoint = value; }
        }

        internal int IrChannel
        {
            get { return _irChannel; }
            set { _irChannel = value; }
        }

        internal int SetpointCorrectionFactor
        {
            get { return _setpointCorrectionFactor; }
            set { _setpointCorrectionFactor = value; }
        }

        internal int OccupancyModeOverride
        {
            get { return _occupancyModeOverride; }
            set { _occupancyModeOverride = value; }
        }
    }
}
