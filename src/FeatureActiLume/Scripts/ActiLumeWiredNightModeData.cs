namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Night-mode window settings, stored without validation; nothing here checks that hours fall
    /// within 0 to 23 or minutes within 0 to 59.
    /// </summary>
    public class ActiLumeWiredNightModeData
    {
        int startHour;
        int startMinute;
        int endHour;
        internal int StartHour
        {
            get { return startHour; }
            set { startHour = value; }
        }
        /// <summary>
        /// Only the start has a minute value; the end is held as an hour alone.
        /// </summary>
        internal int StartMinute
        {
            get { return startMinute; }
            set { startMinute = value; }
        }
        internal int EndHour
        {
            get { return endHour; }
            set { endHour = value; }
        }
    }
}
