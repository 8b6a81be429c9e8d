/*
 * Groups six timer, level and setpoint values for a single mode as plain integers, with no
 * validation, scaling or conversion, so whatever a caller sets is returned unchanged.
 */
namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Plain holder for one mode's general settings. It is public, but its setters are internal,
    /// so only this assembly can fill it.
    /// </summary>
    public class ActiLumeWirelessModeGeneralData
    {
        private int _holdTimer;
        private int _prolongTimer;
        private int _lightStatus;
        private int _prolongTimeBackgroundLevel;
        /// <summary>
        /// This is a separate field from the general record's calibrated setpoint. Setting one does
        /// not update the other, so any caller that needs both must copy the value across itself.
        /// </summary>
        private int _calibratedSetpoint;
        private int _retentionTime;

        internal int HoldTimer
        {
            get { return _holdTimer; }
            set { _holdTimer = value; }
        }

        internal int ProlongTimer
        {
            get { return _prolongTimer; }
            set { _prolongTimer = value; }
        }

        internal int LightStatus
        {
            get { return _lightStatus; }
            set { _lightStatus = value; }
        }

        internal int ProlongTimeBackgroundLevel
        {
            get { return _prolongTimeBackgroundLevel; }
            set { _prolongTimeBackgroundLevel = value; }
        }

        internal int CalibratedSetpoint
        {
            get { return _calibratedSetpoint; }
            set { _calibratedSetpoint = value; }
        }

        internal int RetentionTime
        {
            get { return _retentionTime; }
            set { _retentionTime = value; }
        }
    }
}
