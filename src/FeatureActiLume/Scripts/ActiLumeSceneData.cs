namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Scene data for an ActiLume light
    /// </summary>
    public class ActiLumeSceneData
    {
        #region Properties
        /// <summary>
        /// The level value read from or written to the light.
        /// </summary>
        internal int DimLevel { get; set; }
        /// <summary>
        /// EnableDaylight and OverrideDaylight are stored as separate flag bits on the device.
        /// </summary>
        internal bool EnableDaylight { get; set; }
        internal bool OverrideDaylight { get; set; }
        #endregion
    }
}
