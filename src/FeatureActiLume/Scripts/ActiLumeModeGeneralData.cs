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

        internal int Intensity { get; set; }
        /// <summary>
        /// Speed, the hour window, IsActive, Transition, Duration and Priority carry no range or
        /// unit checks here, so any int can be set.
        /// </summary>
        internal int Speed { get; set; }
        internal int StartHour { get; set; }
        internal int EndHour { get; set; }
        internal bool IsActive { get; set; }
        internal int Transition { get; set; }
        internal int Duration { get; set; }
        internal int Priority { get; set; }

        #endregion
    }
}
