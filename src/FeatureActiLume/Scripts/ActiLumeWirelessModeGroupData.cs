namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Holds one group id. Outside this assembly it can be passed around but not set.
    /// </summary>
    public class ActiLumeWirelessModeGroupData
    {
        private int _groupId;

        internal int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }
    }
}
