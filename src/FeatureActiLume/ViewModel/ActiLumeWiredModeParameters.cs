/*
 * Central list of device parameter keys for the wired mode, exposed as read-only static properties
 * so callers do not repeat the raw strings. A property's name does not always match the key text
 * it returns, so always look a key up through its property.
 */
namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Class with <see cref="string"/> constants that represent a device parameter name.
    /// </summary>
    public static class ActiLumeWiredModeParameters
    {
        public static string HoldTimer { get { return "_par_HoldTimer"; } }

        public static string ProlongTimer { get { return "_par_Prolongtimer"; } }

        /// <summary>
        /// Unlike the other keys, this one has no "_par_" prefix.
        /// </summary>
        public static string ProlongTimeInfinite { get { return "ProlongTimeInfinte"; } }

        public static string SmartTimer { get { return "_par_SmartTimer"; } }

        public static string LightStatus { get { return "_par_LightStatus"; } }

        public static string BackgroundLevel { get { return "_par_BackgroundLevel"; } }

        public static string DwellTime { get { return "_par_DwellTime"; } }

        public static string CalibratedSetpoint { get { return "_par_CalibratedSetpoint"; } }

        public static string GroupData { get { return "_par_GroupData"; } }

        public static string DaylightRegulationCutoff { get { return "_par_DayLightRegCutOff"; } }

        /// <summary>
        /// Returns the key "_par_GroupBasedLinking", even though a separate property is named
        /// GroupBasedLinking.
        /// </summary>
        public static string ModeBasedLinking { get { return "_par_GroupBasedLinking"; } }

        public static string ModeBasedLinkingValue { get { return "_par_GroupBasedLinkingValue"; } }

        /// <summary>
        /// Returns "_par_IndLightBasedLinking", not the key its name suggests.
        /// </summary>
        public static string GroupBasedLinking { get { return "_par_IndLightBasedLinking"; } }

        public static string GroupBasedLinkingValue { get { return "_par_IndLightBasedLinkingValue"; } }

        public static string GraceTimer { get { return "_par_GraceTimer"; } }

        public static string GraceFading { get { return "_par_GraceFading"; } }

        public static string RetentionTime { get { return "_par_RetentionTime"; } }

        public static string GroupModeValue { get { return "_par_GroupModeValue"; } }
    }
}
