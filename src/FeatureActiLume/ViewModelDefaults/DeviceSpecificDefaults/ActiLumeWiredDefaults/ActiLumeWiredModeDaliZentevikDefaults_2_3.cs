/*
 * The 2.3 wired mode defaults add no members, so they behave exactly as the 2.0 defaults.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
    public class ActiLumeWiredModeDaliZentevikDefaults_2_3 : ActiLumeWiredModeDaliZentevikDefaults_2_0
    {
        public ActiLumeWiredModeDaliZentevikDefaults_2_3()
        {
        }
    }
}
