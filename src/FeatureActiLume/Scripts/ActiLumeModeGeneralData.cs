namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Contains the possible general lighting mode parameters for the ActiLume light
    /// </summary>
    public class ActiLumeModeGeneralData
    {
        //These are properties to make it easier for the library
        //user to read and review the feature without having to
        //understand the ActiLume manual mode memory bank layout
        #region Properties

        internal int HoldTimer { get; set; }
        /// <summary>
        /// The timers, GraceFading, the background level, the light status and the retention time
        /// carry no range or unit checks here, so any int can be set.
        /// </summary>
        internal int ProlongTimer { get; set; }
        internal int SmartTimer { get; set; }
        internal int GraceTimer { get; set; }
        internal bool GraceFading { get; set; }
        internal int ProlongTimeBackgroundLevel { get; set; }
        internal int LightStatus { get; set; }
        internal int RetentionTime { get; set; }

        #endregion
    }
}
