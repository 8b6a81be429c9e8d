namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Scene data for an ActiLume light
    /// </summary>
    public class ActiLumeSceneData
    {
        #region Properties
        /// <summary>
        /// Channel carries the level value read from or written to the light, not a channel index.
        /// </summary>
        internal int Channel { get; set; }
        /// <summary>
        /// IsEnabled and IsOverridden are stored as separate flag bits on the device.
        /// </summary>
        internal bool IsEnabled { get; set; }
        internal bool IsOverridden { get; set; }
        #endregion
    }
}
