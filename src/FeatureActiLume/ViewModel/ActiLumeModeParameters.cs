/*
 * Holds the string keys that address mode parameters. Most keys are plain names. LightStatus maps
 * to "Light", and the linking keys are dotted paths that pair a Get...Linking prefix with a member
 * name.
 */
namespace FeatureActiLume.ViewModel
{
    public static class ActiLumeModeParameters
    {
        public static string HoldTimer => "HoldTimer";
        public static string ProlongTimer => "ProlongTimer";
        public static string SmartTimer => "SmartTimer";
        public static string GraceTimer => "GraceTimer";
        public static string LightStatus => "Light";
        public static string ProlongTimeBackgroundLevel => "ProlongTimeBackgroundLevel";
        public static string GraceFading => "GraceFading";
        public static string RetentionTime => "RetentionTime";
        public static string GroupData => "GroupData";
        /// <summary>
        /// The mode-based and group-based accessors share the member GroupOrMasterAccessor, so only
        /// the prefix tells them apart.
        /// </summary>
        public static string ModeBasedLinking => "GetModeBasedLinking.GroupOrMasterAccessor";
        public static string ModeBasedLinkingValue => "GetModeBasedLinking.AddressActivation";
        public static string GroupBasedLinking => "GetGroupBasedLinking.GroupOrMasterAccessor";
        public static string GroupBasedLinkingValue => "GetGroupBasedLinking.AddressGroup";
        public static string GroupModeValue => "GetGroupBasedLinking.GroupModes";
    }
}
