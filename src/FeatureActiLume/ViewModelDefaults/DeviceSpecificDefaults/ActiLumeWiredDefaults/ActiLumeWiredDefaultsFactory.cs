/*
 * Partial factory base with only a protected constructor, so only derived types can create it.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
    public partial class ActiLumeWiredDefaultsFactory
    {
        protected ActiLumeWiredDefaultsFactory() : base()
        {
        }
    }
}
