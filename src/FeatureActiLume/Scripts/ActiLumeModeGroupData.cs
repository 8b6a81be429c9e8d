namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Contains the per group lighting mode parameters for the ActiLume light
    /// </summary>
    public class ActiLumeModeGroupData
    {
        //these are properties to make it easier for the library
        //user to read and review the feature without having to 
        //understand the ActiLume lighting mode memory bank
        //layout
        #region Properties
        internal int GroupNumber { get; set; }
        /// <summary>
        /// IsEnabled, IsDimmable, IsLocked and IsHidden are independent flags; nothing here stops
        /// them being set in any combination.
        /// </summary>
        internal bool IsEnabled { get; set; }
        internal bool IsDimmable { get; set; }
        internal bool IsLocked { get; set; }

        /// <summary>
        /// DimLevel has no bounds check here, so any int is accepted.
        /// </summary>
        internal int DimLevel { get; set; }

        internal bool IsHidden { get; set; }

        #endregion
    }
}
