namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
	/// <summary>
	/// Declares no members, so it only marks the scene defaults for this device.
	/// </summary>
	public class ActiLumeWiredSceneDaliZentevikDefaults_2_0 : IActiLumeWiredSceneDeviceSpecificDefaults
	{
		public ActiLumeWiredSceneDaliZentevikDefaults_2_0()
		{
		}
	}
}
