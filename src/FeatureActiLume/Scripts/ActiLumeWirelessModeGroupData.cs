namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Holds one group's occupancy mode. Outside this assembly it can be passed around but not set.
    /// </summary>
    public class ActiLumeWirelessModeGroupData
    {
        private int _occupancyMode;

        internal int OccupancyMode
        {
            get { return _occupancyMode; }
            set { _occupancyMode = value; }
        }
    }
}
