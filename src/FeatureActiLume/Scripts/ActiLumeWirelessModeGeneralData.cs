namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Plain holder for one mode's number, group, setpoint, range, timeout and flag. It is public,
    /// but its setters are internal, so only this assembly can fill it.
    /// </summary>
    public class ActiLumeWirelessModeGeneralData
    {
        private int _modeNumber;
        private int _modeGroup;
        private int _modeSetpoint;
        private int _modeRange;
        private int _modeTimeout;
        private int _modeFlag;

        internal int ModeNumber
        {
            get { return _modeNumber; }
            set { _modeNumber = value; }
        }

        internal int ModeGroup
        {
            get { return _modeGroup; }
            set { _modeGroup = value; }
        }

        internal int ModeSetpoint
        {
            get { return _modeSetpoint; }
            set { _modeSetpoint = value; }
        }

        internal int ModeRange
        {
            get { return _modeRange; }
            set { _modeRange = value; }
        }

        internal int ModeTimeout
        {
            get { return _modeTimeout; }
            set { _modeTimeout = value; }
        }

        internal int ModeFlag
        {
            get { return _modeFlag; }
            set { _modeFlag = value; }
        }
    }
}
