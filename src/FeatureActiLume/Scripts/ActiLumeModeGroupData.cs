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
        internal int OccupancyMode { get; set; }
        /// <summary>
        /// The four daylight flags are independent; nothing here stops them being set in any
        /// combination.
        /// </summary>
        internal bool DaylightOverride { get; set; }
        internal bool DaylightSwitching { get; set; }
        internal bool DaylightRegulation { get; set; }

        /// <summary>
        /// DaylightOffset has no bounds check here, so any int is accepted.
        /// </summary>
        internal int DaylightOffset { get; set; }

        internal bool ActivateDaylightRegulation { get; set; }

        #endregion
    }
}
