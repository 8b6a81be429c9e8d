namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Night-mode settings, stored without validation; the script checks their ranges before a
    /// write.
    /// </summary>
    public class ActiLumeWiredNightModeData
    {
        int holdTime;
        int backgroundLevel;
        int prolongTime;
        internal int HoldTime
        {
            get { return holdTime; }
            set { holdTime = value; }
        }
        internal int BackgroundLevel
        {
            get { return backgroundLevel; }
            set { backgroundLevel = value; }
        }
        internal int ProlongTime
        {
            get { return prolongTime; }
            set { prolongTime = value; }
        }
    }
}
