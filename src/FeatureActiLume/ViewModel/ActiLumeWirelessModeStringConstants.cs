namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Parameter keys of the wireless mode view model, and its default markers.
    /// </summary>
    public static class ActiLumeWirelessModeStringConstants
    {
        public static class Configuration
        {
            public const string HOLD_TIMER = "HoldTimer";
            public const string PROLONG_TIMER = "ProlongTimer";
            public const string PROLONG_TIMER_INFINITE = "ProlongTimerInfinite";
            public const string LIGHT_STATUS = "LightStatus";
            public const string PROLONG_TIME_BACKGROUND_LEVEL = "ProlongTimeBackgroundLevel";
            public const string CALIBRATED_SETPOINT = "CalibratedSetpoint";
            public const string RETENTION_TIME = "RetentionTime";
            public const string GROUP_CONTAINER_NAME = "GroupData";
        }

        public static class Defaults
        {
            /// <summary>A prolong time of 0xff means "infinite", as the device stores it.</summary>
            public const int ProlongTimerInfinite = 0xff;
        }
    }
}
