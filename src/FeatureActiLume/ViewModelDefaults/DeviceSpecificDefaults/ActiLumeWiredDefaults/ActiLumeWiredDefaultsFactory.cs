namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
    /// <summary>
    /// The protected constructor means the type is only used through a derived class.
    /// </summary>
    public class ActiLumeWiredDefaultsFactory
    {
        protected ActiLumeWiredDefaultsFactory() : base()
        {
        }

        protected static bool IsDaliZentevikDevice(string typeName)
        {
            // Exact, case-sensitive ordinal match; a null typeName returns false.
            return typeName == "DALI Zentevik";
        }
    }
}
