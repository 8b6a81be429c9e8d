namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Record passed between the feature script and its callers for general settings. Reads fill it
    /// one field at a time from separate replies, so a partly filled record keeps 0 in the fields
    /// not set yet.
    /// </summary>
    public class ActiLumeWirelessGeneralData
    {
        private bool _burnInEnabled;
        private int _applicationMode;
        private int _irGroupAddress;
        private int _calibratedSetpoint;
        private int _region;
        private int _occupancyModeOverride;
        private int _setpointCorrectionFactor;

        /// <summary>
        /// Used only to decide whether the IR group address is range-checked. It is not written to
        /// the device by the general-data write.
        /// </summary>
        internal bool BurnInEnabled
        {
            get { return _burnInEnabled; }
            set { _burnInEnabled = value; }
        }

        internal int ApplicationMode
        {
            get { return _applicationMode; }
            set { _applicationMode = value; }
        }

        internal int IrGroupAddress
        {
            get { return _irGroupAddress; }
            set { _irGroupAddress = value; }
        }

        internal int CalibratedSetpoint
        {
            get { return _calibratedSetpoint; }
            set { _calibratedSetpoint = value; }
        }

        internal int Region
        {
            get { return _region; }
            set { _region = value; }
        }

        internal int OccupancyModeOverride
        {
            get { return _occupancyModeOverride; }
            set { _occupancyModeOverride = value; }
        }

        internal int SetpointCorrectionFactor
        {
            get { return _setpointCorrectionFactor; }
            set { _setpointCorrectionFactor = value; }
        }
    }
}
