namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults
{
    /// <summary>
    /// Defines the <see cref="ActiLumeWirelessGeneralDaliOemDefaults_4_1_2" />.
    /// </summary>
    public class ActiLumeWirelessGeneralDaliOemDefaults_4_1_2 : IActiLumeWirelessGeneralDeviceSpecificDefaults
    {
        #region Properties

        /// <summary>
        /// Gets the Region.
        /// </summary>
        public int Region => ResourceLoader.GetInt(0);

        /// <summary>
        /// Gets the Mode.
        /// </summary>
        public int Mode => ResourceLoader.GetInt(2);

        /// <summary>
        /// Gets the IrChannel.
        /// </summary>
        public int IrChannel => ResourceLoader.GetInt(0);

        /// <summary>
        /// Gets the CalibratedSetpoint.
        /// </summary>
        public int CalibratedSetpoint => ResourceLoader.GetInt(23);

        /// <summary>
        /// Gets the BurnIn.
        /// </summary>
        public bool BurnIn => ResourceLoader.GetInt(0) != 0;

        /// <summary>
        /// Gets the SetpointCorrectionFactor.
        /// </summary>
        public int SetpointCorrectionFactor => ResourceLoader.GetInt(29);

        /// <summary>
        /// Gets the OccupancyModeOverride.
        /// </summary>
        public int OccupancyModeOverride => ResourceLoader.GetInt(2);
        #endregion
    }
}
